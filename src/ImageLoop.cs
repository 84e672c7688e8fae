/*
 * Cross-fades through five child background sprites in a fixed loop. After an initial m_delay, the
 * next image is chosen every m_LoopTimeDelta seconds. NextImage picks the previous and current
 * sprites and hides all others. UpdateAlpha then fades the previous sprite out and the current one
 * in over m_FadeTime seconds.
 */
using UnityEngine;

public class ImageLoop : MonoBehaviour
{
	public float	m_LoopTimeDelta = 5.0f;
	public float	m_FadeTime = 1.0f;


	public float m_delay = 2.0f;


	private PackedSprite[] m_PackedSprites;

	private float m_fTimeDeltaSum;
	private float m_fAlphaSum;
	private int m_nCurIndex;
	private int m_nPrevIndex;

	void Start ()
	{
		m_fTimeDeltaSum = 0;
		m_PackedSprites = new PackedSprite[5];
		// The array order, not the child names, sets the loop sequence. Start's call to NextImage
		// moves from slot 0 to slot 1, so the first fade goes from UIBackground1 to UIBackground3.
		m_PackedSprites[0] = (PackedSprite)transform.FindChild("UIBackground1").GetComponent("PackedSprite");
		m_PackedSprites[1] = (PackedSprite)transform.FindChild("UIBackground3").GetComponent("PackedSprite");
		m_PackedSprites[2] = (PackedSprite)transform.FindChild("UIBackground4").GetComponent("PackedSprite");
		m_PackedSprites[3] = (PackedSprite)transform.FindChild("UIBackground0").GetComponent("PackedSprite");
		m_PackedSprites[4] = (PackedSprite)transform.FindChild("UIBackground2").GetComponent("PackedSprite");

		m_nCurIndex = 0;
		NextImage();
	}
	void Update() {
		// While the delay counts down, slot 0 stays at full white and slot 1 at alpha 0, and no
		// fading happens.
		if (m_delay <= 0f) {
			m_fTimeDeltaSum += Time.deltaTime;
			if (m_fTimeDeltaSum >= m_LoopTimeDelta) {
				// Subtracting the loop time, rather than zeroing the sum, carries any overshoot
				// into the next cycle so the switches do not drift.
				m_fTimeDeltaSum -= m_LoopTimeDelta;
				NextImage ();
			}
			UpdateAlpha ();
		} else {
			m_delay -= Time.deltaTime;
		}
	}

	private	void	NextImage()
	{
		m_fAlphaSum = 0;

		m_nPrevIndex = m_nCurIndex;

		// The index is pre-incremented and then wrapped. From slot 4 it becomes 5, which is at
		// least Length, so it goes back to 0.
		m_nCurIndex = (++m_nCurIndex >= m_PackedSprites.Length) ? 0 : m_nCurIndex;

		m_PackedSprites[m_nPrevIndex].SetColor(Color.white);
		m_PackedSprites[m_nCurIndex].SetColor(new Color(1, 1, 1, 0));

		for (int i = 0; i < m_PackedSprites.Length; i++)
		{
			// Only the outgoing and incoming sprites stay visible, so at most two images draw
			// during a cross-fade.
			m_PackedSprites[i].spriteMesh.Hide(!((i == m_nCurIndex) || (i == m_nPrevIndex)));
		}
	}
	private	void	UpdateAlpha()
	{
		// The blend value rises by deltaTime/m_FadeTime and is clamped. With m_FadeTime 1 it takes
		// one second to reach 1, and then it stays there until NextImage resets it.
		m_fAlphaSum = Mathf.Clamp(m_fAlphaSum + Time.deltaTime / m_FadeTime, 0.0f, 1.0f);

		m_PackedSprites[m_nPrevIndex].SetColor(new Color(1, 1, 1, 1 - m_fAlphaSum));
		m_PackedSprites[m_nCurIndex].SetColor(new Color(1, 1, 1, m_fAlphaSum));
	}
}
