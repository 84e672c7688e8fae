/*
 * Builds and dresses car wheels. SetupInGameWheels gathers the body's wheel meshes under a new
 * "Wheels" object and, when CONST.USE_WHEEL_COLLIDERS is set, adds a configured WheelCollider
 * beside each. ApplyWheelShader clones the first wheel's material, switches it to the
 * quality-chosen shader, fills its texture and color slots from resources, the current track and
 * the car's costume, then shares that one material across all wheels.
 */
using UnityEngine;
using System.Collections.Generic;

public class WHEEL_SPECS
{
    /// <summary>
    /// Palette indexed by CarCostume.wheelColor and written to the wheel shader's _MaskColor.
    /// </summary>
    private static readonly Color[] arAllWheelColors = new Color[]
    {
        new Color(0.5f, 0.5f, 0.5f, 1.0f),  // Silver
        new Color(0.90f, 0.90f, 0.90f, 1.0f),   // Gold
        new Color(0.4f, 0.16f, 0.7f, 1.0f),   // Purple
        new Color(0.21f, 0.09f, 0.38f, 1.0f),   // Dark Purple
        new Color(0.8f, 0.27f, 0.66f, 1.0f),  // Pink
        new Color(0.71f, 0.09f, 0.55f, 1.0f),   // Dark Pink
        new Color(0.60f, 0.03f, 0.03f, 1.0f),  // Red
        new Color(0.30f, 0.03f, 0.03f, 1.0f),   // Dark Red
        new Color(0.94f, 0.36f, 0.09f, 1.0f),  // Orange
        new Color(0.55f, 0.17f, 0.00f, 1.0f), // Dark Orange
        new Color(0.92f, 0.53f, 0.04f, 1.0f), // Yellow and Orange
        new Color(0.4f, 0.59f, 0f, 1.0f), // Yellow and Green
        new Color(0.11f, 0.59f, 0.08f, 1.0f), // Soft Green
        new Color(0.07f, 0.38f, 0.07f, 1.0f), // Hard Green
        new Color(0.04f, 0.19f, 0.04f, 1.0f), // Hard Green Dark
        new Color(0.00f, 0.51f, 0.47f, 1.0f), // Turquoise
        new Color(0.10f, 0.52f, 0.63f, 1.0f), // Blue and turquoise
        new Color(0.0f, 0.45f, 0.71f, 1.0f),  // Blue
        new Color(0f, 0.27f, 0.5f, 1.0f),  // Hard Blue
        new Color(0.03f, 0.17f, 0.36f, 1.0f), // Very Hard Blue
        new Color(0.06f, 0.06f, 0.06f, 1.0f), // Cloaked BLACK
        new Color(0.2f, 0.2f, 0.2f, 1.0f), // Cloaked DARK
        new Color(0.35f, 0.35f, 0.35f, 1.0f) // Cloaked LIGHT
    };
    
    /// <summary>
    /// Returns the new container, already parented to car; neither ref argument is reassigned.
    /// </summary>
    public static GameObject SetupInGameWheels(ref GameObject car, ref GameObject car_body, eCarType cartype)
    {
    	GameObject wheels = new GameObject("Wheels");
		wheels.transform.parent = car.transform;
		// Visits each eCarWheel from wheel_fl up to Count; values below wheel_fl are not visited.
		for(eCarWheel eWheel = eCarWheel.wheel_fl; (int)eWheel < (int)eCarWheel.Count; ++eWheel)
		{
			// car_body must contain a child with each wheel name; a missing one leaves wheel null
			// and the next line throws.
			Transform wheel = car_body.transform.FindChild(CAR_SPECS.GetWheelName(eWheel));
            ((Component)wheel).gameObject.layer = 11;
            wheel.parent = wheels.transform;
            
			if (CONST.USE_WHEEL_COLLIDERS)
			{	
				// The collider gets its own object beside the mesh rather than on it, placed at
				// the wheel's position but with identity rotation.
				GameObject new_wheel = new GameObject(CAR_SPECS.GetWheelColliderName(eWheel));
				new_wheel.layer = 11;
				new_wheel.transform.parent = wheels.transform;
				new_wheel.transform.position = ((Component)wheel).transform.position;
				new_wheel.transform.rotation = Quaternion.identity;
			    
				WheelCollider coll_wheel = new_wheel.AddComponent<WheelCollider>();
				coll_wheel.radius = 0.55f;
				// Front wheels get the softer suspension, spring 9250 and damper 50, and the rest
				// get 19250 and 150; both branches set the same friction curves.
				if (eWheel == eCarWheel.wheel_fl || eWheel == eCarWheel.wheel_fr)
				{
					WheelFrictionCurve forwardFriction = new WheelFrictionCurve();
					forwardFriction.extremumSlip = 1.0f;
					forwardFriction.extremumValue = 0.001f;
					forwardFriction.asymptoteSlip = 2.0f;
					forwardFriction.asymptoteValue = 0.001f;
					forwardFriction.stiffness = 1.0f;
					coll_wheel.forwardFriction = forwardFriction;
			
					WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve();
					sidewaysFriction.extremumSlip = 1f;
					sidewaysFriction.extremumValue = 0.001f;
					sidewaysFriction.asymptoteSlip = 2f;
					sidewaysFriction.asymptoteValue = 0.001f;
					sidewaysFriction.stiffness = 1.0f;
					coll_wheel.sidewaysFriction = sidewaysFriction;
					
					// JointSpring is a struct, so the copy is edited and then assigned back;
					// editing the copy alone would not reach the collider.
					JointSpring sus_spring = coll_wheel.suspensionSpring;
					sus_spring.spring = 9250;
					sus_spring.damper = 50;
					coll_wheel.suspensionSpring = sus_spring;
				}
				else
				{	
					// For car_vulture only, the non-front wheels use radius 0.75 instead of 0.55.
					if(cartype == eCarType.car_vulture)
						coll_wheel.radius = 0.75f;
					
					WheelFrictionCurve forwardFriction = new WheelFrictionCurve();
					forwardFriction.extremumSlip = 1.0f;
					forwardFriction.extremumValue = 0.001f;
					forwardFriction.asymptoteSlip = 2.0f;
					forwardFriction.asymptoteValue = 0.001f;
					forwardFriction.stiffness = 1.0f;
					coll_wheel.forwardFriction = forwardFriction;
					
					WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve();
					sidewaysFriction.extremumSlip = 1f;
					sidewaysFriction.extremumValue = 0.001f;
					sidewaysFriction.asymptoteSlip = 2f;
					sidewaysFriction.asymptoteValue = 0.001f;
					sidewaysFriction.stiffness = 1.0f;
					coll_wheel.sidewaysFriction = sidewaysFriction;
					
					JointSpring sus_spring = coll_wheel.suspensionSpring;
					sus_spring.spring = 19250;
					sus_spring.damper = 150;
					coll_wheel.suspensionSpring = sus_spring;
				}
		
				coll_wheel.suspensionDistance = 0.2f;
				coll_wheel.mass = 10;
			}
		}
		
		return wheels;
    }

	/// <summary>
	/// car_root must hold each wheel by name, since wheelList[0] and every entry are dereferenced.
	/// </summary>
	public static Material ApplyWheelShader(GameObject car_root, eCarType carType, bool isShowroom, CarCostume costume)
	{
		List<GameObject> wheelList = new List<GameObject>();
		for(eCarWheel eWheel = eCarWheel.wheel_fl; (int)eWheel < (int)eCarWheel.Count; ++eWheel)
		{
		    wheelList.Add(GameUtil.FindChildByName(car_root, CAR_SPECS.GetWheelName(eWheel)));
		}
		
		// A new Material copies the first wheel's material, so the material that wheel used is
		// left unchanged.
		Material wheelMat = new Material( wheelList[0].renderer.sharedMaterial);
		// The shader is swapped before the Apply steps because each checks HasProperty on this
		// shader's slots and skips those it lacks.
		wheelMat.shader = Shader.Find( QUALITY_SPECS.GetWheelShader(isShowroom));

		ApplyMainTex(ref wheelMat, isShowroom, costume);
		ApplyColorMaskTex(ref wheelMat, isShowroom, costume, carType);
		ApplyEnvMap(ref wheelMat);
		ApplyCubeTex(ref wheelMat, isShowroom);
		ApplyAmbColor(ref wheelMat);
		
		foreach(GameObject wheel in wheelList)
			wheel.renderer.sharedMaterial = wheelMat;

		return wheelMat;
	}

	private static void ApplyMainTex(ref Material wheelMat, bool isShowroom, CarCostume costume)
	{
		if (wheelMat.HasProperty("_MainTex"))
		{
			// Builds Textures/Wheels/<quality folder>/wheelNN, where NN is costume.wheel + 1 in
			// two digits: wheel 0 loads wheel01, wheel 11 loads wheel12.
			string texPath = string.Format("Textures/Wheels/" + (QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.wheels, isShowroom)) + "/wheel{0:00}", (System.Object)(costume.wheel + 1));
			wheelMat.SetTexture("_MainTex", (Resources.Load(texPath) as Texture));
		}
	}
	
	private static void ApplyColorMaskTex(ref Material wheelMat, bool isShowroom, CarCostume costume, eCarType carType)
	{
	    if (wheelMat.HasProperty("_ColorMaskTex"))
	    {
	        // Same numbering as the main texture, with a _mask suffix.
	        string texPath = string.Format("Textures/Wheels/" + (QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.wheelsmask, isShowroom)) + "/wheel{0:00}_mask", (System.Object)(costume.wheel + 1));
            wheelMat.SetTexture("_ColorMaskTex", (Resources.Load(texPath) as Texture));
            // An index past the palette logs a warning and leaves _MaskColor as the cloned
            // material had it.
            if (WHEEL_SPECS.GetWheelColors().Length > costume.wheelColor)
            {
                wheelMat.SetColor("_MaskColor", WHEEL_SPECS.GetWheelColors()[costume.wheelColor]);
            }
            else
            {
                Debug.LogWarning("Wheel color index [" + costume.wheelColor + "] > length:" + WHEEL_SPECS.GetWheelColors().Length);
            }
	    }
	}
	
	private static void ApplyEnvMap(ref Material wheelMat)
	{
		if (wheelMat.HasProperty("_EnvMap"))
		{
		    // The track's sphere map comes from the non-showroom quality folder even in the
		    // showroom.
		    Texture2D sphereMapTexture = Resources.Load(("Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spheremap, false) + "/" + TRACKS.GetCarSphereMapName(eTrack.current)), typeof(Texture2D)) as Texture2D;
			// The warning depends on the car shader name from QUALITY_SPECS containing "EnvMap",
			// not on the wheel shader.
			if (sphereMapTexture == null && QUALITY_SPECS.GetCarShader().Contains("EnvMap"))
		    {
		        Debug.LogWarning("Invalid sphereMap path :" + "Textures/Tracks/" + (QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spheremap, false) + "/" + TRACKS.GetCarSphereMapName(eTrack.current)));
		    }
			// Assigned even when null, which clears the slot.
			wheelMat.SetTexture("_EnvMap", sphereMapTexture);
		}
	}
	
	private static void ApplyCubeTex(ref Material wheelMat, bool isShowroom)
	{
		if (wheelMat.HasProperty("_Cube"))
		{
		    Cubemap cubemapTexture = null;
		    // The showroom uses one fixed car-select cube map; outside it the current track's cube
		    // map is loaded.
		    if (isShowroom)
		    {
		        cubemapTexture = Resources.Load(("Textures/CubeMaps/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, isShowroom) + "/carselect_cubemap"), typeof(Cubemap)) as Cubemap;
		    }
		    else
		    {
		        cubemapTexture = Resources.Load(("Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, isShowroom) + "/" + TRACKS.GetCarCubeMapName(eTrack.current)), typeof(Cubemap)) as Cubemap;
		    }
			
		    // Unlike the sphere map, a missing cube map is not assigned, so _Cube keeps the cloned
		    // material's texture.
		    if (cubemapTexture == null)
		    {
		        Debug.LogWarning("Invalid cubemapTexture");
		    }
		    else
		    {
		        wheelMat.SetTexture("_Cube", cubemapTexture);
		    }
		}
	}
	
	private static void ApplyAmbColor(ref Material wheelMat)
	{
		if (wheelMat.HasProperty("_AmbColor"))
		{
			wheelMat.SetColor("_AmbColor", TRACKS.GetTrackSpec(eTrack.current).m_ambiantColor);
		}
	}

	public static int GetWheelColorCount()
	{
		return GetWheelColors().Length;
	}

	/// <summary>
	/// Returns the array itself: readonly guards only the field, so writing an element changes the
	/// palette for every caller.
	/// </summary>
	public static Color[] GetWheelColors()
	{
		return arAllWheelColors;
	}
}
