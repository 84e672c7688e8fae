/*
 * Holds head-tracking tuning fields; Start copies the target head position to the current one and
 * caches the first carController found in the scene, while LateUpdate does nothing.
 */
using UnityEngine;

public class HeadTracking : MonoBehaviour {

    public Transform HeadPosOverride;

    public Vector3 TargetHeadPosition,currentHeadPosition;

    public float trackingController;
    carController playerRef;

    public float ScreenDistance = 12f, PerspectiveScale = 1f, Smoothing = .5f;


    // Use this for initialization
    void Start() {

        currentHeadPosition = TargetHeadPosition;
        // FindObjectOfType returns the first active carController in the scene, or null when there
        // is none.
        playerRef = FindObjectOfType<carController>();

    }

    // Update is called once per frame
    void LateUpdate()
    {

    }
}
