/*
 * Starts a scene change by recording the previous and requested scenes in PlayerPrefs and freeing
 * unused assets. It then instantiates a loader prefab from one of three sources chosen by
 * CONST.UI_LOADER_TYPE, and finally loads CONST.DUMMY_SCENE. A static isLoading flag refuses
 * overlapping requests until Initialize clears it. Callers reach the component through the static
 * INSTANCE set in Awake and must run LoadLevelByName as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

public class LevelLoading : MonoBehaviour
{
	/// <summary>
	/// Static, so it spans instances and scene loads; it is set when a request starts and cleared
	/// only in Initialize.
	/// </summary>
	private static bool isLoading = false;
	private static string m_levelName = string.Empty;
	public static LevelLoading INSTANCE;
	/// <summary>
	/// Held only while the streaming download runs; it is disposed and set to null afterwards.
	/// </summary>
	private WWW www = null;
	
	/// <summary>
	/// Makes Initialize load the dummy scene at most once per request; every LoadLevelByName call
	/// resets it.
	/// </summary>
	private bool isInit = false;
	
	void Awake()
	{
		// The last instance to wake overwrites the static reference.
		INSTANCE = this;
	}
	
	public IEnumerator LoadLevelByName(string levelName)
	{
		isInit = false;
		
		if (!isLoading)
		{
			isLoading = true;
			
			// Only names containing "track_" or "tutorial" get the quality suffix appended; other
			// names are used unchanged.
			if (levelName.Contains("track_") || levelName.Contains("tutorial"))
			{
				levelName += QUALITY_SPECS.GetTrackQualitySuffix();
			}
			
			m_levelName = levelName;
			
			GameManager.Instance.GamePrevState = GameManager.Instance.GameState;
			
			// Saved before any unloading, so it records the scene that was active when the request
			// was made.
			PlayerPrefs.SetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
			
			// Collects managed garbage, then waits until unreferenced assets are unloaded before a
			// loader is chosen.
			System.GC.Collect();
			yield return Resources.UnloadUnusedAssets();
			PlayerPrefs.SetString(CONST.KEY_CURRENT_SCENE, m_levelName);
			switch(CONST.UI_LOADER_TYPE)
			{
			case eUIResourceLoader.ResourcesDirectory :
				CreateLoaderFromResources();
				break;
			case eUIResourceLoader.StreamingDirectory :
				// The streaming path is asynchronous: this coroutine ends before the download
				// completes, and isLoading stays true until that path reaches Initialize.
				StartCoroutine(CreateLoaderFromStreaming());
				break;
			case eUIResourceLoader.LocalAssetBundleDirectory :
				CreateLoaderFromLocalAssetBundle();
				break;
			}
		}
		else
		{
			MonoBehaviour.print("Critical Loading Bug!!!");
			yield return 0;
		}
	}
	
	private void CreateLoaderFromResources()
	{
		string tempStrPath = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "LOADER_" +  CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;	
		Instantiate( Resources.Load(tempStrPath) );					
		Initialize();
	}
	
	private void CreateLoaderFromLocalAssetBundle()
	{
		string tempStrPath = CONST.UI_PREFAB_BASE_LOCAL_PATH + "LOADER_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
		string assetBundlePath = tempStrPath + ".unity3d";
				
		// Reads the bundle synchronously from disk; Unload(false) frees the bundle while the
		// instantiated object keeps its loaded assets.
		AssetBundle loadedBundle = AssetBundle.CreateFromFile(assetBundlePath);		
		Instantiate( loadedBundle.mainAsset );
		loadedBundle.Unload(false);	
		Initialize();
	}
	
	private IEnumerator CreateLoaderFromStreaming()
	{
		string assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "LOADER_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
		string file = assetPath + ".unity3d";
			
		www = new WWW( file );
		yield return www;
		
		Instantiate( www.assetBundle.mainAsset );
		www.assetBundle.Unload(false);
		www.Dispose();
		
		www = null;
		Initialize();
	}
	
	void Initialize()
	{
		if (isInit)
			return;
		
		// Loads the dummy scene, not m_levelName; the target name is passed on only through the
		// KEY_CURRENT_SCENE preference.
		Application.LoadLevel(CONST.DUMMY_SCENE);
		isInit = true;
		isLoading = false;
	}

	void OnApplicationPause(bool pause)
	{
		if (pause) {
			// Flushes preferences on pause, so the scene keys written above reach storage even if
			// the app is not resumed.
			PlayerPrefsExt.Save();
		}
	}
}
