/*
 * Moves this PackedSprite from m_positionFrom to m_positionTo at random intervals using a
 * two-state machine. In the idle state it waits m_averageTimeBetweenMove ± m_deltaTimeBetweenMove
 * seconds at the start point. In the moving state it plays animation 0 and slides linearly for
 * m_averageTimeToMove ± m_deltaTimeToMove seconds, then snaps back and goes idle again.
 */
using UnityEngine;

public class PackedSpriteMover : MonoBehaviour
{
	public	GameObject	m_positionFrom;
	public	GameObject	m_positionTo;
	public	float	m_averageTimeToMove = 1.0f;
	public	float	m_deltaTimeToMove = 0.25f;
	public	float	m_averageTimeBetweenMove = 3.0f;
	public	float	m_deltaTimeBetweenMove = 2.0f;

	private	PackedSprite	m_sprite;
	private	enum ePackedSpriteMoverState
	{
		state_idle,
		state_moving,
		state_qty
	};

	private	ePackedSpriteMoverState	m_state;

	private	float	m_nextPlay;
	private	float	m_currentSpeed;

	void Start ()
	{
		if (m_positionFrom == null || m_positionTo == null)
		{
			// Without both endpoints the component removes itself, and Update never runs.
			Destroy(this);
			return;
		}
		m_sprite = (PackedSprite)GetComponent("PackedSprite");

		InitIdle();
	}

	void Update()
	{
		switch (m_state)
		{
		case ePackedSpriteMoverState.state_idle:
			UpdateIdle();
			break;
		case ePackedSpriteMoverState.state_moving:
			UpdateMoving();
			break;
		}	
	}

	private	void	InitIdle()
	{
		m_state = ePackedSpriteMoverState.state_idle;

		transform.position = m_positionFrom.transform.position;

		// With the defaults, the next move starts between 1 and 5 seconds from now.
		m_nextPlay = Time.time + m_averageTimeBetweenMove + Random.Range(-m_deltaTimeBetweenMove, m_deltaTimeBetweenMove);
	}
	private	void	UpdateIdle()
	{
		if (Time.time > m_nextPlay)
		{
			InitMoving();	
		}
	}
	private	void	InitMoving()
	{
		m_state = ePackedSpriteMoverState.state_moving;

		m_sprite.PlayAnim(0);        
		transform.position = m_positionFrom.transform.position;   
		// m_currentSpeed holds a travel time in seconds, with defaults between 0.75 and 1.25.
		m_currentSpeed = m_averageTimeToMove + Random.Range(-m_deltaTimeToMove, m_deltaTimeToMove);
	}
	private	void	UpdateMoving()
	{
		// The move is timed from m_nextPlay, the moment idle ended. For example, 0.6 s after
		// m_nextPlay with a travel time of 1.2, t is 0.5 and the sprite sits halfway.
		float t = (Time.time - m_nextPlay) / m_currentSpeed;

		transform.position = m_positionFrom.transform.position + (m_positionTo.transform.position - m_positionFrom.transform.position) * t;

		if (t > 1.0f)
		{
			// InitIdle snaps the sprite back to m_positionFrom, so each move starts again from the
			// same point.
			InitIdle();
		}
	}
}
