using UnityEngine;

/// <summary>
/// Moves one HUD combo text: it slides in from its screen side (or just appears, for texts that
/// do not slide), stays while Active, fades out and is hidden again. ComboController sets State
/// and calls Update once per frame.
/// </summary>
public class ComboSlider
{
	public enum eSide
	{
		Left = 0,
		Right,
		qty
	}

	public enum eState
	{
		None = 0,	// hidden, waiting
		SlidingIn,	// moving from off screen to its place
		Active,		// shown in place
		Fade,		// fading out, then None
		qty
	}

	private const float SLIDE_TIME = 0.25f;
	private const float FADE_TIME = 0.5f;
	// Distance the text starts away from its place, towards its screen side.
	private const float SLIDE_DISTANCE = 10f;

	private SpriteText m_text;
	private eSide m_side;
	private bool m_slides;
	private eState m_state = eState.None;
	private float m_stateTime;
	private Vector3 m_restPosition;
	private Vector3 m_forcedOffset = Vector3.zero;
	private Color m_color;

	private float m_lastActiveTime;
	private float m_lastActiveInit;

	/// <summary>
	/// slides false makes the text appear in place instead of sliding in.
	/// </summary>
	public ComboSlider(SpriteText text, eSide side, bool slides)
	{
		m_text = text;
		m_side = side;
		m_slides = slides;
		m_restPosition = text.transform.localPosition;
		m_color = text.color;
	}

	/// <summary>
	/// Setting a state starts it now; None hides the text at once.
	/// </summary>
	public eState State
	{
		get { return m_state; }
		set
		{
			m_state = value;
			m_stateTime = Time.time;

			switch (m_state)
			{
			case eState.None:
				m_text.Hide(true);
				SetOffset(0f);
				SetAlpha(1f);
				break;
			case eState.SlidingIn:
				m_text.Hide(false);
				SetOffset(m_slides ? 1f : 0f);
				SetAlpha(1f);
				break;
			case eState.Active:
				m_text.Hide(false);
				SetOffset(0f);
				SetAlpha(1f);
				break;
			}
		}
	}

	/// <summary>
	/// Time this bonus was last seen active; ComboController shows the most recent one.
	/// </summary>
	public float LastActiveTime
	{
		get { return m_lastActiveTime; }
		set { m_lastActiveTime = value; }
	}

	/// <summary>
	/// Time this bonus last became active; breaks ties between equal LastActiveTime values.
	/// </summary>
	public float LastActiveInit
	{
		get { return m_lastActiveInit; }
		set { m_lastActiveInit = value; }
	}

	/// <summary>
	/// Added to the text's place, e.g. to push an unused side off screen.
	/// </summary>
	public Vector3 ForcedOffset
	{
		get { return m_forcedOffset; }
		set
		{
			m_forcedOffset = value;
			SetOffset(0f);
		}
	}

	public void Update()
	{
		// Scaled like the rest of the HUD timers, so a paused game holds the text where it is.
		if (Time.timeScale == 0f)
		{
			return;
		}

		float elapsed = Time.time - m_stateTime;

		switch (m_state)
		{
		case eState.SlidingIn:
			if (!m_slides || elapsed >= SLIDE_TIME * Time.timeScale)
			{
				State = eState.Active;
			}
			else
			{
				SetOffset(1f - elapsed / (SLIDE_TIME * Time.timeScale));
			}
			break;
		case eState.Fade:
			if (elapsed >= FADE_TIME * Time.timeScale)
			{
				State = eState.None;
			}
			else
			{
				SetAlpha(1f - elapsed / (FADE_TIME * Time.timeScale));
			}
			break;
		}
	}

	/// <summary>
	/// Hides the text at once, whatever it was doing.
	/// </summary>
	public void ForceClear()
	{
		State = eState.None;
	}

	// 1 is fully off to the side, 0 in place.
	private void SetOffset(float amount)
	{
		float direction = m_side == eSide.Left ? -1f : 1f;
		m_text.transform.localPosition = m_restPosition + m_forcedOffset + new Vector3(direction * SLIDE_DISTANCE * amount, 0f, 0f);
	}

	private void SetAlpha(float alpha)
	{
		m_text.color = new Color(m_color.r, m_color.g, m_color.b, m_color.a * alpha);
	}
}
