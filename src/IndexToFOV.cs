/*
 * A camera component that eases the field of view toward a value chosen per car. Awake fills
 * CAR_FOVS with four values for each car type. Setting CurrentIndex turns an unlock-order index
 * into a car type and restarts the easing clock. Each LateUpdate then SmoothSteps from the
 * camera's present field of view toward CAR_FOVS for the current car at column m_platformIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IndexToFOV : MonoBehaviour
{
	/// <summary>
	/// Chooses which of the four values in each car's array is used; Awake sets it to 0, and no
	/// shown code changes it.
	/// </summary>
	private int m_platformIndex;

	private int m_currentIndex;

	/// <summary>
	/// LateUpdate looks up this key in CAR_FOVS every frame, so it must name a car that Awake
	/// added.
	/// </summary>
	private eCarType m_carType;

	private Camera m_camera;

	private float[,] ar_Fovs = new float[,]
	{
		{
			27.8f,
			27f,
			27.5f,
			27.5f,
			27.2f,
			29.1f,
			28f,
			27.4f,
			25.3f,
			25.5f,
			31.8f,
			28.2f,
			26.5f,
			28.4f,
			28.5f,
			29.5f,
			29.8f,
			28.7f,
			30.2f,
			27.7f,
			28.3f
		},
		{
			32.4f,
			21.6f,
			32.1f,
			33f,
			30f,
			32.8f,
			32.6f,
			32f,
			29f,
			29f,
			34f,
			32.8f,
			32.9f,
			33f,
			33f,
			34.1f,
			24.4f,
			33f,
			34f,
			30.5f,
			32.9f
		},
		{
			23.2f,
			24.2f,
			23.8f,
			23.8f,
			23f,
			23f,
			23.6f,
			23.6f,
			22f,
			21f,
			24.5f,
			23.6f,
			23f,
			23.8f,
			23.9f,
			24f,
			24.3f,
			23.2f,
			24.7f,
			23f,
			22.8f
		},
		{
			23.2f,
			24.2f,
			23.8f,
			23.8f,
			23f,
			23f,
			23.6f,
			23.6f,
			22f,
			21f,
			24.5f,
			23.6f,
			23f,
			23.8f,
			23.9f,
			24f,
			24.3f,
			23.2f,
			24.7f,
			23f,
			22.8f
		}
	};

	private float curVel;

	private float startTime;

	/// <summary>
	/// Divides elapsed time, so the blend parameter reaches 1 only 100 seconds after startTime.
	/// </summary>
	private float m_smoothTime = 100f;

	public Dictionary<eCarType, float[]> CAR_FOVS = new Dictionary<eCarType, float[]>();

	public int CurrentIndex
	{
		set
		{
			// Resets the easing clock even when the index is rejected.
			this.startTime = Time.time;
			// Rejects only values of 21 or more; negative indices reach GetCarUnlockOrder
			// unchecked.
			if (value >= 21)
			{
				Debug.LogError("Index out of range.");
			}
			else
			{
				this.m_currentIndex = value;
				this.m_carType = CAR_SPECS.GetCarUnlockOrder(value);
				// Indexing CAR_FOVS here throws KeyNotFoundException for a car type that Awake did
				// not add.
				Debug.Log(string.Concat(new object[]
				{
					"Car: ",
					this.m_carType,
					" FOV: ",
					this.CAR_FOVS[this.m_carType][this.m_platformIndex],
					" carIndex: ",
					value
				}));
			}
		}
	}

	public void Awake()
	{
		this.m_camera = base.GetComponent<Camera>();
		if (this.m_camera == null)
		{
			Debug.LogError("No camera or no fov values set.");
			// Unity delays the actual destruction until after the current frame, so the rest of
			// Awake still runs.
			UnityEngine.Object.Destroy(this);
		}
		// Each array holds four field-of-view values, one for each m_platformIndex column.
		this.CAR_FOVS.Add(eCarType.car_kodora_turbo, new float[]
		{
			26.5f,
			25f,
			33f,
			30f
		});
		this.CAR_FOVS.Add(eCarType.car_mizuchi_srz, new float[]
		{
			26.5f,
			25f,
			32.4f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_intenza_gs, new float[]
		{
			25.5f,
			24.2f,
			32f,
			28.5f
		});
		this.CAR_FOVS.Add(eCarType.car_radia_helix, new float[]
		{
			26f,
			24.8f,
			32.1f,
			28.5f
		});
		this.CAR_FOVS.Add(eCarType.car_tomahawk_600gt, new float[]
		{
			26f,
			25f,
			33f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_wada_r2, new float[]
		{
			24.5f,
			24f,
			31f,
			27.2f
		});
		this.CAR_FOVS.Add(eCarType.car_rohr_turbo, new float[]
		{
			26.5f,
			25f,
			32.8f,
			29.8f
		});
		this.CAR_FOVS.Add(eCarType.car_elixa_m12, new float[]
		{
			26f,
			25f,
			32.6f,
			29f
		});
		this.CAR_FOVS.Add(eCarType.car_stinger_gts, new float[]
		{
			25.5f,
			24.6f,
			32f,
			28.4f
		});
		this.CAR_FOVS.Add(eCarType.car_oceana_lx, new float[]
		{
			25f,
			24f,
			30.5f,
			27.7f
		});
		this.CAR_FOVS.Add(eCarType.car_tensio_gtx, new float[]
		{
			24f,
			23f,
			29f,
			27.3f
		});
		this.CAR_FOVS.Add(eCarType.car_hydra_gsr, new float[]
		{
			24f,
			23f,
			29f,
			26.5f
		});
		this.CAR_FOVS.Add(eCarType.car_avaneo_turbo, new float[]
		{
			27f,
			25.3f,
			33f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_combusta_ls, new float[]
		{
			25.5f,
			24.5f,
			32f,
			28.7f
		});
		this.CAR_FOVS.Add(eCarType.car_tomahawk_69, new float[]
		{
			29f,
			27.5f,
			35.5f,
			31.8f
		});
		this.CAR_FOVS.Add(eCarType.car_namazu_gts, new float[]
		{
			26f,
			25f,
			32.9f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_vampire_svx, new float[]
		{
			26.5f,
			25f,
			32.8f,
			29.4f
		});
		this.CAR_FOVS.Add(eCarType.car_kommando_gto, new float[]
		{
			26f,
			25f,
			33f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_macero_gt, new float[]
		{
			26.5f,
			25.5f,
			34f,
			30.2f
		});
		this.CAR_FOVS.Add(eCarType.car_kunna_zxr, new float[]
		{
			26.5f,
			25f,
			34.1f,
			29.5f
		});
		this.CAR_FOVS.Add(eCarType.car_vulture, new float[]
		{
			26f,
			25f,
			32.9f,
			28.5f
		});
		this.m_platformIndex = 0;
		this.startTime = Time.time;
	}

	public void LateUpdate()
	{
		// Because the start value is the camera's present field of view, each frame moves a small
		// fraction of the remaining gap. For example, 1 second after a change t is 0.01 and the
		// SmoothStep weight is 3t²−2t³ ≈ 0.0003. The field of view therefore eases in gradually
		// and then speeds up as t grows.
		float t = (Time.time - this.startTime) / this.m_smoothTime;
		this.m_camera.fieldOfView = Mathf.SmoothStep(this.m_camera.fieldOfView, this.CAR_FOVS[this.m_carType][this.m_platformIndex], t);
	}
}
