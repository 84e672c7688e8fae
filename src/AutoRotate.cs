/*
 * Every physics step, turns the object about m_rotationAxis in local space by m_rotationSpeed
 * scaled by CONST.FIXED_UPDATE_RATIO.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {

    public Vector3  m_rotationAxis  = new Vector3(1f,0f,0f);
    public float    m_rotationSpeed = 0.25f;

    public void FixedUpdate()
    {
        transform.RotateAroundLocal(m_rotationAxis, m_rotationSpeed * CONST.FIXED_UPDATE_RATIO);
    }
}
