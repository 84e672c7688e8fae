/*
 * Startup scene controller that prepares global state and then sends the player to either the main
 * menu or a tutorial scene. Awake initialises constants and sets the prefab name before base
 * initialisation. Start makes sure a popup controller exists, then picks the first scene from the
 * tutorial flag and the device class. On disable it clears the shader cache and shows a loading
 * dialog while the next scene loads.
 */
using System.Collections;
using UnityEngine;

public class RRIntroController : UIBase
{

    #region Variables

	/// <summary>
	/// Holds the scene name most recently passed to Application.LoadLevel.
	/// </summary>
	string 	ongoingLevel = string.Empty;

    #endregion

    #region Callback Methods

    public RRIntroController()
    {

    }

	public override void Awake ()
	{
        // Constants are initialised here because Awake runs before Start, and Start reads
        // CONST.DEVICE_CLASS.
        CONST.InitGlobal();

        GameUtil.GetUUID();

        prefabName = "RR_INTRO";
        base.Awake();

	}

	protected override void OnEnableImpl ()
	{
    }
    protected override void OnDisableImpl()
    {
        Debug.Log("OnDisableImpl");
        Handheld.ClearShaderCache();

        // The dialog is shown with an empty title.
        EtceteraAndroid.showProgressDialog(string.Empty, "Loading...");
    }
	public override void Start ()
	{
		// Creates a bare object with a PopUpController only when no instance exists, so repeated
		// intros do not duplicate it.
		if(PopUpController.INSTANCE == null) {
			GameObject popupController = new GameObject();
			popupController.AddComponent<PopUpController>();
		}

		ShowDmc2Intro();
	}

	void ShowDmc2Intro()
	{
		// The tutorial loads only when the flag is 0 and the device class is outside the list
		// below. For example, an unlisted class with flag 0 loads the tutorial and sets the flag
		// to 1, so later calls go to the main menu.
		if(GAME_SETTINGS.ShowTutorial == 0)
		{
                if (CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowDevice || 
                    CONST.DEVICE_CLASS == eDeviceClass.AndroidSlowLargeDevice || 
                    CONST.DEVICE_CLASS == eDeviceClass.AndroidMediDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.AndroidMediLargeDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.AndroidFastDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.AndroidFastLargeDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.MetroRTDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.LowDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.MediumDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.MediumDevice_Large ||
                    CONST.DEVICE_CLASS == eDeviceClass.FastDevice ||
                    CONST.DEVICE_CLASS == eDeviceClass.FastDevice_Large ||
                    CONST.DEVICE_CLASS == eDeviceClass.WP8LowDevice) 
			    {
                ongoingLevel = CONST.MAIN_MENU;
                Application.LoadLevel(CONST.MAIN_MENU);
                    GameManager.Instance.GameState = eGameState.gamestate_main_menu;
                } 
			else 
			    {
				    TutorialController.LOADED_FROM = CONST.MAIN_MENU;
				    GAME_SETTINGS.ShowTutorial = 1;
				    GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
				    string levelName = "tutorial";
				    // The final scene name is "tutorial" followed by the quality suffix.
				    levelName += QUALITY_SPECS.GetTrackQualitySuffix();
                ongoingLevel = levelName;
                Application.LoadLevel(levelName);
			}
		} 
		else
		{
            ongoingLevel = CONST.MAIN_MENU;
            Application.LoadLevel(CONST.MAIN_MENU);
            GameManager.Instance.GameState = eGameState.gamestate_main_menu;
		}
    }

    private IEnumerator PlayVideos()
    {

        // Only the two fast Android classes play the movie. Both branches wait one frame before
        // choosing the scene.
        if (CONST.DEVICE_CLASS == eDeviceClass.AndroidFastDevice || CONST.DEVICE_CLASS == eDeviceClass.AndroidFastLargeDevice)
        {
            Handheld.PlayFullScreenMovie("DMO_intro_Android.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
            yield return 0;
            ShowDmc2Intro();
        }
        else
        {
            yield return 0;
            ShowDmc2Intro();
        }
    }


#endregion

}
