/*
 * Cycles the texture on the track's crowd mesh to animate it. Start finds the first child of
 * "environment" whose name contains "animatedtexture" and keeps its material if the device class
 * allows it. Update counts down CONST.CROWD_ANIM_RATE, and Animate loads the next of four crowd
 * textures, using the snow variants on DirtAndSnow tracks.
 */
using UnityEngine;

/// <summary>
/// This class will animate crowd animatedtexture for the track.
/// </summary>
public class AnimateCrowd : MonoBehaviour {

	private float textureTimeLeft;
	private Material m_crowdMaterial;

	/// <summary>
	/// Texture suffixes. textureIndex starts at 0 and is advanced before use, so the loaded order
	/// is 2, 3, 4, 1, then it repeats.
	/// </summary>
	private int[] m_animSequence = new int[]{1, 2, 3, 4};
	private int textureIndex;

	private string m_crowdTexturePath = "Textures/Tracks/Large/";

	private sTrackSpec m_currentTrackSpec;

	void Start()
	{
		//-- Find crowd mesh
		GameObject envGO = GameObject.Find("environment");
		Transform crowdMesh = null;
		
		foreach (Transform mesh in envGO.transform.GetComponentsInChildren<Transform>())
			if (mesh.name.Contains("animatedtexture"))
		{
			crowdMesh = mesh;
			break;
		}

		if (crowdMesh && IsValidDevice())
		{
			textureTimeLeft = CONST.CROWD_ANIM_RATE;
			Renderer renderer = crowdMesh.GetComponentInChildren<Renderer>();
			// Writes to the shared material, so every renderer that uses it shows the new frame.
			m_crowdMaterial = renderer.sharedMaterial;
		}
		else
		{
			Destroy(this);
		}

		m_currentTrackSpec = TRACKS.GetTrackSpec(eTrack.current);
	}

	private bool IsValidDevice()
	{
		if (CONST.DEVICE_CLASS == eDeviceClass.NONE 
		    || CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice
		    || CONST.DEVICE_CLASS == eDeviceClass.WP8LowDevice)
		{
			return false;
		}

		return true;
	}

	void Update () {
		// Stays null when Start removed this component, so no countdown runs.
		if (m_crowdMaterial)
		{
			textureTimeLeft -= Time.deltaTime;
			if (textureTimeLeft <= 0f)
				Animate();
		}
	}

	void Animate()
	{
		textureTimeLeft = CONST.CROWD_ANIM_RATE;
		textureIndex = (textureIndex + 1) % 4;

		if (m_currentTrackSpec.m_soundType == eOffroadSoundType.DirtAndSnow)
		{
			m_crowdMaterial.mainTexture = (Texture)Resources.Load(m_crowdTexturePath + "animatedcrowd_0" + m_animSequence[textureIndex] + "_snow");
		}
		else
		{
			m_crowdMaterial.mainTexture = (Texture)Resources.Load(m_crowdTexturePath + "animatedcrowd_0" + m_animSequence[textureIndex]);
		}
	}
}
