/*
 * Holds per-car data. CarStats keeps four maximum values, one of which is read by upgrade type.
 * sCarSpec groups sound, drive, gear tables and the body colours. CAR_CUSTOMIZATION indexes those
 * colours with stored colour indexes. sDynoSpec turns a car ID into localised description text.
 */
using UnityEngine;

public class CarStats
{
	public float MaxAcceleration;
	public float MaxTopSpeed;
	public float MaxHandling;
	public float MaxBrake;

	public CarStats(float maxAcceleration, float maxTopSpeed, float maxHandling, float maxBrake)
	{
		MaxAcceleration = maxAcceleration;
		MaxTopSpeed = maxTopSpeed;
		MaxHandling = maxHandling;
		MaxBrake = maxBrake;
	}

	/// <summary>
	/// Any upgrade type other than these four returns 0.
	/// </summary>
	public float GetStat(eUpgradeType type) {
		switch (type) {
		case eUpgradeType.Acceleration:
			return MaxAcceleration;
		case eUpgradeType.TopSpeed:
			return MaxTopSpeed;
		case eUpgradeType.Handling:
			return MaxHandling;
		case eUpgradeType.Braking:
			return MaxBrake;
		}
		
		return 0;
	}
}

/// <summary>
/// The arrays are reference types, so copies of this struct share the same gear and colour arrays.
/// </summary>
public struct sCarSpec
{
	public eCarSoundType	CarSoundType;

	public eWheelDrive WheelDrive;
	public float GearChangeTime;
	public float[] GearLowThresholds;
	public float[] GearHighThresholds;
	public float[] GearAudioMult;
	public float[] GearAccelMult;
	/// <summary>
	/// The body colour palette. GetCarColor falls back to index 0 when an index is too large.
	/// </summary>
	public Color[] Colors;

	public sCarSpec(
		eCarSoundType	carSoundType,
		eWheelDrive wheelDrive, 
		float gearChangeTime,
		float[] gearLowThresholds, 
		float[] gearHighThresholds, 
		float[] gearAudioMult,
		float[] gearAccelMult,
		Color[] colors)
	{
		CarSoundType		= carSoundType;
		WheelDrive			= wheelDrive;
		GearChangeTime		= gearChangeTime;
		GearLowThresholds	= gearLowThresholds;
		GearHighThresholds	= gearHighThresholds;
		GearAudioMult		= gearAudioMult;
		GearAccelMult		= gearAccelMult;
		Colors				= colors;
	}
}

public struct sDynoSpec
{
	#region Constants

	/// <summary>
	/// Each pattern gets the car ID through string.Format. For example, ID 3 gives "car3_name",
	/// which Language.Get then looks up.
	/// </summary>
	private const string DYNOSPEC_NAME = "car{0}_name";
	private const string DYNOSPEC_BODY_STYLE = "car{0}_body_style";
	private const string DYNOSPEC_LAYOUT = "car{0}_layout";
	private const string DYNOSPEC_ENGINE = "car{0}_engine";
	private const string DYNOSPEC_TRANSMISSION = "car{0}_transmission";
	private const string DYNOSPEC_WHEEL_BASE = "car{0}_wheel_base";
	private const string DYNOSPEC_LENGTH = "car{0}_length";
	private const string DYNOSPEC_WIDTH = "car{0}_width";
	private const string DYNOSPEC_HEIGHT = "car{0}_height";
	private const string DYNOSPEC_CURB_WEIGTH = "car{0}_curb_weigth";
	private const string DYNOSPEC_ENGINE_SPEC = "car{0}_engine_spec";
	#endregion

	#region Private Variables
	/// <summary>
	/// The only state. Every property builds its key from this ID.
	/// </summary>
	private int m_carID;

	#endregion

	#region Constructor
	public sDynoSpec(int CarID)
	{
		m_carID = CarID;
	}
	#endregion

	#region Properties

	public string Name
	{
		get
		{
			// Formats and looks up the text again on every read, and nothing is cached.
			return Language.Get(string.Format(DYNOSPEC_NAME,m_carID));
		}
	}

	public string BodyStyle
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_BODY_STYLE, m_carID));
		}
	}

	public string Layout
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_LAYOUT, m_carID));
		}
	}

	public string Engine
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_ENGINE, m_carID));
		}
	}
	public string Transmission
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_TRANSMISSION, m_carID));
		}
	}
	public string WheelBase
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_WHEEL_BASE, m_carID));
		}
	}
	public string Length
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_LENGTH, m_carID));
		}
	}

	public string Width
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_WIDTH, m_carID));
		}
	}

	public string Heigth
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_HEIGHT, m_carID));
		}
	}

	public string CurbWeight
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_CURB_WEIGTH, m_carID));
		}
	}

	public string EngineSpec
	{
		get
		{
			return Language.Get(string.Format(DYNOSPEC_ENGINE_SPEC, m_carID));
		}
	}
	#endregion
}
