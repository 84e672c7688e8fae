/*
 * Runs a tutorial of eight slides: pages named "1" to "8" under SLIDE_TAB, with back and continue
 * arrows and a title that follows the current page. Initialize finds the slide container, wires
 * the buttons and then runs InitialSimulation. That step shows page 1 and slides the continue
 * arrow in. NextPage and PreviousPage tween two slides at once and lock input. A timed
 * HidePrevSlide unlocks it again, so m_index, lockInput, m_isSliding and previousGO are shared
 * across those calls. Leaving page 1 backwards returns to the stored previous scene. Continuing
 * past page 8 sets up a tutorial race and loads its track scene.
 */
using System;
using System.Collections.Generic;
using RRPlugin;
using UnityEngine;
public class RRTutorialController : UIBase
{	
	GameObject m_sliderGO;
	GameObject m_backGO;
	GameObject m_continueGO;
	SpriteText m_titleText;
	bool m_isSliding = false;
	private bool lockInput = false;
	private GameObject previousGO;
	private GameObject nextGO;
	private float xOffSet = 20f;
	private float simulationTime = 1f;
	
	/// <summary>
	/// One-based number of the visible slide; it is also the child name looked up under m_sliderGO
	/// and the suffix of the title key.
	/// </summary>
	int m_index = 1;
	/// <summary>
	/// Horizontal distance a slide travels off screen; ConfigButtons scales it once by
	/// CONST.WIDTH_RATIO, so 60 becomes 90 with a ratio of 1.5.
	/// </summary>
	float m_bgWidth = 60f;
	
	#region MonoBehaviour Functions
	public override void Awake ()
	{
		// prefabName is set before base.Awake is called, so it is already in place for anything
		// the base Awake does with it.
		prefabName = "TUTORIAL";
		base.Awake ();
	}

	public override void Start ()
	{
		base.Start ();
	}	
	#endregion
	
	#region UIBase Implemented Functions	
	public override void Initialize ()
	{
		Debug.Log("override -> Initialize");
		base.Initialize ();
		
		m_sliderGO = prefabGO.transform.FindChild("SLIDE_TAB").gameObject;	
		
		// Must run before InitialSimulation, which uses m_backGO, m_continueGO and m_titleText set
		// here.
		ConfigButtons();
		
		InitialSimulation();
		
	}
	
	void ConfigButtons()
	{
		GameObject go = null;
		UIButton btn = null;
			
		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();		
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		m_backGO = go;
		
		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();		
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		m_continueGO = go;
		
		go = prefabGO.transform.FindChild("UICommonLayer/UITitleText").gameObject;
		m_titleText = go.GetComponent<SpriteText>();	
		
		go = prefabGO.transform.FindChild("UICommonLayer/UIBackground").gameObject;
		btn = go.GetComponent<UIButton>();		
		
		// Scaling happens here, so calling ConfigButtons a second time would scale the width
		// again.
		m_bgWidth *= CONST.WIDTH_RATIO;
		
		// Back and continue are registered as each other's gamepad neighbours, with callbacks
		// given by method name for OnItemSelect to send.
		AddNavButton(m_continueGO, new GameObject[]{ m_backGO }, null, null, null,
             "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_backGO, null, new GameObject[]{ m_continueGO }, null, null,
             "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
	}	
	
	void OnBack()
	{
		if(lockInput == false)
		{
			PlaySoundById(UISound.BACK_SOUND);
					
			// On page 1 the back arrow stays hidden, because pressing back there leaves the
			// tutorial.
			if(m_index == 1)
			{
				m_backGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				m_backGO.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			}
			
			if(m_index > 1)
			{			
				if(m_isSliding == false) { PreviousPage(); }
			}
			else
			{						
				// Falls back to the current level name when no previous scene was stored.
				string m_prevSceneName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
				StartCoroutine(LoadLevelByName(m_prevSceneName));
			}
		}
	}
	
	void OnContinue()
	{
		PlaySoundById(UISound.SELECTION_SOUND);	
		
		if(m_isSliding == false) 
		{ 
			// Pages run from 1 to 8, so only pages 1 to 7 have a next slide.
			if(m_index < 8)
			{
				NextPage(); 
			}				
			else
			{	
				Dictionary<string, string> eventAttributes = new Dictionary<string, string>();
				eventAttributes.Add("TutorialCompleted",  "Complete_Count");
				RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Mode_Tutorial.ToString(), eventAttributes);
				
				//Save lobby scene from, Used by Lobby and Mode
				CONST.TUTORIAL_LOADED_BY = (PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName));

				GameManager.Instance.PlayMode = ePlayMode.playmode_tutorial;
				CONST.TRACK_TYPE = eTrack.parking;
				CONST.CAR_TYPE = GameManager.Instance.Player.GetCurrentCar();
				// The stage comes from the body kit of the current car's costume, cast to
				// eCarStage.
				CONST.CAR_STAGE = (eCarStage)CAR_CUSTOMIZATION.GetCarCostume(CONST.CAR_TYPE).bodyKit;
				
				//Set so that Session object will get new values
				SESSION.Reset();
				SESSION.VALID = true;					
				
				StartCoroutine(LoadLevelByName(TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE)));
				
			}
		}
	}
	#endregion
	
	#region Class Methods
	void InitialSimulation()
	{		
		GameObject go = null;
	
		// The tutorial opens on page 1, where there is no previous page.
		m_backGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		go = m_continueGO;
		
		// The continue arrow starts xOffSet (20) to the right and tweens to local x 0 over
		// simulationTime (1 s), linearly.
		go.transform.localPosition = new Vector3(xOffSet,go.transform.localPosition.y,go.transform.localPosition.z);
		
		iTween.MoveTo(go, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
		
		go = m_sliderGO.transform.Find("1").gameObject;
		
		// Hides every slide first and then shows only slide "1", so no other page is visible at
		// start.
		m_sliderGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		go.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		SyncWithPage();
		
		if(RRInput.AnyActiveController())
		{
			OnGamePadOpen();
		}
	}

	void NextPage()
	{			
		//Don't drag while tweening
		if(lockInput == false)
		{
			// Both the global UI lock and the local flag are set; HidePrevSlide clears both once
			// the tween ends.
			UIManager.instance.LockInput();
			lockInput = true;
			
			m_backGO.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			
			// From page 3, previousGO is child "3" and nextGO is child "4"; the old slide moves
			// from 0 to -m_bgWidth while the new one enters from +m_bgWidth to 0.
			previousGO = m_sliderGO.transform.Find(m_index.ToString()).gameObject;
			nextGO = m_sliderGO.transform.Find((m_index+1).ToString()).gameObject;
			
			//current slide back
			previousGO.transform.localPosition = new Vector3(0f, previousGO.transform.localPosition.y, previousGO.transform.localPosition.z);
			iTween.MoveTo(previousGO, iTween.Hash("x",-m_bgWidth, "islocal", true, "time",simulationTime, "easeType", "linear"));			
			
			//next slide
			nextGO.transform.localPosition = new Vector3(m_bgWidth, nextGO.transform.localPosition.y, nextGO.transform.localPosition.z);
			iTween.MoveTo(nextGO, iTween.Hash("x",0, "islocal", true, "time",simulationTime, "easeType", "linear"));	
			
			// Both slides must be visible while they tween; the outgoing one is hidden only after
			// the move.
			previousGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			nextGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			
			// Index and title change at the start of the tween, not when it ends.
			m_index++;
			SyncWithPage();
			
			//avoid clicking BACK while sliding
			m_isSliding = true;
			
			// The delay equals the tween time, so the unlock comes as both slides reach their
			// targets.
			Invoke("HidePrevSlide", simulationTime);
		}
	}
	
	void PreviousPage()
	{
		//Don't drag while tweening
		if(lockInput == false)
		{			
			UIManager.instance.LockInput();
			lockInput = true;
			
			//hide back btn living first screen
			if(m_index-1 == 1)
			{
				m_backGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
			}
			
			previousGO = m_sliderGO.transform.Find(m_index.ToString()).gameObject;
			// Mirror of NextPage: page 4 pushes child "4" right to +m_bgWidth and brings child "3"
			// in from -m_bgWidth.
			nextGO = m_sliderGO.transform.Find((m_index-1).ToString()).gameObject;
			
			//current slide back
			previousGO.transform.localPosition = new Vector3(0f, previousGO.transform.localPosition.y, previousGO.transform.localPosition.z);
			iTween.MoveTo(previousGO, iTween.Hash("x",m_bgWidth, "islocal", true, "time",simulationTime, "easeType", "linear"));			
			
			//next slide
			nextGO.transform.localPosition = new Vector3(-m_bgWidth, nextGO.transform.localPosition.y, nextGO.transform.localPosition.z);
			iTween.MoveTo(nextGO, iTween.Hash("x",0, "islocal", true, "time",simulationTime, "easeType", "linear"));	
			
			previousGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			nextGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			
			m_index--;
			SyncWithPage();
			
			//avoid clicking BACK while sliding
			m_isSliding = true;
			
			Invoke("HidePrevSlide", simulationTime);
		}
	}
	
	void HidePrevSlide()
	{
		m_isSliding = false;
		
		// previousGO always holds the outgoing slide, whichever way the page turned.
		previousGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		UIManager.instance.UnlockInput(false);
		lockInput = false;
	}
	
	void SyncWithPage()
	{
		// Page 5 reads the key "tutorial_title5" and shows it in upper case.
		m_titleText.Text = Language.Get("tutorial_title"+m_index).ToUpper();
	}	

	protected override void OnEnableImpl ()
    {                        
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        
        // Cancel and the device back key both go through OnBack, so they obey the same page-1 and
        // lock rules as the on-screen arrow.
        RRInput.Instance.BindCancelEvent(OnBack);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
    }

    protected override void OnDisableImpl ()
    {
        // Each binding made in OnEnableImpl is removed here, so a disabled screen gets no input
        // callbacks.
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);        
        
        RRInput.Instance.UnbindCancelEvent(OnBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnBack);
    }

    void OnItemSelect ()
    {        
        if (CanUseCaurrentNav && CanBeActiveNav() && lockInput == false)
        {
            // callBack is the method name given to AddNavButton, such as "OnContinue", sent to
            // this object.
            SendMessage(currentNav.callBack);
        }
    }

    void OnChangeNavigation (RRInput.eInputNavigation direction ) 
    {
        if(CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0 && lockInput == false)
        {
            UIButtonNavigation navButton = GetNavigationObject(currentNav.owner, direction);
        
            if(navButton != null)
            {
                // A UIStateToggleBtn keeps its own state, so only other controls are switched to
                // their un-highlighted state when focus leaves them.
                UIStateToggleBtn oldButton = currentNav.owner.GetComponent<UIStateToggleBtn>();
            
            
                if(oldButton)
                {
                }
                else
                {
                    SetUIControlState(currentNav.owner, false);
                }
                
                currentNav = navButton;
                
                UIStateToggleBtn newToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
                
                if( newToggle)
                {
                    // Moving focus from one toggle button to another also selects the new one.
                    if(oldButton)
                    {
                        OnItemSelect();
                    }
                }
                else
                {
                    SetUIControlState(currentNav.owner, true);
                }            
            }
			else
			{
				print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
			}
        }
    }    
    #endregion
}
