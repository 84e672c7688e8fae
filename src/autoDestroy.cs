/*
 * Destroys its GameObject destroyTime seconds after Start by invoking destroyMe; calling destroyMe
 * directly destroys it earlier.
 */
using UnityEngine;

public class autoDestroy : MonoBehaviour
{

    public float destroyTime = 2;

    // Use this for initialization
    void Start()
    {
        Invoke("destroyMe", destroyTime);
    }

    public void destroyMe()
    {
        Destroy(gameObject);
    }
}
