/*
 * Makes a TextMesh colour pulse between m_targetColor and m_baseColor. It swaps which colour it
 * heads toward every m_animateTime seconds and keeps alpha at 1.
 */
using UnityEngine;

public class AnimateColor : MonoBehaviour
{
    private TextMesh m_text;

    public Color m_baseColor;
    public Color m_targetColor;

    public float m_animateTime = 1.0f;

    private float m_timeLeft;
    private bool m_reverse;
    private Color m_currentTarget;

    private void Awake()
    {
        m_text = GetComponent<TextMesh>();
        m_timeLeft = m_animateTime;

        m_currentTarget = m_targetColor;
    }

    private void Update()
    {
        m_timeLeft -= Time.deltaTime;

        // The timer resets to the full period rather than carrying over any overshoot.
        if (m_timeLeft <= 0.0f)
        {
            if (!m_reverse)
            {
                m_reverse = true;
                m_timeLeft = m_animateTime;
                m_currentTarget = m_baseColor;
            }
            else
            {
                m_reverse = false;
                m_timeLeft = m_animateTime;
                m_currentTarget = m_targetColor;
            }
        }

        // Using deltaTime as the lerp factor moves the colour that fraction of the remaining gap
        // each frame, about 1.7% at 60 fps. The colour eases out and may not reach the target
        // before it swaps.
        Color col = Color.Lerp(m_text.color, m_currentTarget, Time.deltaTime);
        m_text.color = new Color(col.r, col.g, col.b, 1.0f);
    }
}
