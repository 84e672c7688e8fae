/*
 * Runs a repeating cycle m_fScaleTime seconds long. Over each cycle the target's local x slides
 * linearly from the main camera's orthographic size down to 0, its scale grows linearly from
 * m_v3MinScale to m_v3MaxScale, and local y and z are pinned at 0 and -2.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour
{
    public Transform m_ScaledTransform;

    public float m_fScaleTime = 1.0f;
    public Vector3 m_v3MinScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 m_v3MaxScale = new Vector3(1.0f, 1.0f, 1.0f);

    float m_fTimeSum;
	// Use this for initialization
	void Start ()
    {
        m_fTimeSum = 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_fTimeSum += Time.deltaTime;
        if (m_fTimeSum >= m_fScaleTime)
        {
            // Subtracting one period keeps the overshoot in the phase. Example: period 1 and sum
            // 1.1 become 0.1, so the lerp value is 0.1, x is 0.9 times the orthographic size, and
            // the scale is 10% of the way to max.
            m_fTimeSum -= m_fScaleTime;
        }

        float fLerpParam = m_fTimeSum / m_fScaleTime;
        if (m_ScaledTransform)
        {
            m_ScaledTransform.localPosition = new Vector3((1.0f - fLerpParam) * Camera.main.orthographicSize, 0.0f, -2.0f);
            m_ScaledTransform.localScale = m_v3MinScale + (m_v3MaxScale - m_v3MinScale) * fLerpParam;
        }
    
	}
}
