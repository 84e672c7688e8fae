/*
 * Records an object's local rotation and position at Start and restores them on ResetTransform.
 * Any attached rigidbody is put to sleep on each reset and on each enable.
 */
using UnityEngine;

public class TransformResetter : MonoBehaviour
{
    Quaternion m_initRot;
    Vector3 m_initPos;

    void Start()
    {
        // Captured in Start, so calling ResetTransform before Start has run writes default zero
        // values.
        m_initRot = gameObject.transform.localRotation;
        m_initPos = gameObject.transform.localPosition;
    }

    void OnEnable()
    {
        if (gameObject.rigidbody != null)
        {
            gameObject.rigidbody.Sleep();
        }
    }

    public void ResetTransform()
    {
        gameObject.transform.localRotation = m_initRot;
        gameObject.transform.localPosition = m_initPos;
        if (gameObject.rigidbody != null)
        {
            gameObject.rigidbody.Sleep();
        }
    }
}
