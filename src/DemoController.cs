/*
 * Keeps this object alive across scene loads. Its child "DemoCam" camera is on only in scenes
 * whose names contain neither "track_" nor "tutorial".
 */
using UnityEngine;

public class DemoController : MonoBehaviour {

    private Camera cam;
  
	void Start () {

        cam = transform.Find("DemoCam").camera;
        // Because the object survives loads, OnLevelWasLoaded runs after each later scene load and
        // can toggle the camera.
        DontDestroyOnLoad(gameObject);
	}

    void OnLevelWasLoaded(int level)
    {
        string levelName = Application.loadedLevelName;

        if (levelName.Contains("track_") || levelName.Contains("tutorial"))
        {
            cam.enabled = false;
            return;
        }
        else
        {
            cam.enabled = true;
        }
       
    }

}
