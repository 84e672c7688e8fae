using UnityEngine;

public class CheckResolution : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Logs the screen size once at start, such as "1280x720".
        print(Screen.width + "x" + Screen.height);
    }
}
