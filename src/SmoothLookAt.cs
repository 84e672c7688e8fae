/*
 * On start, reads the field of view from prefs (default 15) and finds the player-tagged object;
 * each frame, it looks two units above that object.
 */
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	private Transform target;

	private bool smooth;

	private void Start()
	{
		base.camera.fieldOfView = (float)PlayerPrefsExt.GetInt("ReplayCamFov", 15);
		this.target = GameObject.FindWithTag("player").transform;
	}

	private void Update()
	{
		if (this.target)
		{
			if (!this.smooth)
			{
				base.transform.LookAt(this.target.transform.position + this.target.up * 2f);
			}
		}
	}
}
