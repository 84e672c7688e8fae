/*
 * Saves, loads and applies per-car cosmetic choices. Each choice is an integer kept through
 * PlayerPrefsExt under a key built from CAR_CUSTOMIZATION_KEY, the car enum name and the part
 * name. The wheel colour key also carries the wheel index, so every wheel remembers its own
 * colour. The Get and Set methods move CarCostume values to and from storage. CustomizeCar then
 * applies a costume to a car object by replacing its spoiler, applying the wheel shader, setting
 * window textures and swapping textures and cubemaps on the shared materials.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAR_CUSTOMIZATION {
	/// <summary>
	/// Prefix of every stored key. For example, car_vulture's wheel is stored under this text
	/// followed by "car_vulture" and "Wheel".
	/// </summary>
	static string CAR_CUSTOMIZATION_KEY = "CAR_CUSTOMIZATION_KEY";

	/// <summary>
	/// use this to initialize new savefile
	/// </summary>
	public static void SetFreshProfile()
	{
		// Writes only the Wheel part for each of these 21 cars. Any part with no stored key reads
		// back as 0 in GetCarCostume.
		SetCarCostumePart(eCarType.car_mizuchi_srz, eCostumePart.Wheel.ToString(), 5);
		SetCarCostumePart(eCarType.car_vampire_svx, eCostumePart.Wheel.ToString(), 17);
		SetCarCostumePart(eCarType.car_tomahawk_600gt, eCostumePart.Wheel.ToString(), 10);
		SetCarCostumePart(eCarType.car_rohr_turbo, eCostumePart.Wheel.ToString(), 15);
		SetCarCostumePart(eCarType.car_stinger_gts, eCostumePart.Wheel.ToString(), 32);
		SetCarCostumePart(eCarType.car_wada_r2, eCostumePart.Wheel.ToString(), 14);
		SetCarCostumePart(eCarType.car_tomahawk_69, eCostumePart.Wheel.ToString(), 33);
		SetCarCostumePart(eCarType.car_hydra_gsr, eCostumePart.Wheel.ToString(), 20);
		SetCarCostumePart(eCarType.car_vulture, eCostumePart.Wheel.ToString(), 37);
		SetCarCostumePart(eCarType.car_tensio_gtx, eCostumePart.Wheel.ToString(), 6);
		SetCarCostumePart(eCarType.car_intenza_gs, eCostumePart.Wheel.ToString(), 12);
		SetCarCostumePart(eCarType.car_elixa_m12, eCostumePart.Wheel.ToString(), 30);
		SetCarCostumePart(eCarType.car_radia_helix, eCostumePart.Wheel.ToString(), 24);
		SetCarCostumePart(eCarType.car_kodora_turbo, eCostumePart.Wheel.ToString(), 31);
		SetCarCostumePart(eCarType.car_kommando_gto, eCostumePart.Wheel.ToString(), 10);
		SetCarCostumePart(eCarType.car_kunna_zxr, eCostumePart.Wheel.ToString(), 21);
		SetCarCostumePart(eCarType.car_avaneo_turbo, eCostumePart.Wheel.ToString(), 7);
		SetCarCostumePart(eCarType.car_combusta_ls, eCostumePart.Wheel.ToString(), 9);
		SetCarCostumePart(eCarType.car_macero_gt, eCostumePart.Wheel.ToString(), 3);
		SetCarCostumePart(eCarType.car_oceana_lx, eCostumePart.Wheel.ToString(), 12);
		SetCarCostumePart(eCarType.car_namazu_gts, eCostumePart.Wheel.ToString(), 1);
	}
	public static void Reset()
	{
		// Covers unlock-order positions 0 to 20. Each car found there loses its stored costume
		// before the default wheels are written again.
		int maxcarCount = 21;
		for (int allcarCount = 0; allcarCount < maxcarCount; ++allcarCount )
		{
			RemoveCarCostume(CAR_SPECS.GetCarUnlockOrder(allcarCount));
		}
		SetFreshProfile();
		Debug.Log ("Removing all previuos customization!!! ");
	}

	public static void SetCarCostumePart(eCarType carItem, string part, int itemToSet) {
		PlayerPrefsExt.SetInt(CAR_CUSTOMIZATION_KEY + carItem + part, itemToSet);
	}

	public static void SetCarColorIndex(eCarType carItem, int idx) {
		// Concatenating the enum uses its name, so this is the same key that SetCarCostumePart
		// writes with eCostumePart.BodyColor.ToString().
		PlayerPrefsExt.SetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.BodyColor , idx);
	}
	
	
	public static int GetWheelColor(eCarType carItem, int wheelIndex)
	{
		// The key ends in the wheel index, so a colour read with wheelIndex 5 belongs only to
		// wheel 5 on this car.
		return PlayerPrefsExt.GetInt( CAR_CUSTOMIZATION_KEY + carItem + eCostumePart.WheelColor + wheelIndex.ToString() );
	}

	public static int GetPlayerCarColorIndex(eCarType carItem) {
		return PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY + carItem + eCostumePart.BodyColor );
	}

	public static Color GetPlayerCarColor(eCarType carItem) {
		int colorIndex = GetPlayerCarColorIndex(carItem);
		// Unlike GetCarColor, the stored index is not range-checked against the car's Colors array
		// here.
		return CAR_SPECS.GetCarSpecs(carItem).Colors[colorIndex];
	}

	public static Color GetCarColor(eCarType car, int colorIndex)
	{		
		// An index at or past the end of Colors falls back to colour 0 and logs a warning. For
		// example, index 7 on a car with 5 colours returns Colors[0].
		if (colorIndex >= CAR_SPECS.GetCarSpecs (car).Colors.Length) {
			Debug.LogWarning("ColorIndex["+colorIndex+"] out of range for car ["+car+"]. Max = "+CAR_SPECS.GetCarSpecs(car).Colors.Length);
			colorIndex = 0;
		}
		return CAR_SPECS.GetCarSpecs(car).Colors[colorIndex];
	}
	
	public static void SetCarCostume(eCarType carItem, CarCostume costume) {
		SetCarCostumePart(carItem, eCostumePart.BodyKit.ToString(), costume.bodyKit);
		SetCarCostumePart(carItem, eCostumePart.BodyColor.ToString(), costume.bodyColor);
		SetCarCostumePart(carItem, eCostumePart.Wheel.ToString(), costume.wheel);
		// The wheel colour is keyed by the chosen wheel, so colours picked for other wheels on
		// this car are kept.
		SetCarCostumePart(carItem, eCostumePart.WheelColor.ToString()+costume.wheel.ToString(), costume.wheelColor);
		SetCarCostumePart(carItem, eCostumePart.WindowTint.ToString(), costume.windowColor);
		SetCarCostumePart(carItem, eCostumePart.SpoilerKit.ToString(), costume.spoiler);
	}
	
	public static CarCostume GetCarCostume(eCarType carItem) {
		CarCostume costume = new CarCostume();
		
		costume.bodyKit 	= PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.BodyKit.ToString(), 0);
		costume.bodyColor 	= PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.BodyColor.ToString(), 0);
		costume.wheel 		= PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.Wheel.ToString(), 0);
		// The colour is looked up using the wheel just read, so changing the wheel brings back
		// that wheel's own saved colour, or 0 if none was saved.
		costume.wheelColor 	= PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.WheelColor.ToString()+costume.wheel.ToString(), 0);
		costume.windowColor = PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.WindowTint.ToString(), 0);
		costume.spoiler 	= PlayerPrefsExt.GetInt(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.SpoilerKit.ToString(), 0);
		
		return costume;
	}

	public static int GetWheelCount() {
		// Used as the exclusive upper bound for random wheels and for the wheel colour keys
		// cleared in RemoveCarCostume, so valid wheels are 0 to 40.
		return 41;	// static value
	}
	
	public static CarCostume GetRandomCostume(eCarType carType)
	{
		CarCostume costume = new CarCostume();
		// Random.Range with int arguments excludes the maximum, so each pick here lies from 0 up
		// to one less than the second argument.
		costume.bodyKit		= UnityEngine.Random.Range(0, 4);																// 0~3
		costume.bodyColor	= UnityEngine.Random.Range(0, CAR_SPECS.GetCarSpecs(carType).Colors.Length );		// gets from CarSpecs
		costume.wheel		= UnityEngine.Random.Range(0, CAR_CUSTOMIZATION.GetWheelCount() );
		costume.wheelColor	= UnityEngine.Random.Range(0, WHEEL_SPECS.GetWheelColors().Length );							// gets from WheelSpecs
		costume.windowColor = UnityEngine.Random.Range(0, WINDOW_SPECS.GetWindowColors().Length);							// gets from WindowSpecs
		costume.spoiler		= UnityEngine.Random.Range(0, 4);																// 0~3
		return costume;
	}
	
	/// <summary>
	/// Returns a fixed costume and does not read storage.
	/// </summary>
	public static CarCostume GetTutorialCostume()
	{
		CarCostume costume = new CarCostume();
		costume.bodyKit		= 3;		costume.bodyColor	= 2;
		costume.wheel		= 26;		costume.wheelColor	= 0;
		costume.windowColor = 4;		costume.spoiler		= 2;
		return costume;
	}
	
	public static void RemoveCarCostume(eCarType carItem) {
		PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.BodyKit.ToString());
		PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.Wheel.ToString());
		PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.BodyColor.ToString());
		
		// The wheel colour is stored once per wheel index, so every index from 0 to 40 is cleared.
		for( int i=0; i<GetWheelCount(); i++ ) {
			PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.WheelColor.ToString()+i.ToString());
		}
		
		PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.WindowTint.ToString());
		PlayerPrefsExt.DeleteKey(CAR_CUSTOMIZATION_KEY+carItem+eCostumePart.SpoilerKit.ToString());
	}
	
	public static void CustomizeCarByCostume(ref GameObject car, CarCostume costume, string cubeMapName, bool isShowroom = true) {
		// Tracks material names already handled, so a material shared by several renderers is
		// changed only once.
		Dictionary<string, Material> dicMaterial = new Dictionary<string, Material>();
		Renderer[] renderers = car.GetComponentsInChildren<Renderer>();
		string texStr = string.Empty;
		Cubemap cubemap = null;
		// No cubemap is loaded when the name is empty, so only textures change. CustomizeCar takes
		// this path.
		if (cubeMapName != string.Empty)
		{
			cubemap = Resources.Load("Textures/CubeMaps/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, isShowroom) + "/" + cubeMapName, typeof(Cubemap)) as Cubemap;
		}
		
		foreach (Renderer r in renderers) {
			// The edits go to sharedMaterial, so they reach every object in the scene that uses
			// the same material.
			if (!dicMaterial.ContainsKey(r.sharedMaterial.name)) {
				dicMaterial.Add(r.sharedMaterial.name, r.sharedMaterial);
				
				if (!r.sharedMaterial.name.ToLower().Contains("collision_")) {
					// The name tests run in this order, so a name that matches several substrings
					// goes to the first matching branch. Anything that matches none gets the main
					// car texture.
					if (r.sharedMaterial.name.Contains("_windows")) {
						// Outside the showroom windows, spoiler, wheels and interior
						// materials are skipped and keep their textures; materials after
						// them are still handled.
						if (!isShowroom)
							continue;
						else
							texStr = "Textures/Windows/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.window, isShowroom) + "/car_windows";
					} else if (r.sharedMaterial.name.Contains("_spoiler")) {
						if (!isShowroom)
							continue;
						else
							texStr = "Textures/Spoilers/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spoiler, isShowroom) + "/" + r.sharedMaterial.name;
					} else if (r.sharedMaterial.name.Contains("_lights")) {
						// Lights are retextured in every mode, unlike windows, spoilers, wheels
						// and interior.
						texStr = "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.lights, isShowroom) + "/" + r.sharedMaterial.name;
					} else if (r.sharedMaterial.name.Contains("_wheels")) {
						if (!isShowroom)
							continue;
						else
							texStr = "Textures/Wheels/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.wheels, isShowroom) + "/" + r.sharedMaterial.name;
					} else if (r.sharedMaterial.name.Contains("carinterior") || r.sharedMaterial.name.Contains("driver") ){
						if (!isShowroom)
							continue;
						else
							texStr = "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.interior, isShowroom) + "/" + r.sharedMaterial.name;
					} else {
						texStr = "Textures/Cars/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.main, isShowroom) + "/" + r.sharedMaterial.name;
					}
					
					if (texStr != string.Empty) {
						r.sharedMaterial.mainTexture = Resources.Load(texStr) as Texture;
					}
					
					// The cubemap goes only into materials whose shader has a _Cube property.
					if (cubemap && r.sharedMaterial.HasProperty("_Cube"))
					{
						r.sharedMaterial.SetTexture("_Cube", cubemap);
					}
				}
			}
		}
	}
	
	public static void CustomizeCar (ref GameObject car_body, eCarType cartype, eCarStage stage, CarCostume costume, bool isShowRoom)
	{
		// The order is spoiler, wheel shader, window textures and then the remaining materials.
		// Outside the showroom the last step skips windows, so the window texture set by
		// CustomizeCarWindowInit is kept.
		CustomizeCarSpoiler(ref car_body, cartype, costume.spoiler, isShowRoom);
		WHEEL_SPECS.ApplyWheelShader(car_body, cartype, isShowRoom, costume);
		CustomizeCarWindowInit(ref car_body, costume.windowColor, isShowRoom);		
		CustomizeCarByCostume(ref car_body, costume, string.Empty, isShowRoom);
	}
	
	public static void CustomizeMaskColor (ref GameObject go, Color col, string filter)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			// Matches on the renderer's object name without regard to case. For example, the
			// filter "Body" matches "car_body_main".
			if (r.gameObject.name.ToLower().Contains(filter.ToLower())) {
				if (r.sharedMaterial && r.sharedMaterial.HasProperty("_MaskColor"))
				{
					r.sharedMaterial.SetColor("_MaskColor", col);
				}
				else
				{
					Debug.LogWarning("This game object has no _MaskColor property. : " + r.gameObject.name, r.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the same window texture on each distinct material whose name contains _windows,
	/// whatever isShowroom is.
	/// </summary>
	public static void CustomizeCarWindowInit (ref GameObject car, int windowIndex, bool isShowroom = true)
	{
		string texStr = string.Empty;
		Dictionary<string, Material> dicMaterial = new Dictionary<string, Material>();
		
		Renderer[] renderers = car.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			if (!dicMaterial.ContainsKey(r.sharedMaterial.name)) {
				dicMaterial.Add(r.sharedMaterial.name, r.sharedMaterial);
				
				if (r.sharedMaterial.name.Contains("_windows")) {
					texStr = "Textures/Windows/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.window, isShowroom) + "/car_windows";
					r.sharedMaterial.mainTexture = Resources.Load(texStr) as Texture;
				}
			}
		}
	}

	public static void CustomizeCarSpoiler(ref GameObject car, eCarType carType, int spoilerIndex, bool isShowroom = true) {
		// The car must have a child named spoiler_position. The spoiler is placed under it.
		GameObject spoilerPosition = car.transform.FindChild("spoiler_position").gameObject;
		Transform spoiler = spoilerPosition.transform.FindChild("spoiler");
		if (spoiler != null) {
			// Destroys the current spoiler at once, so the lookup on the next call does not find a
			// stale object and two spoilers never coexist.
			MonoBehaviour.DestroyImmediate(spoiler.gameObject);
		}
		
		// Index 0 means no spoiler. After the removal above, the car is left bare.
		if (spoilerIndex > 0)
		{							
			// The spoiler index is cast to a car stage to pick the prefab and texture. For
			// example, index 2 uses stage (eCarStage)2.
			eCarStage carstage = (eCarStage)spoilerIndex;
			string spoilerName = CAR_SPECS.GetSpoilerPrefabName(carType, carstage);
			string spoilerGO = "Prefabs/Spoilers/" + spoilerName;
			GameObject go = GameObject.Instantiate(Resources.Load(spoilerGO)) as GameObject;
			// Named spoiler so that the lookup above finds and replaces it on the next call.
			go.name = "spoiler";
			
			go.transform.parent = spoilerPosition.transform;
			go.transform.localRotation = Quaternion.identity;
			
			string texStr = "Textures/Spoilers/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.spoiler, isShowroom) + "/" + CAR_SPECS.GetSpoilersTextureName(carType, carstage); 
			Texture tex = Resources.Load(texStr) as Texture;

			// If the texture is missing, the new spoiler keeps its prefab material and shader, and
			// a warning is logged.
			if (tex) {
				Shader shader = Shader.Find(QUALITY_SPECS.GetSpoilerShader(isShowroom));
				go.renderer.sharedMaterial.shader = shader;
				go.renderer.sharedMaterial.mainTexture = tex;
				
				// put cubemap in spoiler
				if (isShowroom && go.renderer.sharedMaterial.HasProperty("_Cube"))
				{
					Cubemap cubemap = Resources.Load("Textures/CubeMaps/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.cubemap, isShowroom) + "/carselect_cubemap", typeof(Cubemap)) as Cubemap;
					if (cubemap) {
						go.renderer.sharedMaterial.SetTexture("_Cube", cubemap);
					}
				}
			} else {
				Debug.LogWarning("Cannot find spoiler texture resolution : " + texStr, car);
			}
		}
	}
}
