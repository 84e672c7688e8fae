/*
 * Bootstrap scene. On its first Update it reads the scene name saved under
 * CONST.KEY_CURRENT_SCENE, falling back to CONST.MAIN_MENU, then collects garbage, unloads unused
 * assets and loads that scene.
 */
using UnityEngine;
using System.Collections;

public class RRDummyLoader : MonoBehaviour {

		private bool isLoading = false;
		
		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
				if (!isLoading) {
						#region startLoading
						isLoading = true;
						
						string nextScene = PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);
						
						StartCoroutine(LoadLevelByName(nextScene));	
						
						#endregion
				}
		}
		
		public IEnumerator LoadLevelByName(string levelName) {
				System.GC.Collect();
				
				AsyncOperation async = Resources.UnloadUnusedAssets();
				yield return async;
		
				Application.LoadLevel(levelName);
		}

}
