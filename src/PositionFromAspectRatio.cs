/*
 * At start, rounds the screen's aspect ratio to two decimals and, on an exact 3:2, 4:3 or 16:9
 * match, moves this object's camera to the matching local position. Any other ratio turns on
 * dynamic mode, where LateUpdate calls UpdateCameraPosition every frame; that method only logs the
 * ratio and a warning, once.
 */
using UnityEngine;

public class PositionFromAspectRatio : MonoBehaviour
{
    private bool                     m_isDynamic = false;
    private float                    c_AspectRatio3_2      = GameUtil.Round(1.5f, 2); // 2 decimals
    private float                    c_AspectRatio4_3      = GameUtil.Round(1.3333334f, 2); // 2 decimals
    private float                    c_AspectRatio16_9     = GameUtil.Round(1.775f, 2); // 2 decimals

    public Vector3    m_Position3_2  = new Vector3(-0.56f,2.64f,6.7f);
    public Vector3    m_Position4_3  = new Vector3(-0.24f,2.64f,6.99f);
    public Vector3    m_Position16_9 = new Vector3(-0.92f,2.82f,6.7f);

    public void Start()
    {
        // Both sides of each comparison go through GameUtil.Round, so exact float equality can
        // match: 1024x768 gives 1.33 and picks m_Position4_3.
        float currentAspectRatio = GameUtil.Round((float)Screen.width / (float)Screen.height, 2);
        if (currentAspectRatio == c_AspectRatio3_2)
        {
            ((Component)((Component)this).gameObject.camera).transform.localPosition = m_Position3_2;
        }
        else if (currentAspectRatio == c_AspectRatio4_3)
        {
            ((Component)((Component)this).gameObject.camera).transform.localPosition = m_Position4_3;
        }
        else if (currentAspectRatio == c_AspectRatio16_9)
        {
            ((Component)((Component)this).gameObject.camera).transform.localPosition = m_Position16_9;
        }
        else
        {
            m_isDynamic = true;
            UpdateCameraPosition();
        }
    }

    public void LateUpdate()
    {
        if (m_isDynamic) UpdateCameraPosition();
    }

    private bool didAnnoyingWarning = false;
    private void UpdateCameraPosition()
    {
    	// Returns at once after the first call, so the per-frame calls in dynamic mode log only
    	// one time.
    	if(didAnnoyingWarning)
    		return;
    	didAnnoyingWarning = true;
        Debug.Log("Screen ratio = " + (float)Screen.width / (float)Screen.height);
        Debug.LogWarning("TODO for Android...");
    }
}
