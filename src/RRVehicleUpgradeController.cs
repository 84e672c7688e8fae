/*
 * Drives the vehicle performance-upgrade screen. It lets the player tune four sliders, browse
 * engine, drivetrain and handling upgrades laid out as 4×4 grids of stage buttons, buy stages, buy
 * an unlock-all pack and view a spec popup for the current car. Initialize finds the prefab's
 * children, wires callbacks and gamepad navigation through the Config methods, then
 * InitialSimulation picks the starting tab. Stage clicks write a preview into
 * UPGRADES.TEMP_UPGRADE and open a confirm panel. Confirm or cancel flushes that preview, updates
 * the profile and redraws the stats bars and grids. Navigation input, popup events and back
 * handling share a few flags that keep only one overlay interactive at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using RRPlugin;
using RRMediation;

/// <summary>
/// Screen controller built on UIBase, which supplies prefabGO, the navigation list and currentNav.
/// Most callbacks are wired by method name as strings through
/// scriptWithMethodToInvoke/methodToInvoke or SendMessage. Renaming any handler therefore breaks
/// its button without any compile error.
/// </summary>
public class RRVehicleUpgradeController : UIBase 
{	
	//panel object references
	private GameObject m_textLayer;
	/// <summary>
	/// Roots of the prefab's layers. Every lookup below runs FindChild relative to these, so each
	/// is assigned in Initialize before any Config method runs.
	/// </summary>
	private GameObject m_commonLayer;
	private GameObject m_panelsGO;
	private GameObject m_tuningPanel;
	private GameObject m_enginePanel;
	private GameObject m_drivePanel;
	private GameObject m_handlingPanel;
	private GameObject m_buttonLayer;
	private GameObject m_PopupPanel;
	private GameObject m_DynoPopupLayerGO;
	
	//player status
	private eVehicleUpgradeState m_currentState = eVehicleUpgradeState.None;
	/// <summary>
	/// Static, so it survives the scene change to the shop and back. OnGetMoreCash writes the open
	/// tab here, and InitialSimulation reopens that tab once and then resets this to None.
	/// </summary>
	private static eVehicleUpgradeState lastSelectedState = eVehicleUpgradeState.None;

	/// <summary>
	/// Each array is indexed [upgrade row][stage column], 0 to 3 in each. Initialize allocates the
	/// inner arrays and ConfigStageButton fills them with the STAGE buttons for its panel.
	/// </summary>
	private GameObject[][] engineStagesGO = new GameObject[4][];
	private GameObject[][] drivetrainStagesGO = new GameObject[4][];
	private GameObject[][] handlingStagesGO = new GameObject[4][];
	
	//horizontal scroll UI behavior
	private float xOffSet = 20f;
	/// <summary>
	/// AnimateUI slides the arrows and stats panel in only while this is true. SyncUpgradeState
	/// clears it at the end of every tab switch.
	/// </summary>
	private bool m_isFirstPass;
	/// <summary>
	/// Duration in seconds of each AnimateUI slide tween. The tween moves from xOffSet, or its
	/// negative, back to local x = 0.
	/// </summary>
	private float simulationTime = 1f;
	
	private GameObject m_BackBtn;
	private GameObject m_DynoPopCloseBtn;
	private GameObject m_AmazonMobileBtn;
	
	private UIStateToggleBtn m_tuningBTN;
	private UIStateToggleBtn m_engineBTN;
	private UIStateToggleBtn m_driveBTN;
	private UIStateToggleBtn m_handlingBTN;
	
	private UIButton m_leftBTN;
	private UIButton m_rightBTN;
	
	/// <summary>
	/// When true, CanChangeState refuses tab switches, and the tab handlers show a locked info
	/// popup and set that tab's toggle back to OFF.
	/// </summary>
	private bool m_isLocked = false;
	/// <summary>
	/// Set while the spec popup is open and cleared 0.1 s after it closes. It blocks slider writes
	/// through CanChangeSliderValue and routes OnBack to OnDynoClose.
	/// </summary>
	private bool m_isDynoActive = false;
	/// <summary>
	/// True between ShowPopup and OnUpgradeConfirm/OnUpgradeCancel. OnBack cancels the purchase
	/// while this is set, and OnGamePadOpen will not pick a new focus while it is set.
	/// </summary>
	private bool m_isPurchasePopupActive = false;
	
	/// <summary>
	/// Set by ShowPopup and cleared by the confirm, cancel and dyno-close handlers. The last branch
	/// of OnBack refuses to leave the screen while it is set.
	/// </summary>
	private bool localPopupIsActive;
	
	private eCarType m_currentCar;
	/// <summary>
	/// Upgrade and stage picked by the last stage click. OnUpgradeConfirm and OnAmazonMobile read
	/// them after the popup closes, so no other click may change them in between; the isUpgrading
	/// guard in the click handlers keeps that order.
	/// </summary>
	private eUpgrade m_currentUpgrade;
	private eUpgradeStage m_currentStage;
	/// <summary>
	/// Index from CAR_SPECS.GetCurrentCarIndex, mapped through the unlock order to m_currentCar.
	/// Only m_currentCar is used after Initialize.
	/// </summary>
	private int m_carIndex;
	
	//Unlock All Button
	private UIButton m_unlockAll;
	private UIButton m_dynoBtn;

	//stats panel references | Stats values are assigned from GameManager
	private GameObject m_accelTextRoot;
	private GameObject m_brakeTextRoot;
	private GameObject m_handleTextRoot;
	private GameObject m_speedTextRoot;
	/// <summary>
	/// Each stat has four bars in the order EMPTY, CARMAX, PREVIEW, FULL. UpdateBar resizes indices
	/// 1 to 3 and leaves the EMPTY background untouched.
	/// </summary>
	private UIButton[] m_accelBars = new UIButton[4];
	private UIButton[] m_brakeBars = new UIButton[4];
	private UIButton[] m_handleBars = new UIButton[4];
	private UIButton[] m_speedBars = new UIButton[4];
	private SpriteText m_spriteText;
	private SpriteText m_titleText;
	private SpriteText m_popupCost;
	private SpriteText m_upgradeText;
	
	//player profile
	private PlayerProfile m_player;
	
	/// <summary>
	/// Navigation entry that had focus when an external popup opened. OnPopupDone restores focus to
	/// its owner and then clears it.
	/// </summary>
	private UIButtonNavigation m_lastSelectedNav = null;
	
	/// <summary>
	/// Stores the object a controller would return to (dyno close button, purchase No button or the
	/// clicked stage) when no controller is active at that moment, instead of pushing navigation.
	/// </summary>
	private GameObject m_lastSelectedGo;
	/// <summary>
	/// Set when a purchase popup opens and cleared on confirm or cancel. While true, all three
	/// stage-click handlers ignore input, so CurrentUpgrade/CurrentStage stay fixed until the
	/// purchase is resolved.
	/// </summary>
	private	bool isUpgrading = false;
	
	//Sliders
	private UISlider m_accelSlider = null;
	/// <summary>
	/// Slider references kept so that the value handlers can snap a slider back to its stored
	/// CAR_SPECS value when input is blocked, and so they can serve as navigation nodes.
	/// </summary>
	private UISlider m_suspeSlider = null;
	private UISlider m_steerSlider = null;
	private UISlider m_weightSlider = null;
	
	// Initialization
	public override void Awake()
	{
		// prefabName must be set before base.Awake, which presumably uses it to load the PERFMODS
		// prefab into prefabGO.
		prefabName = "PERFMODS";
		base.Awake();
	}
	
	public override void Start()
	{
		base.Start();
	}
	
	public override void Initialize()
	{
		Debug.Log("override -> Initialize");
		base.Initialize();
		
		// The outer arrays are only sized in their field initialisers. The 4×4 grids must be
		// allocated here, before ConfigPanels calls ConfigStageButton, which writes straight into
		// [row][column] and would fail on a null row.
		engineStagesGO[0] = new GameObject[4];
		engineStagesGO[1] = new GameObject[4];
		engineStagesGO[2] = new GameObject[4];
		engineStagesGO[3] = new GameObject[4];
		
		drivetrainStagesGO[0] = new GameObject[4];
		drivetrainStagesGO[1] = new GameObject[4];
		drivetrainStagesGO[2] = new GameObject[4];
		drivetrainStagesGO[3] = new GameObject[4];
		
		handlingStagesGO[0] = new GameObject[4];
		handlingStagesGO[1] = new GameObject[4];
		handlingStagesGO[2] = new GameObject[4];
		handlingStagesGO[3] = new GameObject[4];
		
		// Cached profile. It is used for money checks, upgrade state and saving, and its Money is
		// deducted directly on purchase.
		m_player = GameManager.Instance.Player;

		// Each FindChild(...).gameObject throws if the path is missing from the prefab, so these
		// paths must match the prefab's hierarchy exactly.
		m_textLayer = prefabGO.transform.FindChild("UICommonLayer/UITextLayer").gameObject;
		m_commonLayer = prefabGO.transform.FindChild("UICommonLayer").gameObject;
		m_panelsGO = prefabGO.transform.FindChild("UIStatsPanel").gameObject;
		m_tuningPanel = prefabGO.transform.FindChild("UITuningPanel").gameObject;
		m_enginePanel = prefabGO.transform.FindChild("UIEnginePanel").gameObject;
		m_drivePanel = prefabGO.transform.FindChild("UIDrivetrainPanel").gameObject;
		m_handlingPanel = prefabGO.transform.FindChild("UIHandlingPanel").gameObject;
		m_buttonLayer = prefabGO.transform.FindChild("UIButtonLayer").gameObject;
		m_DynoPopupLayerGO = prefabGO.transform.FindChild("UIDynoPopup").gameObject;
		m_PopupPanel = prefabGO.transform.FindChild("UIPopupPanel").gameObject;
		
		// The shade sprites behind both popups are stretched 100× in x and y so they cover the
		// whole screen. The if checks guard against a destroyed object rather than a missing path,
		// since .gameObject has already been read.
		GameObject overlayGO = m_PopupPanel.transform.FindChild("UIPopupBG").gameObject;
		if(overlayGO)
		{
			overlayGO.transform.localScale = new Vector3(100f, 100f, 1f);
		}
		
		overlayGO = m_DynoPopupLayerGO.transform.FindChild("UIDynoBGShade").gameObject;
		if(overlayGO)
		{
			overlayGO.transform.localScale = new Vector3(100f, 100f, 1f);
		}

		
		// The car is chosen by index into the unlock order, for example index 2 gives the third
		// car of that order. m_currentCar then keys every CAR_SPECS, profile and analytics call on
		// this screen.
		m_carIndex = CAR_SPECS.GetCurrentCarIndex();
		m_currentCar = CAR_SPECS.GetCarUnlockOrder(m_carIndex);
		
		Debug.Log("Upgrading Car: " + m_currentCar + " Index: " + m_carIndex);
		
		// The order matters. ConfigProfile sets m_titleText, which SyncUpgradeState writes to.
		// ConfigButtons sets the tab, back, dyno, unlock-all and affiliate buttons that
		// ConfigPanels and ConfigPopup link into navigation. ConfigStats fills the bar arrays that
		// InitialSimulation draws through SyncStatsBar.
		ConfigProfile();
		ConfigButtons();
		ConfigPanels();
		ConfigStats();
		ConfigPopup();

		// Runs after all wiring, because it switches tabs, redraws the grids and bars, and may
		// hand focus to a controller.
		InitialSimulation();
		
		// One-time tip: a stored flag of 0 means it was never shown, and it is set to 1 before the
		// popup opens so the tip appears only on the first visit.
		if(GAME_SETTINGS.ShowUpgradeTip == 0)
		{
			GAME_SETTINGS.ShowUpgradeTip = 1;
			PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("text_upgrade_tip_body"), this);
		}
	}
	
	//overrides
	private void OnPopupDone()
	{
		// Called when an external popup closes. With a controller active, focus goes back to the
		// item remembered by OnPopupOpen; if none was remembered, it goes to the tab of the
		// current panel.
		if(RRInput.AnyActiveController())
		{
			if(m_lastSelectedNav != null)
			{
				SetNavBy(m_lastSelectedNav.owner);
				m_lastSelectedNav = null;
			}
			else
			{
				FindPanelTab();
			}
		}
	}
	
	/// <summary>
	/// Puts controller focus on the tab button matching m_currentState. Any state other than
	/// Tuning, Engine or Drivetrain, including None, falls through to the handling tab.
	/// </summary>
	private void FindPanelTab()
	{
		if(m_currentState == eVehicleUpgradeState.TuningUpgrade)
		{
			SetNavBy(m_tuningBTN.gameObject);
		}
		else if(m_currentState == eVehicleUpgradeState.EngineUpgrade)
		{
			SetNavBy(m_engineBTN.gameObject);
		}
		else if(m_currentState == eVehicleUpgradeState.DriveTrainUpgrade)
		{
			SetNavBy(m_driveBTN.gameObject);
		}
		else
		{
			SetNavBy(m_handlingBTN.gameObject);
		}
	}
	
	/// <summary>
	/// Remembers the focused item and deselects it so controller input does not act on this screen
	/// while a popup owns it. OnPopupDone later restores focus from m_lastSelectedNav.
	/// </summary>
	private void OnPopupOpen()
	{
		if(RRInput.AnyActiveController())
		{
			m_lastSelectedNav = currentNav;
			ItemDeselect();
		}
	}

	/// <summary>
	/// Subscriptions are paired one-to-one with OnDisableImpl. Both cancel and the device back key
	/// route to OnBack.
	/// </summary>
	protected override void OnEnableImpl()
	{
		PopUpController.onPopupDone += OnPopupDone;
		PopUpController.onPopupOpen += OnPopupOpen;
		
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);
	}
	
	/// <summary>
	/// Removes the same delegates added in OnEnableImpl, so a disabled screen gets no input or
	/// popup callbacks.
	/// </summary>
	protected override void OnDisableImpl()
	{
		PopUpController.onPopupDone -= OnPopupDone;
		PopUpController.onPopupOpen -= OnPopupOpen;
		
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack);
	}
	
	/// <summary>
	/// Controller confirm. Sliders are skipped because left/right change them in
	/// OnChangeNavigation. Stage buttons get a synthetic RELEASE pointer sent to the click handler
	/// of the open panel. Any other item has its navigation callback invoked by name.
	/// </summary>
	private void OnItemSelect()
	{
		if(CanUseCaurrentNav && CanBeActiveNav())
		{
			UISlider slider = currentNav.owner.GetComponent<UISlider>();
			if(slider == null)
			{
				// Stage buttons are recognised by name: the grid buttons are all called STAGE, and
				// ToLower makes the match case-insensitive.
				if(currentNav.owner.name.ToLower().Contains("stage"))
				{
					POINTER_INFO ptr = new POINTER_INFO();
					ptr.targetObj = currentNav.owner.GetComponent<UIButton>();
					ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
					// The grid buttons are wired with AddInputDelegate rather than a named method,
					// so the matching click handler is called directly. A RELEASE event passes the
					// TAP/RELEASE check at the top of each handler.
					if(m_currentState == eVehicleUpgradeState.EngineUpgrade)
						OnEngineStageClick(ref ptr);
					else if(m_currentState == eVehicleUpgradeState.DriveTrainUpgrade)
						OnDrivetrainStageClick(ref ptr);
					else if(m_currentState == eVehicleUpgradeState.HandlingUpgrade)
						OnHandlingStageClick(ref ptr);
				}
				else
				{
					// Named callback from the navigation table, for example "OnBack" or
					// "OnUnlockAll". Unity's SendMessage calls it by name on this component.
					this.SendMessage(currentNav.callBack);
				}
			}
		}
	}

	/// <summary>
	/// When a controller is present, picks a first focus item, but only if nothing is focused yet
	/// and no purchase popup is open. Otherwise it would steal focus from the popup's buttons.
	/// </summary>
	override protected void OnGamePadOpen()
	{
		if(navButtonList.Count > 0 && CanBeActiveNav() && !m_isPurchasePopupActive && !CanUseCaurrentNav)
		{
			FindNextNav();
		}
		print(navButtonList.Count);
	}
	
	/// <summary>
	/// Controller navigation. In order, it handles a left move from a non-tab item whose target is
	/// an upgrade tab, left/right on sliders as value steps, and otherwise moves focus to the
	/// neighbour from the navigation table while updating the highlight state of the old and new
	/// items.
	/// </summary>
	private void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		if(CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
		{
			const string engineCB = "OnEngineUpgrade";
			const string drivetrainCB = "OnDrivetrainUpgrade";
			const string handlingCB = "OnHandlingUpgrade";
			UIButtonNavigation nav = GetNavigationObject(currentNav.owner, direction);
			if(nav != null)
			{
				// These three callbacks identify the engine, drivetrain and handling tab buttons
				// as navigation targets.
				if(nav.callBack == engineCB || nav.callBack == drivetrainCB || nav.callBack == handlingCB)
				{
					// A left move that resolves to an upgrade tab from anything other than a tab
					// lands on the tab of the open panel, not on whichever tab the table returned.
					// Tab-to-tab moves skip this and go through the normal path.
					if(direction == RRInput.eInputNavigation.Left && currentNav.owner.GetComponent<UIStateToggleBtn>() == null)
					{
						SetUIControlState(currentNav.owner, false);
						
						if(m_currentState == eVehicleUpgradeState.EngineUpgrade)
						{
							SetNavBy(m_engineBTN.gameObject);
						}
						else if(m_currentState == eVehicleUpgradeState.DriveTrainUpgrade)
						{
							SetNavBy(m_driveBTN.gameObject);
						}
						else
						{
							SetNavBy(m_handlingBTN.gameObject);
						}
						return;
					}
				}
			}
			
			// On a focused slider, left and right adjust the value and return without moving
			// focus, so the only way off a slider is up or down.
			UISlider htmlSlider = currentNav.owner.GetComponent<UISlider>();
			if(htmlSlider)
			{
				if(direction == RRInput.eInputNavigation.Left || direction == RRInput.eInputNavigation.Right)
				{
					if(direction == RRInput.eInputNavigation.Left)
					{
						// Each press moves the slider by 0.1, so ten presses span a 0 to 1 range.
						// DontRequireReceiver keeps it silent if the slider has no handler.
						htmlSlider.gameObject.SendMessage("ChangeSliderValueBy", -0.1f, SendMessageOptions.DontRequireReceiver);
					}
					else
	            	{
						htmlSlider.gameObject.SendMessage("ChangeSliderValueBy", 0.1f, SendMessageOptions.DontRequireReceiver);
					}
					// Up or down on a slider falls through to the normal focus move below.
					return;
				}
			}
			
			if(nav != null)
			{
				// Clears the old item's highlight first. A tab whose callback contains "switchto"
				// is toggled OFF, a slider's child knob named "<slider> - Knob" goes back to
				// NORMAL, and other buttons get the deselected control state.
				UIStateToggleBtn cHTMLToggleEntry = currentNav.owner.GetComponent<UIStateToggleBtn>();
				if(cHTMLToggleEntry)
				{
					Debug.Log(currentNav.callBack);
				        if(currentNav.callBack.ToLower().Contains("switchto"))
				        {
							cHTMLToggleEntry.SetToggleState("OFF");
				        }
				}
				else if(htmlSlider)
				{
					// The knob is found by the slider's own name plus " - Knob". If the prefab
					// names it differently, Find returns null and .gameObject throws.
					GameObject cKnobBTN = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
					cKnobBTN.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				}
				else
				{
					SetUIControlState(currentNav.owner, false);
				}
				
				// Focus is moved before the new item's highlight is set, so currentNav already
				// points at the new owner below.
				currentNav = nav;
				
				UIStateToggleBtn cHTMLToggleBTN = currentNav.owner.GetComponent<UIStateToggleBtn>();
				UISlider cHTMLSlider = currentNav.owner.GetComponent<UISlider>();
				// Landing on a tab whose callback lacks "switchto" and coming from another tab
				// selects it at once through OnItemSelect, so moving along the tab row switches
				// panels with no confirm press.
				if(cHTMLToggleBTN)
				{
					Debug.Log(currentNav.callBack);
					if(currentNav.callBack.ToLower().Contains("switchto"))
					{
						cHTMLToggleBTN.SetToggleState("ON");
					}
					else
					{
						// cHTMLToggleEntry is non-null only when focus moved from one toggle
						// button to another. Arriving at a tab from a stage or other button only
						// highlights it.
						if(cHTMLToggleEntry != null)
						{
							OnItemSelect();
						}
					}
				}
				else if(cHTMLSlider)
				{
					GameObject cKnobBTN = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
					cKnobBTN.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.OVER);
				}
				else
				{
					SetUIControlState(currentNav.owner, true);
				}
			}
			else
			{
				print ("OnChangeNavigation -> " + direction + " no Nav!" + currentNav.owner.name);
			}
		}
	}

	//overrides end
	
	// Profile updates
	private void ConfigProfile()
	{
		GameObject temp = null;
		SpriteText text = null;
		
		// Refreshes the cash and name labels from the live profile. OnUpgradeConfirm and
		// OnUnlockAllConfirm call it again after deducting money.
		temp = m_textLayer.transform.FindChild("PROFILE_INFO/UITextCashValue").gameObject;
		text = temp.GetComponent<SpriteText>();
		// "N0" formats with group separators and no decimals, so 1234567 shows as 1,234,567 in an
		// en-US culture.
		text.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		temp = m_textLayer.transform.FindChild("PROFILE_INFO/UITextNameValue").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = GameManager.Instance.Player.Name;

		m_titleText = m_textLayer.transform.FindChild("UITitleText").gameObject.GetComponent<SpriteText>();
	}
	
	// UI Config
	private void ConfigButtons()
	{
		// Looks up the fixed buttons and binds each to a handler by method name. m_BackBtn,
		// m_dynoBtn, m_unlockAll, the tab buttons and m_AmazonMobileBtn are stored here because
		// ConfigPanels and ConfigPopup use them as navigation nodes.
		UIButton mainInteractive = null;
		GameObject temp = null;
	
		//UIButton
		temp = m_commonLayer.transform.FindChild("UIBotBar/UILeftArrowBtn").gameObject;
		m_leftBTN = temp.GetComponent<UIButton>();
		m_leftBTN.scriptWithMethodToInvoke = this;
		m_leftBTN.methodToInvoke = "OnBack";
		m_BackBtn = temp;
	
		temp = m_commonLayer.transform.FindChild("UIBotBar/UIRightArrowBtn").gameObject;
		m_rightBTN = temp.GetComponent<UIButton>();
		m_rightBTN.scriptWithMethodToInvoke = this;
		m_rightBTN.methodToInvoke = "OnContinue";
		
		// The continue arrow is bound to OnContinue but hidden right away.
		m_rightBTN.Hide(true);
		
		
		temp = m_buttonLayer.transform.FindChild("UITuningBtn").gameObject;
		m_tuningBTN = temp.GetComponent<UIStateToggleBtn>();
		m_tuningBTN.scriptWithMethodToInvoke = this;
		m_tuningBTN.methodToInvoke = "OnTuningUpgrade";
		
		temp = m_buttonLayer.transform.FindChild("UIEngineBtn").gameObject;
		m_engineBTN = temp.GetComponent<UIStateToggleBtn>();
		m_engineBTN.scriptWithMethodToInvoke = this;
		m_engineBTN.methodToInvoke = "OnEngineUpgrade";
		
		temp = m_buttonLayer.transform.FindChild("UIDrivetrainBtn").gameObject;
		m_driveBTN = temp.GetComponent<UIStateToggleBtn>();
		m_driveBTN.scriptWithMethodToInvoke = this;
		m_driveBTN.methodToInvoke = "OnDrivetrainUpgrade";
		
		temp = m_buttonLayer.transform.FindChild("UIHandlingBtn").gameObject;
		m_handlingBTN = temp.GetComponent<UIStateToggleBtn>();
		m_handlingBTN.scriptWithMethodToInvoke = this;
		m_handlingBTN.methodToInvoke = "OnHandlingUpgrade";
		
		temp = m_buttonLayer.transform.FindChild("UIAmazonMobileBtn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnAmazonMobile";
		m_AmazonMobileBtn = temp;
		// The affiliate button starts inactive. ShowPopup may turn it on and both purchase
		// outcomes turn it off again.
		m_AmazonMobileBtn.SetActive(false);
		
	
		temp = m_commonLayer.transform.FindChild("UIUnlockAllBtn").gameObject;
		m_unlockAll = temp.GetComponent<UIButton>();
		m_unlockAll.scriptWithMethodToInvoke = this;
		m_unlockAll.methodToInvoke = "OnUnlockAll";
		
		temp = m_commonLayer.transform.FindChild("UIDynoBtn").gameObject;
		m_dynoBtn = temp.GetComponent<UIButton>();
		m_dynoBtn.scriptWithMethodToInvoke = this;
		m_dynoBtn.methodToInvoke = "OnDynoPopup";
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UIDynoCloseBtn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnDynoClose";
		// Doubles the touch scale of the small close button when pressed.
		mainInteractive.touchScaleFactor = new Vector3(2f, 2f, 1f);
		m_DynoPopCloseBtn = temp;
		
		// The dyno layer itself is a button bound to OnDynoClose, so a touch anywhere on the popup
		// closes it, not only on its close button.
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnDynoClose";
	}
	
	private void ConfigPanels()
	{
		GameObject temp = null;
		UISliderExtention ptrUISliderExtention = null;
		SpriteText text = null;
		UIButton mainInteractive = null;
		
		//Global
		GameObject ptrResetAccelGO = m_tuningPanel.transform.FindChild("UITuningButtonsLayer/UIReset0Btn").gameObject;
		GameObject ptrSliderAccelGO = m_tuningPanel.transform.FindChild("UIWeightDistributionSlider").gameObject;
		
		//Engine
		GameObject ptrEngineStage1GO = m_enginePanel.transform.FindChild("1_AIR_INTAKE/STAGE_4/STAGE").gameObject;
		
		//Drivetrain
		GameObject ptrDriveStage1GO = m_drivePanel.transform.FindChild("1_CLUTCH/STAGE_4/STAGE").gameObject;
		
		//Handling
		GameObject ptrHandlingStage1GO = m_handlingPanel.transform.FindChild("1_TIRES/STAGE_4/STAGE").gameObject;
		
		//Drivetrain
		GameObject ptrDriveStage2GO = m_drivePanel.transform.FindChild("4_DRIVESHAFT/STAGE_4/STAGE").gameObject;		
		//Engine Stage2
		GameObject ptrEngineStage2GO = m_enginePanel.transform.FindChild("4_ENGINE_OIL/STAGE_4/STAGE").gameObject;
		//Handling Stage2
		GameObject ptrHandlingStage2GO = m_handlingPanel.transform.FindChild("4_WEIGTH/STAGE_4/STAGE").gameObject;

		//Drivetrain Stage3
		GameObject ptrDriveStage3GO = m_drivePanel.transform.FindChild("4_DRIVESHAFT/STAGE_1/STAGE").gameObject;		
		//Engine Stage3
		GameObject ptrEngineStage3GO = m_enginePanel.transform.FindChild("4_ENGINE_OIL/STAGE_1/STAGE").gameObject;
		//Handling Stage3
		GameObject ptrHandlingStage3GO = m_handlingPanel.transform.FindChild("4_WEIGTH/STAGE_1/STAGE").gameObject;
		
		// Judging by how the calls pair up, the arguments after the owner are the left, right, up
		// and down neighbour lists, then the confirm callback name and two navigation actions. A
		// null list means no move in that direction.
		AddNavButton(m_BackBtn, null,
					new GameObject[]{m_dynoBtn.gameObject },
					new GameObject[]{ptrSliderAccelGO, ptrEngineStage3GO, ptrDriveStage3GO, ptrHandlingStage3GO},
					null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// Tabs form a row: tuning ↔ engine ↔ drivetrain ↔ handling. Down from tuning goes to the
		// first reset button. Down from the other tabs lists the first grid cell and the
		// unlock-all button.
		AddNavButton(m_tuningBTN.gameObject, null,
					new GameObject[]{m_engineBTN.gameObject},
					null,
					new GameObject[]{ptrResetAccelGO},
					"OnTuningUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_engineBTN.gameObject, new GameObject[]{m_tuningBTN.gameObject,},
					new GameObject[]{m_driveBTN.gameObject},
					null,
					new GameObject[]{ptrEngineStage1GO, m_unlockAll.gameObject},
					"OnEngineUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_driveBTN.gameObject, new GameObject[]{m_engineBTN.gameObject},
					new GameObject[]{m_handlingBTN.gameObject},
					null,
					new GameObject[]{ptrDriveStage1GO, m_unlockAll.gameObject},
					"OnDrivetrainUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_handlingBTN.gameObject, new GameObject[]{m_driveBTN.gameObject},
					null,
					null,
					new GameObject[]{ptrHandlingStage1GO, m_unlockAll.gameObject},
					"OnHandlingUpgrade", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		//Engine
		GameObject ptrStageEngine1GO = m_enginePanel.transform.FindChild("1_AIR_INTAKE").gameObject;
		GameObject ptrStageEngine2GO = m_enginePanel.transform.FindChild("2_EXHAUST").gameObject;
		GameObject ptrStageEngine3GO = m_enginePanel.transform.FindChild("3_ECU_MODULE").gameObject;
		GameObject ptrStageEngine4GO = m_enginePanel.transform.FindChild("4_ENGINE_OIL").gameObject;
		// Registers each STAGE button in the panel's grid array with the shared click delegate,
		// and links the 16 cells into a navigation grid whose confirm callback carries the given
		// name.
		ConfigStageButton (ptrStageEngine1GO, ptrStageEngine2GO, ptrStageEngine3GO, ptrStageEngine4GO, OnEngineStageClick, engineStagesGO,"OnEngineStageClick");
		
		//Drivetrain
		GameObject ptrStageDrive1GO = m_drivePanel.transform.FindChild("1_CLUTCH").gameObject;
		GameObject ptrStageDrive2GO = m_drivePanel.transform.FindChild("2_LUBRICANTS").gameObject;
		GameObject ptrStageDrive3GO = m_drivePanel.transform.FindChild("3_TRANSMISSION").gameObject;
		GameObject ptrStageDrive4GO = m_drivePanel.transform.FindChild("4_DRIVESHAFT").gameObject;
		ConfigStageButton(ptrStageDrive1GO, ptrStageDrive2GO, ptrStageDrive3GO, ptrStageDrive4GO, OnDrivetrainStageClick, drivetrainStagesGO, "OnDrivetrainStageClick");
		
		//Handling
		GameObject ptrStageHandling1GO = m_handlingPanel.transform.FindChild("1_TIRES").gameObject;
		GameObject ptrStageHandling2GO = m_handlingPanel.transform.FindChild("2_SUSPENSIONS").gameObject;
		GameObject ptrStageHandling3GO = m_handlingPanel.transform.FindChild("3_BRAKE").gameObject;
		GameObject ptrStageHandling4GO = m_handlingPanel.transform.FindChild("4_WEIGTH").gameObject;
		ConfigStageButton(ptrStageHandling1GO, ptrStageHandling2GO, ptrStageHandling3GO, ptrStageHandling4GO, OnHandlingStageClick, handlingStagesGO, "OnHandlingStageClick");
		
		//Set up HTML Slider
		temp = m_tuningPanel.transform.FindChild("UIAccelerationSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.ScriptTocall = this;
		ptrUISliderExtention.CallbackOnBegan = "OnSliderBegan";
		ptrUISliderExtention.CallbackOnRelease = "OnAccelValueChange";
		ptrUISliderExtention.CallbackOnMove = "OnAccelValueMove";
		// defaultValue only seeds the slider's starting position. Later writes go through the
		// value handlers, which store the value back into CAR_SPECS.
		ptrUISliderExtention.Slider.defaultValue = CAR_SPECS.GetAcceleration(m_currentCar);
		m_accelSlider = temp.GetComponent<UISlider>();
		
		temp = m_tuningPanel.transform.FindChild("UISuspensionAdjustmentSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.ScriptTocall = this;
		ptrUISliderExtention.CallbackOnBegan = "OnSliderBegan";
		// Unlike acceleration, no move callback is set here, so suspension, steering and weight
		// are stored only on release.
		ptrUISliderExtention.CallbackOnRelease = "OnSuspensionValueChange";
		
		ptrUISliderExtention.Slider.defaultValue = CAR_SPECS.GetSuspensionAdjustment(m_currentCar);
		m_suspeSlider = temp.GetComponent<UISlider>();
		
		temp = m_tuningPanel.transform.FindChild("UISteeringSensitivitySlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.ScriptTocall = this;
		ptrUISliderExtention.CallbackOnBegan = "OnSliderBegan";
		ptrUISliderExtention.CallbackOnRelease = "OnSteeringValueChange";
		ptrUISliderExtention.Slider.defaultValue = CAR_SPECS.GetSteeringSensitivity(m_currentCar);
		m_steerSlider = temp.GetComponent<UISlider>();
		
		temp = m_tuningPanel.transform.FindChild("UIWeightDistributionSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.ScriptTocall = this;
		ptrUISliderExtention.CallbackOnBegan = "OnSliderBegan";
		ptrUISliderExtention.CallbackOnRelease = "OnWeightValueChange";
		ptrUISliderExtention.Slider.defaultValue = CAR_SPECS.GetWeigthDistribution(m_currentCar);
		m_weightSlider = temp.GetComponent<UISlider>();
		
		temp = m_tuningPanel.transform.FindChild("UITuningDecorationLayer/1_STEERING/UITitle").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = Language.Get("tuning_upgrades_steering_sens");
		
		temp = m_tuningPanel.transform.FindChild("UITuningDecorationLayer/2_ACCELERATION/UITitle").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = Language.Get("tuning_upgrades_accelaration");
		
		temp = m_tuningPanel.transform.FindChild("UITuningDecorationLayer/3_SUSPENSION/UITitle").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = Language.Get("tuning_upgrades_suspension");
		
		temp = m_tuningPanel.transform.FindChild("UITuningDecorationLayer/4_WEIGHT_DIST/UITitle").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = Language.Get("tuning_upgrades_distribution");
		
		// Reset buttons 0 to 3 map to steering, acceleration, suspension and weight, matching the
		// slider order top to bottom in the navigation table below. Their objects are kept as
		// navigation nodes.
		temp = m_tuningPanel.transform.FindChild("UITuningButtonsLayer/UIReset0Btn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnSteeringReset";
		GameObject ptrResetSteeGO = temp;
		
		temp = m_tuningPanel.transform.FindChild("UITuningButtonsLayer/UIReset1Btn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnAccelReset";
		GameObject ptrResetAGO = temp;
		
		temp = m_tuningPanel.transform.FindChild("UITuningButtonsLayer/UIReset2Btn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnSuspensionReset";
		GameObject ptrResetSuspGO = temp;
		
		temp = m_tuningPanel.transform.FindChild("UITuningButtonsLayer/UIReset3Btn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnWeightReset";
		GameObject ptrResetWGO = temp;
		
		// Unlock-all sits to the right of the grids: left reaches the last column of rows 2 to 4,
		// up lists the three upgrade tabs, and down goes to the back button.
		AddNavButton(m_unlockAll.gameObject, new GameObject[]{ptrEngineStage2GO, ptrDriveStage2GO, ptrHandlingStage2GO},
					null,
					new GameObject[]{m_engineBTN.gameObject, m_driveBTN.gameObject, m_handlingBTN.gameObject},
					new GameObject[]{m_BackBtn},
					"OnUnlockAll", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_dynoBtn.gameObject, new GameObject[]{ptrResetWGO},
					null,
					new GameObject[]{m_tuningBTN.gameObject},
					new GameObject[]{m_BackBtn},
					"OnDynoPopup", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// The dyno close button has no neighbours, so focus stays on it while the spec popup is
		// open.
		AddNavButton(m_DynoPopCloseBtn, null,
					null,
					null,
					null,
					"OnDynoClose", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		// Sliders stack vertically from steering (top, under the tuning tab) to weight (bottom,
		// above back). Right from each slider goes to its reset button.
		AddNavButton(m_weightSlider.gameObject, null,
					new GameObject[]{ptrResetWGO},
					new GameObject[]{m_suspeSlider.gameObject},
					new GameObject[]{m_BackBtn},
					"OnWeightValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_suspeSlider.gameObject, null,
					new GameObject[]{ptrResetSuspGO},
					new GameObject[]{m_accelSlider.gameObject},
					new GameObject[]{m_weightSlider.gameObject},
					"OnSuspensionValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_accelSlider.gameObject, null,
					new GameObject[]{ptrResetAGO},
					new GameObject[]{m_steerSlider.gameObject},
					new GameObject[]{m_suspeSlider.gameObject},
					"OnAccelValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_steerSlider.gameObject, null,
					new GameObject[]{ptrResetSteeGO},
					new GameObject[]{m_tuningBTN.gameObject},
					new GameObject[]{m_accelSlider.gameObject},
					"OnSteeringValueChange", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		// Reset buttons form their own column. Left returns to the matching slider, and right from
		// any reset goes to the dyno button.
		AddNavButton(ptrResetSteeGO, new GameObject[]{m_steerSlider.gameObject},
					new GameObject[]{m_dynoBtn.gameObject},
					new GameObject[]{m_tuningBTN.gameObject},
					new GameObject[]{ptrResetAGO},
					"OnSteeringReset", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(ptrResetAGO, new GameObject[]{m_accelSlider.gameObject},
					new GameObject[]{m_dynoBtn.gameObject},
					new GameObject[]{ptrResetSteeGO},
					new GameObject[]{ptrResetSuspGO},
					"OnAccelReset", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(ptrResetSuspGO, new GameObject[]{m_suspeSlider.gameObject},
					new GameObject[]{m_dynoBtn.gameObject},
					new GameObject[]{ptrResetAGO},
					new GameObject[]{ptrResetWGO},
					"OnSuspensionReset", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(ptrResetWGO, new GameObject[]{m_weightSlider.gameObject},
					new GameObject[]{m_dynoBtn.gameObject},
					new GameObject[]{ptrResetSuspGO},
					new GameObject[]{m_BackBtn},
					"OnWeightReset", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Fills StagesGO[row][column], where the row is the upgrade group parameter (stage1GO is the
	/// first group) and the column is STAGE_1 to STAGE_4 inside it. Every button gets the same
	/// delegate, so each handler works out the upgrade and stage from names. StagesGO defaults to
	/// null but must be passed, because it is written without a check.
	/// </summary>
	private void ConfigStageButton(GameObject stage1GO, GameObject stage2GO, GameObject stage3GO, GameObject stage4GO, EZInputDelegate delgate, GameObject[][] StagesGO = null, string callback = null)
	{
		// The path is "STAGE_n/STAGE", so a clicked button's parent is STAGE_n and its grandparent
		// is the group. The click handlers rely on that two-level shape when parsing names.
		UIButton interactive = stage1GO.transform.FindChild("STAGE_1/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[0][0] = interactive.gameObject;
		
		interactive = stage1GO.transform.FindChild("STAGE_2/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[0][1] = interactive.gameObject;
		
		interactive = stage1GO.transform.FindChild("STAGE_3/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[0][2] = interactive.gameObject;
		
		interactive = stage1GO.transform.FindChild("STAGE_4/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[0][3] = interactive.gameObject;
		
		interactive = stage2GO.transform.FindChild("STAGE_1/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[1][0] = interactive.gameObject;
		
		interactive = stage2GO.transform.FindChild("STAGE_2/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[1][1] = interactive.gameObject;
		
		interactive = stage2GO.transform.FindChild("STAGE_3/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[1][2] = interactive.gameObject;
		
		interactive = stage2GO.transform.FindChild("STAGE_4/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[1][3] = interactive.gameObject;
		
		interactive = stage3GO.transform.FindChild("STAGE_1/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[2][0] = interactive.gameObject;
		
		interactive = stage3GO.transform.FindChild("STAGE_2/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[2][1] = interactive.gameObject;
		
		interactive = stage3GO.transform.FindChild("STAGE_3/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[2][2] = interactive.gameObject;
		
		interactive = stage3GO.transform.FindChild("STAGE_4/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[2][3] = interactive.gameObject;
		
		interactive = stage4GO.transform.FindChild("STAGE_1/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[3][0] = interactive.gameObject;
		
		interactive = stage4GO.transform.FindChild("STAGE_2/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[3][1] = interactive.gameObject;
		
		interactive = stage4GO.transform.FindChild("STAGE_3/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[3][2] = interactive.gameObject;
		
		interactive = stage4GO.transform.FindChild("STAGE_4/STAGE").gameObject.GetComponent<UIButton>();
		interactive.AddInputDelegate(delgate);
		StagesGO[3][3] = interactive.gameObject;
		
		// Navigation grid: left/right move along the stages of an upgrade and up/down move between
		// upgrades. Row 0 looks up to the three tabs, column 3 looks right to unlock-all, and row
		// 3 looks down to the back button.
		AddNavButton(StagesGO[0][0], null,
					new GameObject[]{StagesGO[0][1]},
					new GameObject[]{m_engineBTN.gameObject, m_driveBTN.gameObject, m_handlingBTN.gameObject},
					new GameObject[]{StagesGO[1][0]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[0][1], new GameObject[]{StagesGO[0][0]},
					new GameObject[]{StagesGO[0][2]},
					new GameObject[]{m_engineBTN.gameObject, m_driveBTN.gameObject, m_handlingBTN.gameObject},
					new GameObject[]{StagesGO[1][1]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[0][2], new GameObject[]{StagesGO[0][1]},
					new GameObject[]{StagesGO[0][3]},
					new GameObject[]{m_engineBTN.gameObject, m_driveBTN.gameObject, m_handlingBTN.gameObject},
					new GameObject[]{StagesGO[1][2]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// The last stage of each row exits right to the unlock-all button instead of wrapping.
		AddNavButton(StagesGO[0][3], new GameObject[]{StagesGO[0][2]},
					new GameObject[]{m_unlockAll.gameObject},
					new GameObject[]{m_engineBTN.gameObject, m_driveBTN.gameObject, m_handlingBTN.gameObject},
					new GameObject[]{StagesGO[1][3]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		AddNavButton(StagesGO[1][0], null,
					new GameObject[]{StagesGO[1][1]},
					new GameObject[]{StagesGO[0][0]},
					new GameObject[]{StagesGO[2][0]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[1][1], new GameObject[]{StagesGO[1][0]},
					new GameObject[]{StagesGO[1][2]},
					new GameObject[]{StagesGO[0][1]},
					new GameObject[]{StagesGO[2][1]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[1][2], new GameObject[]{StagesGO[1][1]},
					new GameObject[]{StagesGO[1][3]},
					new GameObject[]{StagesGO[0][2]},
					new GameObject[]{StagesGO[2][2]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[1][3], new GameObject[]{StagesGO[1][2]},
					new GameObject[]{m_unlockAll.gameObject},
					new GameObject[]{StagesGO[0][3]},
					new GameObject[]{StagesGO[2][3]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		AddNavButton(StagesGO[2][0], null,
					new GameObject[]{StagesGO[2][1]},
					new GameObject[]{StagesGO[1][0]},
					new GameObject[]{StagesGO[3][0]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[2][1], new GameObject[]{StagesGO[2][0]},
					new GameObject[]{StagesGO[2][2]},
					new GameObject[]{StagesGO[1][1]},
					new GameObject[]{StagesGO[3][1]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[2][2], new GameObject[]{StagesGO[2][1]},
					new GameObject[]{StagesGO[2][3]},
					new GameObject[]{StagesGO[1][2]},
					new GameObject[]{StagesGO[3][2]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[2][3], new GameObject[]{StagesGO[2][2]},
					new GameObject[]{m_unlockAll.gameObject},
					new GameObject[]{StagesGO[1][3]},
					new GameObject[]{StagesGO[3][3]},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
		// Bottom row: down from any stage goes to the back button.
		AddNavButton(StagesGO[3][0], null,
					new GameObject[]{StagesGO[3][1]},
					new GameObject[]{StagesGO[2][0]},
					new GameObject[]{m_BackBtn},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[3][1], new GameObject[]{StagesGO[3][0]},
					new GameObject[]{StagesGO[3][2]},
					new GameObject[]{StagesGO[2][1]},
					new GameObject[]{m_BackBtn},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[3][2], new GameObject[]{StagesGO[3][1]},
					new GameObject[]{StagesGO[3][3]},
					new GameObject[]{StagesGO[2][2]},
					new GameObject[]{m_BackBtn},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(StagesGO[3][3], new GameObject[]{StagesGO[3][2]},
					new GameObject[]{m_unlockAll.gameObject},
					new GameObject[]{StagesGO[2][3]},
					new GameObject[]{m_BackBtn},
					callback, NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Collects the four bar sprites and the text root of each stat from the stats panel, plus the
	/// car-name label that InitialSimulation fills.
	/// </summary>
	private void ConfigStats()
	{
		//bar order in array = empty, carMAX, preview, full
		m_accelBars[0] = m_panelsGO.transform.FindChild("ACCEL/EMPTY").gameObject.GetComponent<UIButton>();
		m_accelBars[1] = m_panelsGO.transform.FindChild("ACCEL/CARMAX").gameObject.GetComponent<UIButton>();
		m_accelBars[2] = m_panelsGO.transform.FindChild("ACCEL/PREVIEW").gameObject.GetComponent<UIButton>();
		m_accelBars[3] = m_panelsGO.transform.FindChild("ACCEL/FULL").gameObject.GetComponent<UIButton>();
		
		m_brakeBars[0] = m_panelsGO.transform.FindChild("BRAKE/EMPTY").gameObject.GetComponent<UIButton>();
		m_brakeBars[1] = m_panelsGO.transform.FindChild("BRAKE/CARMAX").gameObject.GetComponent<UIButton>();
		m_brakeBars[2] = m_panelsGO.transform.FindChild("BRAKE/PREVIEW").gameObject.GetComponent<UIButton>();
		m_brakeBars[3] = m_panelsGO.transform.FindChild("BRAKE/FULL").gameObject.GetComponent<UIButton>();
		
		m_handleBars[0] = m_panelsGO.transform.FindChild("HANDLING/EMPTY").gameObject.GetComponent<UIButton>();
		m_handleBars[1] = m_panelsGO.transform.FindChild("HANDLING/CARMAX").gameObject.GetComponent<UIButton>();
		m_handleBars[2] = m_panelsGO.transform.FindChild("HANDLING/PREVIEW").gameObject.GetComponent<UIButton>();
		m_handleBars[3] = m_panelsGO.transform.FindChild("HANDLING/FULL").gameObject.GetComponent<UIButton>();
		
		m_speedBars[0] = m_panelsGO.transform.FindChild("SPEED/EMPTY").gameObject.GetComponent<UIButton>();
		m_speedBars[1] = m_panelsGO.transform.FindChild("SPEED/CARMAX").gameObject.GetComponent<UIButton>();
		m_speedBars[2] = m_panelsGO.transform.FindChild("SPEED/PREVIEW").gameObject.GetComponent<UIButton>();
		m_speedBars[3] = m_panelsGO.transform.FindChild("SPEED/FULL").gameObject.GetComponent<UIButton>();

		// These text roots each hold ATTRIB and VALUE children, which UpdateTextValue writes.
		// SyncStatsBar looks up the same paths again rather than using these fields.
		m_accelTextRoot = m_panelsGO.transform.FindChild("ACCEL/TEXT").gameObject;
		m_brakeTextRoot = m_panelsGO.transform.FindChild("BRAKE/TEXT").gameObject;
		m_handleTextRoot = m_panelsGO.transform.FindChild("HANDLING/TEXT").gameObject;
		m_speedTextRoot = m_panelsGO.transform.FindChild("SPEED/TEXT").gameObject;
		
		m_spriteText = m_panelsGO.transform.FindChild("UICarName").gameObject.GetComponent<SpriteText>();
	}
	
	/// <summary>
	/// Binds the purchase popup's Yes/No buttons and links them with the affiliate button into a
	/// small navigation group: No ↔ Yes across, and down from either goes to the affiliate button.
	/// </summary>
	private void ConfigPopup()
	{
		GameObject temp = null;
		UIButton mainInteractive = null;
		
		temp = m_PopupPanel.transform.FindChild("UITextLayer/UITextAccel").gameObject;
		m_upgradeText = temp.GetComponent<SpriteText>();
				
		temp = m_PopupPanel.transform.FindChild("UITextLayer/UITextPrice").gameObject;
		m_popupCost = temp.GetComponent<SpriteText>();
		
		temp = m_PopupPanel.transform.FindChild("UIButtonLayer/UINoBtn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnUpgradeCancel";
		GameObject ptrCancelUpgradeGO = temp;
		
		temp = m_PopupPanel.transform.FindChild("UIButtonLayer/UIYesBtn").gameObject;
		mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnUpgradeConfirm";
		GameObject ptrConfirmUpgradeGO = temp;
		
		// The No button is what ShowPopup focuses first, so a stray confirm press cancels rather
		// than buys.
		AddNavButton(ptrCancelUpgradeGO, null,
					new GameObject[]{ptrConfirmUpgradeGO},
					null,
					new GameObject[]{m_AmazonMobileBtn},
					"OnUpgradeCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(ptrConfirmUpgradeGO, new GameObject[]{ptrCancelUpgradeGO},
					null,
					null,
					new GameObject[]{m_AmazonMobileBtn},
					"OnUpgradeConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_AmazonMobileBtn, new GameObject[]{ptrConfirmUpgradeGO},
					null,
					new GameObject[]{ptrConfirmUpgradeGO},
					null,
					"OnAmazonMobile", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
	}
	
	/// <summary>
	/// Opens an affiliate product search in the "Automotive" category, choosing the search phrase
	/// from the upgrade of the pending purchase. Upgrades without a case open nothing.
	/// </summary>
	private void OnAmazonMobile()
	{
		switch(m_currentUpgrade)
		{
			case eUpgrade.AirFilter:
				AmazonAssociatesBinding.openLink("K&N airfilter", "Automotive");
				break;
			
			case eUpgrade.Exhaust:
				AmazonAssociatesBinding.openLink("magnaflow muffler", "Automotive");
				break;
			
			case eUpgrade.ECU:
				AmazonAssociatesBinding.openLink("royal purple cooling fluid", "Automotive");
				break;
				
			case eUpgrade.EngineOil:
				AmazonAssociatesBinding.openLink("royal purple fluid", "Automotive");
				break;
			
			case eUpgrade.Clutch:
				AmazonAssociatesBinding.openLink("centerforce clutch", "Automotive");
				break;
			
			case eUpgrade.Lubricants:
				AmazonAssociatesBinding.openLink("royal purple fluid", "Automotive");
				break;
			
			case eUpgrade.Transmission:
				AmazonAssociatesBinding.openLink("transmission rebuild kit", "Automotive");
				break;
			
			case eUpgrade.Flywheel:
				AmazonAssociatesBinding.openLink("centerforce flywheel", "Automotive");
				break;
			
			case eUpgrade.Tires:
				AmazonAssociatesBinding.openLink("car tires goodyear", "Automotive");
				break;
				
			case eUpgrade.Suspension:
				AmazonAssociatesBinding.openLink("car suspension kit", "Automotive");
				break;
			
			case eUpgrade.Handbrake:
				AmazonAssociatesBinding.openLink("car disk brakes", "Automotive");
				break;
			
			case eUpgrade.WeightReduction:
				AmazonAssociatesBinding.openLink("carbon fiber hood", "Automotive");
				break;
			
			default:
				break;
		}
	}
	
	/// <summary>
	/// Fills and shows the car spec popup: the layer is unhidden, ten label rows get a localised
	/// attribute and the car's spec value, and among the graph children only the one named after
	/// the car enum stays visible.
	/// </summary>
	private void OnDynoPopup()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameObject temp = null;
		SpriteText text = null;
		
		sDynoSpec dyno = CAR_SPECS.GetCarDynoSpec(m_currentCar);
		
		// Broadcasting Hide(false) shows every child of the popup. The graph is hidden again below
		// so only one car's graph remains.
		m_DynoPopupLayerGO.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
			
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/1_BODY").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_body_style"), dyno.BodyStyle);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/2_LAYOUT").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_layout"), dyno.Layout);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/3_ENGINE_TYPE").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_engine"), dyno.Engine);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/4_TRANS").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_transmision"), dyno.Transmission);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/5_WHEEL").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_wheel_base"), dyno.WheelBase);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/6_LENGTH").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_length"), dyno.Length);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/7_WEIDTH").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_width"), dyno.Width);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/8_HEIGHT").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_height"), dyno.Heigth);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/9_CURB").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_curb_weight"), dyno.CurbWeight);
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/10_ENGINE_SPEC").gameObject;
		UpdateTextValue(temp, Language.Get("dyno_engine_spec"), dyno.EngineSpec);
		
		// All graphs are hidden first, then the child whose name equals m_currentCar.ToString() is
		// shown. A car with no matching child makes .gameObject throw.
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UIDynoGraph").gameObject;
		temp.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		// The shown graph also closes the popup when tapped.
		temp = temp.transform.FindChild(m_currentCar.ToString()).gameObject;
		UIButton mainInteractive = temp.GetComponent<UIButton>();
		mainInteractive.Hide(false);
		mainInteractive.scriptWithMethodToInvoke = this;
		mainInteractive.methodToInvoke = "OnDynoClose";
		
		temp = m_DynoPopupLayerGO.transform.FindChild("UIDynoLayer/UITextLayer/UICarNameText").gameObject;
		text = temp.GetComponent<SpriteText>();
		text.Text = dyno.Name;
		
		// Set before focus moves, so sliders reject input while the popup is open. With a
		// controller, focus is pushed onto the close button so PopNav in OnDynoClose returns to
		// the previous item; otherwise the close button is only remembered.
		m_isDynoActive = true;
		
		//push back btn to change back to Dyno popup close btn
		if(RRInput.AnyActiveController()) {
			PushNavBy(m_DynoPopCloseBtn);
		} else {
			m_lastSelectedGo = m_DynoPopCloseBtn;
		}
	}
	
	/// <summary>
	/// Hides the spec popup. Slider input is re-enabled only after a 0.1 s delay, and with a
	/// controller the focus pushed in OnDynoPopup is popped.
	/// </summary>
	private void OnDynoClose()
	{
		localPopupIsActive = false;
		PlaySoundById(UISound.OVERLAY_CLOSE);
		
		m_DynoPopupLayerGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		// m_isDynoActive stays true for 0.1 s, so a slider callback firing from the same touch
		// that closed the popup is still rejected and snapped back.
		Invoke("ActiveSliderInput", 0.1f);
		
		if(RRInput.AnyActiveController())
		{
			PopNav();
		}
	}
	
	/// <summary>
	/// Target of the delayed Invoke in OnDynoClose. Clears the flag that CanChangeSliderValue
	/// checks.
	/// </summary>
	private void ActiveSliderInput()
	{
		m_isDynoActive = false;
	}
		
	/// <summary>
	/// Starts the unlock-all purchase for the open panel. If the player can afford it, a yes/no
	/// confirm popup is shown; otherwise a purchase popup offers more cash. Cancel on either popup
	/// calls OnUnlockCancel.
	/// </summary>
	private void OnUnlockAll()
	{
		if(RRInput.AnyActiveController())
		{
			ItemDeselect();
		}
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		// Affordable when money minus price is not negative, for example 500 − 500 = 0 passes and
		// 499 − 500 = −1 does not.
		if(m_player.Money - UNLOCKING.UNLOCK_ALL_PRICE >= 0)
		{
			string unlockText = string.Empty;
			if(m_currentState == eVehicleUpgradeState.EngineUpgrade)
			{
				unlockText = "text_unlock_all_perfromance";
			}
			else if(m_currentState == eVehicleUpgradeState.DriveTrainUpgrade)
			{
				unlockText = "text_unlock_all_drivetrain";
			}
			else
			{
				unlockText = "text_unlock_all_handling";
			}
			
			// The confirm text depends on the panel. Any state other than Engine or Drivetrain
			// uses the handling text, although the unlock button is hidden on the tuning tab.
			PopUpController.INSTANCE.ShowYesNoPopup
			(
				Language.Get("text_confirm_purchase"),
				Language.Get(unlockText),
				this,
				"OnUnlockAllConfirm",
				"OnUnlockCancel",
				UNLOCKING.UNLOCK_ALL_PRICE,
				true,
				true
			);
		}
		else
		{
			// OnGetMoreCash jumps to the shop, remembering the tab.
			PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", "OnUnlockCancel", UNLOCKING.UNLOCK_ALL_PRICE);
		}
	}
	
	/// <summary>
	/// Puts acceleration back to 0.5 in the stored specs and on the slider. It is the only reset
	/// that redraws the stats bars, because acceleration feeds the accel bar's maximum through the
	/// setting offset.
	/// </summary>
	private void OnAccelReset()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameObject temp = null;
		UISliderExtention ptrUISliderExtention = null;
		
		// The stored value is written before SyncStatsBar so the bars use the reset value.
		CAR_SPECS.SetAcceleration(m_currentCar, 0.5f);
		SyncStatsBar();
		
		temp = m_tuningPanel.transform.FindChild("UIAccelerationSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.Slider.Value = 0.5f;
	}
	
	/// <summary>
	/// Steering, suspension and weight resets only store 0.5 and move the slider. The stats bars
	/// here do not read these values.
	/// </summary>
	private void OnSteeringReset()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameObject temp = null;
		UISliderExtention ptrUISliderExtention = null;
		
		CAR_SPECS.SetSteeringSensitivity(m_currentCar, 0.5f);
		
		temp = m_tuningPanel.transform.FindChild("UISteeringSensitivitySlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.Slider.Value = 0.5f;
	}
	
	private void OnSuspensionReset()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameObject temp = null;
		UISliderExtention ptrUISliderExtention = null;
		
		CAR_SPECS.SetSuspensionAdjustment(m_currentCar, 0.5f);
		
		temp = m_tuningPanel.transform.FindChild("UISuspensionAdjustmentSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.Slider.Value = 0.5f;
	}
	
	private void OnWeightReset()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		GameObject temp = null;
		UISliderExtention ptrUISliderExtention = null;
		
		CAR_SPECS.SetWeigthDistribution(m_currentCar, 0.5f);
		
		temp = m_tuningPanel.transform.FindChild("UIWeightDistributionSlider").gameObject;
		ptrUISliderExtention = temp.GetComponent<UISliderExtention>();
		ptrUISliderExtention.Slider.Value = 0.5f;
	}
	
	/// <summary>
	/// Slider writes are refused while any popup from the popup controller or the spec popup is
	/// open.
	/// </summary>
	private bool CanChangeSliderValue()
	{
		if(PopUpController.INSTANCE.IsPopupActive() || m_isDynoActive) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Drag start only plays a sound. The value is stored by the move and release handlers.
	/// </summary>
	private void OnSliderBegan(float value)
	{
		PlaySoundById(UISound.SLIDER_CHANGE);
	}
	
	/// <summary>
	/// On release, stores the acceleration, redraws the bars and logs a tuning analytics event
	/// under the car's key. When input is blocked, it pushes the stored value back into the slider
	/// so the handle does not show a value that was never saved.
	/// </summary>
	private void OnAccelValueChange(float value)
	{
		if(CanChangeSliderValue())
		{
			CAR_SPECS.SetAcceleration(m_currentCar, value);
			SyncStatsBar();
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			// The parameter pairs the tuning key with the acceleration-specific enum name. Each
			// slider logs a different second value.
			parameters.Add(eLocalyticsKey.VehicleTunning.ToString(), eLocalyticsKey.VehicleGearRatioUsed.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_currentCar], parameters);
		}
		else
		{
			// Reverting from CAR_SPECS keeps the slider and the stored spec equal while a popup is
			// open.
			m_accelSlider.Value = CAR_SPECS.GetAcceleration(m_currentCar) ;
		}
	}
	
	/// <summary>
	/// Runs on every drag move, so the bars follow the handle live. It does not log analytics; only
	/// the release does.
	/// </summary>
	private void OnAccelValueMove(float value)
	{
		if(CanChangeSliderValue())
		{
			CAR_SPECS.SetAcceleration(m_currentCar, value);
			SyncStatsBar();
		}
		else
		{
			m_accelSlider.Value = CAR_SPECS.GetAcceleration(m_currentCar) ;
		}
	}
	
	/// <summary>
	/// Same store-or-revert pattern as acceleration, without a bar redraw.
	/// </summary>
	private void OnSuspensionValueChange(float value)
	{
		if(CanChangeSliderValue())
		{
			CAR_SPECS.SetSuspensionAdjustment(m_currentCar, value);
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(eLocalyticsKey.VehicleTunning.ToString(), eLocalyticsKey.VehicleSuspensionUsed.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_currentCar], parameters);
		}
		else
		{
			m_suspeSlider.Value = CAR_SPECS.GetSuspensionAdjustment(m_currentCar);
		}
	}
	
	private void OnSteeringValueChange(float value)
	{
		if(CanChangeSliderValue())
		{
			CAR_SPECS.SetSteeringSensitivity(m_currentCar, value);
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(eLocalyticsKey.VehicleTunning.ToString(), eLocalyticsKey.VehicleSteeringUsed.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_currentCar], parameters);
		}
		else
		{
			m_steerSlider.Value = CAR_SPECS.GetSteeringSensitivity(m_currentCar);
		}
	}
	
	private void OnWeightValueChange(float value)
	{
		if(CanChangeSliderValue())
		{
			CAR_SPECS.SetWeigthDistribution(m_currentCar, value);
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add(eLocalyticsKey.VehicleTunning.ToString(), eLocalyticsKey.VehicleWeightDsitributionUsed.ToString());
			RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_currentCar], parameters);
		}
		else
		{
			m_weightSlider.Value = CAR_SPECS.GetWeigthDistribution(m_currentCar);
		}
	}
	
	/// <summary>
	/// Engine grid click. The upgrade and stage come from the button's ancestors' names. The stage
	/// is then checked for lock, already purchased, purchase order and money in that order, and
	/// each outcome plays its own sound and popup. Only the affordable path opens the purchase
	/// popup and sets isUpgrading.
	/// </summary>
	private void OnEngineStageClick(ref POINTER_INFO ptr)
	{
		// Taps and releases are accepted. RELEASE is also what OnItemSelect sends for a controller
		// confirm.
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			// A click is ignored while a purchase is pending or any controller popup is open.
			if(!isUpgrading && !PopUpController.INSTANCE.IsPopupActive())
			{
				Debug.Log("Clicked Btn: " + ptr.targetObj.name);
				
				//determine which upgrade and stage was selected
				Transform parent = ptr.targetObj.transform.parent;
				Transform grandParent = parent.parent;
				
				string stageName = parent.name;
				string upgradeName = grandParent.name;
				
				// For a button under "2_EXHAUST/STAGE_3/STAGE", the parent "STAGE_3" splits to
				// stage 3 and the grandparent "2_EXHAUST" splits to upgrade 2, giving Exhaust at
				// Stage3. A name without an underscore or a number in that slot would throw here.
				int thisStageNumber = int.Parse(stageName.Split(new char[]{'_'})[1]);
				int thisUpgradeNumber = int.Parse(upgradeName.Split(new char[]{'_'})[0]);
				
				// Numbers outside 1 to 4 match no case and leave CurrentUpgrade/CurrentStage at
				// their previous values.
				switch(thisUpgradeNumber)
				{
					case 1:
						CurrentUpgrade = eUpgrade.AirFilter;
						break;
					case 2:
						CurrentUpgrade = eUpgrade.Exhaust;
						break;
					case 3:
						CurrentUpgrade = eUpgrade.ECU;
						break;
					case 4:
						CurrentUpgrade = eUpgrade.EngineOil;
						break;
				}
				
				switch(thisStageNumber)
				{
					case 1:
						CurrentStage = eUpgradeStage.Stage1;
						break;
					case 2:
						CurrentStage = eUpgradeStage.Stage2;
						break;
					case 3:
						CurrentStage = eUpgradeStage.Stage3;
						break;
					case 4:
						CurrentStage = eUpgradeStage.Stage4;
						break;
				}
				
				// A stage is usable if it is not globally locked or the car owns unlock-all for
				// this upgrade. Otherwise the else branch shows the locked popup unless the stage
				// is already owned.
				if(!UNLOCKING.IsLocked(CurrentUpgrade, CurrentStage) || m_player.IsUpgradeAllUnlocked(m_currentCar, CurrentUpgrade))
				{
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage)) //check if purchased
					{
						// The profile decides purchase order, for example whether the earlier
						// stages of this upgrade are owned. If not, the player is told to buy the
						// previous stage first.
						if(m_player.IsUpgradeStagePurchasable(m_currentCar, CurrentUpgrade, CurrentStage))
						{
							int price = UPGRADES.GetUpgradePrice(CurrentUpgrade, CurrentStage);
							
							// Price is compared as in OnUnlockAll: money equal to the price is
							// enough.
							if(m_player.Money - price >= 0)
							{
								isUpgrading = true;
								
								eUpgradeType type = UPGRADES.GetUpgradeType(CurrentUpgrade);
								// The preview value is stored in the temp slot for this upgrade's
								// stat type, so SyncStatsBar draws the PREVIEW bar at current +
								// temp. It stays there until the confirm or cancel handler flushes
								// it.
								float stage = m_player.GetPreviewUpgradeStage(m_currentCar, CurrentUpgrade, CurrentStage);
								UPGRADES.TEMP_UPGRADE[(int)type] = stage;
								
								SyncStatsBar();
								
								PlaySoundById(UISound.POPUP_APPEAR);
								// The shown gain is the stage's value minus the previous stage's
								// value, for example 12 − 8 gives "+4". For Stage1 the previous
								// stage is the enum value one below it.
								ShowPopup(m_currentState, CurrentUpgrade, CurrentStage, type, UPGRADES.GetUpgradeValue(CurrentUpgrade, CurrentStage) - UPGRADES.GetUpgradeValue(CurrentUpgrade, (eUpgradeStage)((int)CurrentStage - 1)), price);
							}
							else //player has not enought money
							{
								PlaySoundById(UISound.POPUP_APPEAR);
								PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, price);
							}
						}
						else //previous stage has not been purchased yet
						{
							// With a controller, the focused stage is remembered as the item to
							// return to.
							if(RRInput.AnyActiveController() && CanUseCaurrentNav)
							{
								m_lastSelectedGo = currentNav.owner;
							}
							PlaySoundById(UISound.LOCKED_UPGRADE);
							PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tips"), Language.Get("text_upgrade_purchase_previous") , this);
						}
					}
					else
					{
						// Clicking an owned stage only plays the install sound; nothing is bought
						// or changed.
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
				else
				{
					// A locked stage that is already purchased plays the install sound instead of
					// the locked popup.
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage))
					{
						if(RRInput.AnyActiveController() && CanUseCaurrentNav)
						{
							m_lastSelectedGo = currentNav.owner;
						}
						PlaySoundById(UISound.LOCKED_UPGRADE);
						PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_locked"), Language.Get("text_upgrade_locked") , this);
					}
					else
					{
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as OnEngineStageClick for the drivetrain grid. Group numbers 1 to 4 map to Clutch,
	/// Lubricants, Transmission and Flywheel, so the panel named "4_DRIVESHAFT" selects Flywheel.
	/// </summary>
	private void OnDrivetrainStageClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			if(!isUpgrading && !PopUpController.INSTANCE.IsPopupActive())
			{
				Debug.Log("Clicked Btn: " + ptr.targetObj.name);
				
				//determine which upgrade and stage was selected
				Transform parent = ptr.targetObj.transform.parent;
				Transform grandParent = parent.parent;
				
				string stageName = parent.name;
				string upgradeName = grandParent.name;
				
				int thisStageNumber = int.Parse(stageName.Split(new char[]{'_'})[1]);
				int thisUpgradeNumber = int.Parse(upgradeName.Split(new char[]{'_'})[0]);
				
				switch(thisUpgradeNumber)
				{
					case 1:
						CurrentUpgrade = eUpgrade.Clutch;
						break;
					case 2:
						CurrentUpgrade = eUpgrade.Lubricants;
						break;
					case 3:
						CurrentUpgrade = eUpgrade.Transmission;
						break;
					case 4:
						CurrentUpgrade = eUpgrade.Flywheel;
						break;
				}
				
				switch(thisStageNumber)
				{
					case 1:
						CurrentStage = eUpgradeStage.Stage1;
						break;
					case 2:
						CurrentStage = eUpgradeStage.Stage2;
						break;
					case 3:
						CurrentStage = eUpgradeStage.Stage3;
						break;
					case 4:
						CurrentStage = eUpgradeStage.Stage4;
						break;
				}
				
				if(!UNLOCKING.IsLocked(CurrentUpgrade, CurrentStage) || m_player.IsUpgradeAllUnlocked(m_currentCar, CurrentUpgrade))
				{
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage)) //check if purchased
					{
						if(m_player.IsUpgradeStagePurchasable(m_currentCar, CurrentUpgrade, CurrentStage))
						{
							int price = UPGRADES.GetUpgradePrice(CurrentUpgrade, CurrentStage);
							
							if(m_player.Money - price >= 0)
							{
								isUpgrading = true;
								
								eUpgradeType type = UPGRADES.GetUpgradeType(CurrentUpgrade);
								float stage = m_player.GetPreviewUpgradeStage(m_currentCar, CurrentUpgrade, CurrentStage);
								UPGRADES.TEMP_UPGRADE[(int)type] = stage;
								
								SyncStatsBar();
								
								PlaySoundById(UISound.POPUP_APPEAR);
								ShowPopup(m_currentState, CurrentUpgrade, CurrentStage, type, UPGRADES.GetUpgradeValue(CurrentUpgrade, CurrentStage) - UPGRADES.GetUpgradeValue(CurrentUpgrade, (eUpgradeStage)((int)CurrentStage - 1)), price);
							}
							else //player has not enought money
							{
								PlaySoundById(UISound.POPUP_APPEAR);
								
								PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, price);
							}
						}
						else //previous stage has not been purchased yet
						{
							if(RRInput.AnyActiveController() && CanUseCaurrentNav)
							{
								m_lastSelectedGo = currentNav.owner;
							}
							PlaySoundById(UISound.LOCKED_UPGRADE);
							PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tips"), Language.Get("text_upgrade_purchase_previous") , this);
						}
					}
					else
					{
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
				else
				{
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage))
					{
						if(RRInput.AnyActiveController() && CanUseCaurrentNav)
						{
							m_lastSelectedGo = currentNav.owner;
						}
						PlaySoundById(UISound.LOCKED_UPGRADE);
						PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_locked"), Language.Get("text_upgrade_locked") , this);
					}
					else
					{
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same flow as OnEngineStageClick for the handling grid. Group numbers 1 to 4 map to Tires,
	/// Suspension, Handbrake and WeightReduction.
	/// </summary>
	private void OnHandlingStageClick(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			if(!isUpgrading && !PopUpController.INSTANCE.IsPopupActive())
			{
				Debug.Log("Clicked Btn: " + ptr.targetObj.name);
				
				//determine which upgrade and stage was selected
				Transform parent = ptr.targetObj.transform.parent;
				Transform grandParent = parent.parent;
				
				string stageName = parent.name;
				string upgradeName = grandParent.name;
				
				int thisStageNumber = int.Parse(stageName.Split(new char[]{'_'})[1]);
				int thisUpgradeNumber = int.Parse(upgradeName.Split(new char[]{'_'})[0]);
				
				switch(thisUpgradeNumber)
				{
					case 1:
						CurrentUpgrade = eUpgrade.Tires;
						break;
					case 2:
						CurrentUpgrade = eUpgrade.Suspension;
						break;
					case 3:
						CurrentUpgrade = eUpgrade.Handbrake;
						break;
					case 4:
						CurrentUpgrade = eUpgrade.WeightReduction;
						break;
				}
				
				switch(thisStageNumber)
				{
					case 1:
						CurrentStage = eUpgradeStage.Stage1;
						break;
					case 2:
						CurrentStage = eUpgradeStage.Stage2;
						break;
					case 3:
						CurrentStage = eUpgradeStage.Stage3;
						break;
					case 4:
						CurrentStage = eUpgradeStage.Stage4;
						break;
				}
				
				if(!UNLOCKING.IsLocked(CurrentUpgrade, CurrentStage) || m_player.IsUpgradeAllUnlocked(m_currentCar, CurrentUpgrade))
				{
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage)) //check if purchased
					{
						if(m_player.IsUpgradeStagePurchasable(m_currentCar, CurrentUpgrade, CurrentStage))
						{
							int price = UPGRADES.GetUpgradePrice(CurrentUpgrade, CurrentStage);
							
							if(m_player.Money - price >= 0)
							{
								isUpgrading = true;
								
								eUpgradeType type = UPGRADES.GetUpgradeType(CurrentUpgrade);
								float stage = m_player.GetPreviewUpgradeStage(m_currentCar, CurrentUpgrade, CurrentStage);
								UPGRADES.TEMP_UPGRADE[(int)type] = stage;
								
								SyncStatsBar();
								
								PlaySoundById(UISound.POPUP_APPEAR);
								ShowPopup(m_currentState, CurrentUpgrade, CurrentStage, type, UPGRADES.GetUpgradeValue(CurrentUpgrade, CurrentStage) - UPGRADES.GetUpgradeValue(CurrentUpgrade, (eUpgradeStage)((int)CurrentStage - 1)), price);
							}
							else //player has not enought money
							{
								PlaySoundById(UISound.POPUP_APPEAR);
								PopUpController.INSTANCE.ShowPurchasePopup(this, "OnGetMoreCash", null, price);
							}
						}
						else //previous stage has not been purchased yet
						{
							if(RRInput.AnyActiveController() && CanUseCaurrentNav)
							{
								m_lastSelectedGo = currentNav.owner;
							}
							PlaySoundById(UISound.LOCKED_UPGRADE);
							PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tips"), Language.Get("text_upgrade_purchase_previous") , this);
						}
					}
					else
					{
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
				else
				{
					if(!m_player.IsUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage))
					{
						if(RRInput.AnyActiveController() && CanUseCaurrentNav)
						{
							m_lastSelectedGo = currentNav.owner;
						}
						PlaySoundById(UISound.LOCKED_UPGRADE);
						PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_locked"), Language.Get("text_upgrade_locked"), this);
					}
					else
					{
						PlaySoundById(UISound.INSTALL_UPGRADE);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills and opens the purchase confirm panel. It sets the gain text for the stat type, the
	/// rounded price, and an icon chosen by the tab and upgrade names with the stage as its toggle
	/// state. It then hands controller focus to the No button and sets the flags that OnBack and
	/// the navigation code check.
	/// </summary>
	private void ShowPopup(eVehicleUpgradeState state, eUpgrade upgrade, eUpgradeStage stage, eUpgradeType type, int amnt, float price)
	{
		string stat = string.Empty;
		
		switch(type)
		{
			case eUpgradeType.Acceleration:
				stat = Language.Get("stat_accel");
				break;
			
			case eUpgradeType.Braking:
				stat = Language.Get("stat_brake");
				break;
			
			case eUpgradeType.Handling:
				stat = Language.Get("stat_handle");
				break;
			
			case eUpgradeType.TopSpeed:
				stat = Language.Get("stat_top_speed");
				break;
		}
		
		// The price is rounded to a whole number, so 249.6 shows as "$250". amnt is already whole
		// and is only prefixed with "+".
		m_popupCost.Text = "$" + Mathf.Round(price);
		m_upgradeText.Text =  "+" + amnt + " " + stat;
		
		m_PopupPanel.SetActive(true);
		// All three icon groups are hidden before one icon is shown, so an icon left from an
		// earlier purchase in another panel cannot stay visible.
		m_PopupPanel.transform.FindChild("UIPurchaseItem/drivetrainupgrade").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_PopupPanel.transform.FindChild("UIPurchaseItem/engineupgrade").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_PopupPanel.transform.FindChild("UIPurchaseItem/handlingupgrade").gameObject.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		// The path is built from lowercased enum names. For example, EngineUpgrade with Exhaust
		// gives "UIPurchaseItem/engineupgrade/exhaust", so the prefab children must use exactly
		// those names.
		GameObject thisGO = m_PopupPanel.transform.FindChild("UIPurchaseItem/" + state.ToString().ToLower() + "/" + upgrade.ToString().ToLower()).gameObject;
		UIStateToggleBtn popUp = thisGO.GetComponent<UIStateToggleBtn>();
		popUp.Hide(false);
		// The icon is display-only: its input is disabled and its toggle state is the lowercased
		// stage name, such as "stage2".
		popUp.controlIsEnabled = false;
		popUp.SetToggleState(stage.ToString().ToLower());
		
		// The affiliate button appears only when the mediation controller exists, the associates
		// plugin reports active, and the build type is lite.
		if(RRMediationController.INSTANCE != null && RRPlugins.GetInstance().MobileAssociates.IsActive && CONST.APP_TYPE == eAppType.lite)
		{
			m_AmazonMobileBtn.SetActive(true);
		}
		
		// Pushing focus lets OnUpgradeConfirm/OnUpgradeCancel return to the clicked stage with
		// PopNav. Without a controller, the No button is only remembered.
		if(RRInput.AnyActiveController()) {
			PushNavBy(m_PopupPanel.transform.FindChild("UIButtonLayer/UINoBtn").gameObject);
		} else {
			m_lastSelectedGo = m_PopupPanel.transform.FindChild("UIButtonLayer/UINoBtn").gameObject;
		}
		// Both flags are set last. localPopupIsActive blocks leaving the screen and
		// m_isPurchasePopupActive makes OnBack cancel the purchase.
		localPopupIsActive = true;
		m_isPurchasePopupActive = true;
	}
	
	/// <summary>
	/// Completes the pending purchase: closes the panel, drops the preview, marks the stage owned,
	/// deducts the price, saves the profile and then redraws labels, bars and the open grid before
	/// logging analytics.
	/// </summary>
	private void OnUpgradeConfirm()
	{
		localPopupIsActive = false;
		m_isPurchasePopupActive = false;
		
		PlaySoundById(UISound.PURCHASE_CONFIRM);
		m_PopupPanel.SetActive(false);
		
		// The price is looked up again from CurrentUpgrade/CurrentStage, which the isUpgrading
		// guard kept unchanged since the click.
		int price = UPGRADES.GetUpgradePrice(CurrentUpgrade, CurrentStage);
		
		// The preview is flushed before SyncStatsBar, so the PREVIEW bar shrinks back to the new
		// current value, which now includes the purchase.
		UPGRADES.FlushTempUpgrade();
		m_player.SetUpgradeStagePurchased(m_currentCar, CurrentUpgrade, CurrentStage);
		// Money is deducted without another check. The click handler already confirmed money ≥
		// price.
		m_player.Money -= price;
		
		m_player.SaveProfile();
	
		ConfigProfile();
		SyncStatsBar();
		isUpgrading = false;
		Debug.Log("Upgrade : " + CurrentUpgrade + " Stage: " + CurrentStage);
		
		// Redrawing the grid updates the stage labels and may hide unlock-all once all 16 stages
		// of the panel are available.
		switch(m_currentState)
		{
			case eVehicleUpgradeState.EngineUpgrade:
				UpdateEnginePanel();
				break;
			
			case eVehicleUpgradeState.DriveTrainUpgrade:
				UpdateDriveTrainPanel();
				break;
			
			case eVehicleUpgradeState.HandlingUpgrade:
				UpdateHandlingPanel();
				break;
		}
		
		// Two events are logged with the same upgrade → stage pair, one under the car's key and
		// one under the favourite-upgrade tag.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(CurrentUpgrade.ToString(), CurrentStage.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(UNLOCKING.CAR_ANALYTICS_KEY[m_currentCar], parameters);
				
		Dictionary<string, string> eventParams = new Dictionary<string, string>();
		eventParams.Add(CurrentUpgrade.ToString(), CurrentStage.ToString());
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Favorite_Upgrade.ToString(), eventParams);
		
		// Pops the focus pushed in ShowPopup so a controller lands back on the stage that was
		// clicked.
		if(RRInput.AnyActiveController())
		{
			PopNav();
		}
		m_AmazonMobileBtn.SetActive(false);
	}
	
	/// <summary>
	/// Closes the purchase panel without buying. The preview is flushed and the bars redrawn so the
	/// stats return to the owned values, and isUpgrading is cleared so stage clicks work again.
	/// </summary>
	private void OnUpgradeCancel()
	{
		localPopupIsActive = false;
		m_isPurchasePopupActive = false;
		
		PlaySoundById(UISound.BACK_SOUND);
		m_PopupPanel.SetActive(false);
		UPGRADES.FlushTempUpgrade();
		SyncStatsBar();
		isUpgrading = false;
		
		if(RRInput.AnyActiveController())
		{
			PopNav();
		}
		
		m_AmazonMobileBtn.SetActive(false);
	}
	
	/// <summary>
	/// Grants unlock-all for the four upgrades of the open panel. It raises the profile's unlock
	/// count for the category, and when that count hits the build's threshold it also unlocks every
	/// stage of those upgrades globally. It then deducts the price, saves and redraws.
	/// </summary>
	private void OnUnlockAllConfirm()
	{
		PlaySoundById(UISound.PURCHASE_CONFIRM);
		int id = 0;
		
		// 0, 4 and 8 are the first eUpgrade values of the engine, drivetrain and handling groups,
		// judging by the switch cases elsewhere in this file. The loop below covers id to id+3.
		if(m_currentState == eVehicleUpgradeState.EngineUpgrade)
		{
			id = 0;
		}
		else if(m_currentState == eVehicleUpgradeState.DriveTrainUpgrade)
		{
			id = 4;
		}
		else
		{
			id = 8;
		}
		
		// The category comes from the first upgrade of the group, so the count is kept per panel,
		// not per upgrade.
		eUpgrade startUpgrade = (eUpgrade) id;
		eUpgradeCategory category = UPGRADES.GetUpgradeCategory(startUpgrade);
		
		// The count is read back after increment. For example, a stored 19 becomes 20, which
		// triggers the global unlock in a lite build.
		m_player.SetUnlockAllCount(category, m_player.GetUnlockAllCount(category) + 1);
		int cateTotalCount = m_player.GetUnlockAllCount(category);
		
		// Only the exact threshold count sets this (20 in lite, 21 otherwise), so it fires once,
		// on the purchase that reaches that count.
		bool isAgeAll = false;
		if(CONST.APP_TYPE == eAppType.lite)
		{
			if(cateTotalCount == 20)
			{
				isAgeAll = true;
			}
		}
		else
		{
			if(cateTotalCount == 21)
			{
				isAgeAll = true;
			}
		}
		
		Debug.Log("Total Unlock Count: " + cateTotalCount + " Category: " + category);
		
		// Marks each of the four upgrades as fully unlocked for this car, which makes the click
		// handlers and UpgradeStageSync treat every stage of them as available.
		for(int i = id; i < id + 4; i++)
		{
			eUpgrade currentUp = (eUpgrade) i;
			m_player.SetUpgradeAllUnlocked(m_currentCar, currentUp, true);
			
			if(isAgeAll)
			{
				// Stage values 0 to 4 are passed to the global unlock for each of the four
				// upgrades.
				for(int s = 0; s < 5; s++)
				{
					eUpgradeStage currentSt = (eUpgradeStage) s;
					UNLOCKING.UnlockUpgrade(currentUp, currentSt);
				}
			}
		}
		
		// Deducted without another check. OnUnlockAll only offers this confirm when money ≥ price.
		m_player.Money -= UNLOCKING.UNLOCK_ALL_PRICE;
		m_player.SaveProfile();
		
		ConfigProfile();
		
		SyncStatsBar();
		
		switch(m_currentState)
		{
			case eVehicleUpgradeState.EngineUpgrade:
				UpdateEnginePanel();
				break;
			
			case eVehicleUpgradeState.DriveTrainUpgrade:
				UpdateDriveTrainPanel();
				break;
			
			case eVehicleUpgradeState.HandlingUpgrade:
				UpdateHandlingPanel();
				break;
		}
		
		// The unlock button may now be hidden, so a controller's focus is moved to the tab of the
		// open panel.
		if(RRInput.AnyActiveController())
		{
			FindPanelTab();
		}
	}
	
	// Accessors & Mutators
	private eUpgrade CurrentUpgrade
	{
		get { return m_currentUpgrade; }
		set { m_currentUpgrade = value;	}
	}
	
	private eUpgradeStage CurrentStage
	{
		get { return m_currentStage; }
		set { m_currentStage = value; }
	}
	
	//Click functions for toggle button
	private void OnBack()
	{
		// Back and cancel are handled by priority. An open controller popup is closed (Done for
		// info popups, Cancel otherwise), then the purchase panel is cancelled, then the spec
		// popup is closed, and only with nothing open does the screen go back to vehicle select.
		if(PopUpController.INSTANCE.IsPopupActive())
		{
			// Info popups have only an OK action, so OnDone is used for them. Every other popup
			// type is cancelled.
			PopupType popType = PopUpController.INSTANCE.currentPopUp;
			
			switch(popType)
			{
				case(PopupType.INFO):
				{
					PopUpController.INSTANCE.OnDone();
					break;
				}
				default:
				{
					PopUpController.INSTANCE.OnCancel();
					break;
				}
			}
		}
		else if(m_isPurchasePopupActive)
		{
			// Going through OnUpgradeCancel also flushes the preview and clears isUpgrading, just
			// like pressing No.
			OnUpgradeCancel();
		}
		else if(m_isDynoActive)
		{
			OnDynoClose();
		}
		else
		{
			// With nothing open it loads the vehicle select state. If a local popup flag is still
			// set, it only plays the locked sound.
			if(!PopUpController.INSTANCE.IsPopupActive() && !localPopupIsActive)
			{
				PlaySoundById(UISound.BACK_SOUND);
				StartCoroutine(LoadLevelByName(eGameState.gamestate_select_vehicle));
			}
			else
			{
				PlaySoundById(UISound.LOCKED_UPGRADE);
			}
		}
	}

	/// <summary>
	/// Tab handler. It switches to the tuning panel unless changes are locked. Clicking the tab
	/// that is already active sets its toggle back to ON so it stays shown as selected.
	/// </summary>
	private void OnTuningUpgrade()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eVehicleUpgradeState.TuningUpgrade)
		{
			if(CanChangeState())
			{
				SyncUpgradeState(eVehicleUpgradeState.TuningUpgrade);
			}
			else
			{
				PopUpController.INSTANCE.ShowInfoPopup(TEMP_TEXT.LOCKED, TEMP_TEXT.LOCKED_ITEM, this);
				SyncTabState(eVehicleUpgradeState.TuningUpgrade);
			}
		}
		else
		{
			// Re-asserts ON for the tab already shown, so clicking it again leaves it selected.
			m_tuningBTN.SetToggleState("ON");
		}
	}
	
	private void OnEngineUpgrade()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eVehicleUpgradeState.EngineUpgrade)
		{
			if(CanChangeState())
			{
				SyncUpgradeState(eVehicleUpgradeState.EngineUpgrade);
			}
			else
			{
				PopUpController.INSTANCE.ShowInfoPopup(TEMP_TEXT.LOCKED, TEMP_TEXT.LOCKED_ITEM);
				SyncTabState(eVehicleUpgradeState.EngineUpgrade);
			}
		}
		else
		{
			m_engineBTN.SetToggleState("ON");
		}
	}
	
	private void OnDrivetrainUpgrade()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eVehicleUpgradeState.DriveTrainUpgrade)
		{
			if(CanChangeState())
			{
				SyncUpgradeState(eVehicleUpgradeState.DriveTrainUpgrade);
			}
			else
			{
				PopUpController.INSTANCE.ShowInfoPopup(TEMP_TEXT.LOCKED, TEMP_TEXT.LOCKED_ITEM);
				SyncTabState(eVehicleUpgradeState.DriveTrainUpgrade);
			}
		}
		else
		{
			m_driveBTN.SetToggleState("ON");
		}
	}
	
	private void OnHandlingUpgrade()
	{
		PlaySoundById(UISound.NAVIGATION_SOUND);
		if(m_currentState != eVehicleUpgradeState.HandlingUpgrade)
		{
			if(CanChangeState())
			{
				SyncUpgradeState(eVehicleUpgradeState.HandlingUpgrade);
			}
			else
			{
				PopUpController.INSTANCE.ShowInfoPopup(TEMP_TEXT.LOCKED, TEMP_TEXT.LOCKED_ITEM);
				SyncTabState(eVehicleUpgradeState.HandlingUpgrade);
			}
		}
		else
		{
			m_handlingBTN.SetToggleState("ON");
		}
	}
	
	/// <summary>
	/// Remembers the open tab in the static field, then loads the shop. On return,
	/// InitialSimulation reopens this tab.
	/// </summary>
	private void OnGetMoreCash()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		lastSelectedState = m_currentState;
		StartCoroutine(LoadLevelByName(eGameState.gamestate_shop));
	}
	
	/// <summary>
	/// Cancel from the get-cash popup only returns controller focus to the current tab.
	/// </summary>
	private void OnGetCashCancel()
	{
		if(RRInput.AnyActiveController())
		{
			FindPanelTab();
		}
	}
	
	/// <summary>
	/// Cancel from either unlock-all popup puts controller focus back on the unlock-all button.
	/// </summary>
	private void OnUnlockCancel()
	{
		if(RRInput.AnyActiveController())
		{
			SetNavBy(m_unlockAll.gameObject);
		}
	}
	
	//------------------------------------------------------------------------------------------------
	//	Animation Functions
	//------------------------------------------------------------------------------------------------
	private void InitialSimulation()
	{
		//hide all panels
		m_DynoPopupLayerGO.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		// Both popups start closed and any preview left in the shared temp slots is cleared before
		// the bars are first drawn.
		m_PopupPanel.SetActive(false);
		UPGRADES.FlushTempUpgrade();
		
		// Returning from the shop reopens the remembered tab once; otherwise the screen starts on
		// tuning.
		if(lastSelectedState == eVehicleUpgradeState.None)
		{
			SyncUpgradeState(eVehicleUpgradeState.TuningUpgrade);
		}
		else
		{
			SyncUpgradeState(lastSelectedState);
			lastSelectedState = eVehicleUpgradeState.None;
		}
		
		SyncStatsBar();
		
		m_spriteText.Text = CAR_SPECS.GetCarNameByIndex(m_currentCar);
		
		// With a controller, a first focus item is picked.
		if(RRInput.AnyActiveController())
		{
			OnGamePadOpen();
		}
	}
	
	/// <summary>
	/// Returns the inverse of m_isLocked. The tab handlers call it before switching panels.
	/// </summary>
	private bool CanChangeState()
	{
		if(m_isLocked)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Sets the given tab's toggle to OFF without changing panels. The tab handlers use it after
	/// refusing a switch. Any state not listed, including None, affects the handling tab.
	/// </summary>
	private void SyncTabState(eVehicleUpgradeState state)
	{
		switch(state)
		{
			case eVehicleUpgradeState.TuningUpgrade:
				m_tuningBTN.SetToggleState("OFF");
				break;
			case eVehicleUpgradeState.EngineUpgrade:
				m_engineBTN.SetToggleState("OFF");
				break;
			case eVehicleUpgradeState.DriveTrainUpgrade:
				m_driveBTN.SetToggleState("OFF");
				break;
			
			//HandlingUpgrade
			default:
				m_handlingBTN.SetToggleState("OFF");
				break;
		
		}
	}
	
	/// <summary>
	/// Switches the visible panel. It sets exactly one tab toggle ON, toggles the dyno and
	/// unlock-all buttons, swaps panels, updates the title and shows the unlock tip on the first
	/// visit to any upgrade tab. m_currentState is set after the panel switch.
	/// </summary>
	private void SyncUpgradeState(eVehicleUpgradeState state)
	{
		switch(state)
		{
			case eVehicleUpgradeState.TuningUpgrade:
			{
				m_tuningBTN.SetToggleState("ON");
				m_engineBTN.SetToggleState("OFF");
				m_driveBTN.SetToggleState("OFF");
				m_handlingBTN.SetToggleState("OFF");
				
				// Tuning has no unlock pack, so unlock-all is hidden there and the spec button
				// shown. The other tabs hide the spec button and let their Update…Panel decide
				// whether unlock-all is shown.
				m_unlockAll.gameObject.SetActive(false);
				m_dynoBtn.gameObject.SetActive(true);
				
				SwitchToTuningUpgrade();
				m_currentState = eVehicleUpgradeState.TuningUpgrade;
				m_titleText.Text = Language.Get("tuning_upgrades");
				
				break;
			}
			case eVehicleUpgradeState.EngineUpgrade:
			{
				m_tuningBTN.SetToggleState("OFF");
				m_engineBTN.SetToggleState("ON");
				m_driveBTN.SetToggleState("OFF");
				m_handlingBTN.SetToggleState("OFF");
				
				m_dynoBtn.gameObject.SetActive(false);
				
				SwitchToEngineUpgrade();
				
				m_currentState = eVehicleUpgradeState.EngineUpgrade;
				m_titleText.Text = Language.Get("engine_upgrades");
				
				// The unlock tip flag is shared by the three upgrade tabs, so it appears on the
				// first of them opened and never again.
				if(GAME_SETTINGS.ShowUnlockTip == 0)
				{
					GAME_SETTINGS.ShowUnlockTip = 1;
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("text_upgrade_tip_unlock"), this);
				}
				
				break;
			}
			case eVehicleUpgradeState.DriveTrainUpgrade:
			{
				m_tuningBTN.SetToggleState("OFF");
				m_engineBTN.SetToggleState("OFF");
				m_driveBTN.SetToggleState("ON");
				m_handlingBTN.SetToggleState("OFF");
				
				m_dynoBtn.gameObject.SetActive(false);
				
				SwitchToDriveTrainUpgrade();
				
				m_currentState = eVehicleUpgradeState.DriveTrainUpgrade;
				m_titleText.Text = Language.Get("drivetrain_upgrades");
				
				if(GAME_SETTINGS.ShowUnlockTip == 0)
				{
					GAME_SETTINGS.ShowUnlockTip = 1;
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("text_upgrade_tip_unlock"), this);
				}
				
				break;
			}
			case eVehicleUpgradeState.HandlingUpgrade:
			{
				m_tuningBTN.SetToggleState("OFF");
				m_engineBTN.SetToggleState("OFF");
				m_driveBTN.SetToggleState("OFF");
				m_handlingBTN.SetToggleState("ON");
			
				m_dynoBtn.gameObject.SetActive(false);
				
				SwitchToHandlingUpgrade();
				m_currentState = eVehicleUpgradeState.HandlingUpgrade;
				
				m_titleText.Text = Language.Get("handling_upgrades");
				
				if(GAME_SETTINGS.ShowUnlockTip == 0)
				{
					GAME_SETTINGS.ShowUnlockTip = 1;
					PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tip_title"), Language.Get("text_upgrade_tip_unlock"), this);
				}
				
				break;
			}
		}
		
		// After any tab switch, later AnimateUI calls do nothing.
		m_isFirstPass = false;
	}
	
	/// <summary>
	/// The tuning panel is toggled with SetActive, while the grid panels are hidden with Hide
	/// broadcasts, so each switch uses both mechanisms.
	/// </summary>
	private void SwitchToTuningUpgrade()
	{
		m_tuningPanel.SetActive(true);
		m_enginePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_drivePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_handlingPanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		
		// Returns every extended button in the tuning panel to its normal look, clearing a
		// highlight left from earlier focus.
		UIButtonExtention[] ptrUIButtonExtention = m_tuningPanel.GetComponentsInChildren<UIButtonExtention>();
		foreach(UIButtonExtention btn in ptrUIButtonExtention)
		{
			btn.SendMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
		}
		AnimateUI();
	}
	
	/// <summary>
	/// Shows the engine grid and hides the other grids. UpdateEnginePanel then redraws the stage
	/// states.
	/// </summary>
	private void SwitchToEngineUpgrade()
	{
		m_tuningPanel.SetActive(false);
		m_enginePanel.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		m_drivePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_handlingPanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		UpdateEnginePanel();
		AnimateUI();
	}
	
	/// <summary>
	/// Redraws the four engine rows and counts available stages. Unlock-all is hidden only when all
	/// 16 (4 upgrades × 4 stages) are available; for example, 15 keeps it shown.
	/// </summary>
	private void UpdateEnginePanel()
	{
		int totalAppliedUpgrades = 0;
		
		GameObject panelGO = m_enginePanel.transform.FindChild("1_AIR_INTAKE").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.AirFilter);
		
		panelGO = m_enginePanel.transform.FindChild("2_EXHAUST").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Exhaust);
		
		panelGO = m_enginePanel.transform.FindChild("3_ECU_MODULE").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.ECU);
		
		panelGO = m_enginePanel.transform.FindChild("4_ENGINE_OIL").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.EngineOil);
		
		// With 16 available stages, unlock-all is hidden; any lower count shows it.
		m_unlockAll.gameObject.SetActive(totalAppliedUpgrades == 16 ? false : true);
	}
		
	private void SwitchToDriveTrainUpgrade()
	{
		m_tuningPanel.SetActive(false);
		m_enginePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_drivePanel.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		m_handlingPanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		UpdateDriveTrainPanel();
		AnimateUI();
	}
	
	private void UpdateDriveTrainPanel()
	{
		int totalAppliedUpgrades = 0;
		
		GameObject panelGO = m_drivePanel.transform.FindChild("1_CLUTCH").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Clutch);
		
		panelGO = m_drivePanel.transform.FindChild("2_LUBRICANTS").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Lubricants);
		
		panelGO = m_drivePanel.transform.FindChild("3_TRANSMISSION").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Transmission);
		
		panelGO = m_drivePanel.transform.FindChild("4_DRIVESHAFT").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Flywheel);
		
		m_unlockAll.gameObject.SetActive(totalAppliedUpgrades == 16 ? false : true);
	}
	
	private void SwitchToHandlingUpgrade()
	{
		m_tuningPanel.SetActive(false);
		m_enginePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_drivePanel.BroadcastMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
		m_handlingPanel.BroadcastMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		UpdateHandlingPanel();
		AnimateUI();
	}
	
	private void UpdateHandlingPanel()
	{
		int totalAppliedUpgrades = 0;
		
		GameObject panelGO = m_handlingPanel.transform.FindChild("1_TIRES").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Tires);
		
		panelGO = m_handlingPanel.transform.FindChild("2_SUSPENSIONS").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Suspension);
		
		panelGO = m_handlingPanel.transform.FindChild("3_BRAKE").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.Handbrake);
		
		panelGO = m_handlingPanel.transform.FindChild("4_WEIGTH").gameObject;
		totalAppliedUpgrades+= UpgradeStageSync(panelGO, eUpgrade.WeightReduction);
		
		m_unlockAll.gameObject.SetActive(totalAppliedUpgrades == 16 ? false : true);
	}
	
	/// <summary>
	/// Slides the back and continue arrows and the stats panel in from ±xOffSet to local x = 0 over
	/// simulationTime with linear easing. It runs only while m_isFirstPass is true.
	/// </summary>
	private void AnimateUI()
	{
		// Each object is first placed at its start offset, for example the left arrow at x = −20
		// and the others at +20, and then the tween moves it to 0.
		if(m_isFirstPass)
		{
			//move left
			m_leftBTN.transform.localPosition = new Vector3(-xOffSet , m_leftBTN.transform.localPosition.y, m_leftBTN.transform.localPosition.z);
			iTween.MoveTo(m_leftBTN.gameObject, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
			
			//move right
			m_rightBTN.transform.localPosition = new Vector3(xOffSet, m_rightBTN.transform.localPosition.y, m_rightBTN.transform.localPosition.z);
			iTween.MoveTo(m_rightBTN.gameObject, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));

			
			//move stats panel
			m_panelsGO.transform.localPosition = new Vector3(xOffSet, m_panelsGO.transform.localPosition.y, m_panelsGO.transform.localPosition.z);
			iTween.MoveTo(m_panelsGO, iTween.Hash("x", 0, "islocal", true, "time", simulationTime, "easeType", "linear"));
		}
	}
	/// <summary>
	/// Updates the four STAGE_n children of one upgrade row to match the profile and returns how
	/// many of them are available, meaning not globally locked, already purchased, or covered by
	/// unlock-all. The Update…Panel methods sum these counts against 16.
	/// </summary>
	private int UpgradeStageSync(GameObject panelGO, eUpgrade upgrade) //sync significates changes state and vis
	{
		int total = 0;
		
		SpriteText sprite;
		GameObject stageGO;
		
		// i runs 1 to 4 and is cast straight to eUpgradeStage, matching the STAGE_1 to STAGE_4
		// child names.
		for(int i = 1; i < 5; i++)
		{
			stageGO = panelGO.transform.FindChild("STAGE_" + i).gameObject;
			
			bool m_showSelectedInstalled = false;
			bool m_showSelectedLocked = false;
			bool m_showSelectedPurchase = false;
			Color stageColor = Color.white;
			float alpha = 1f;
			
			eUpgradeStage stage = (eUpgradeStage) i;
			
			// All four facts are read before choosing a look: global lock, purchased, purchasable
			// next, and unlock-all for this car.
			bool locked = UNLOCKING.IsLocked(upgrade, stage);
			bool isPurchased = m_player.IsUpgradeStagePurchased(m_currentCar, upgrade, stage);
			bool isRecommended = m_player.IsUpgradeStagePurchasable(m_currentCar, upgrade, stage);
			bool isUnlocked = m_player.IsUpgradeAllUnlocked(m_currentCar, upgrade);
			
			// A stage is drawn locked only if it is globally locked, not owned and not covered by
			// unlock-all. It is greyed out with the LOCKED label showing, and it is not counted.
			if(locked && !isPurchased && !isUnlocked)
			{
				stageColor = Color.gray;
				m_showSelectedInstalled = false;
				m_showSelectedLocked = true;
				m_showSelectedPurchase = true;
			}
			else
			{
				// Owned stage: only the INSTALLED label shows.
				if(isPurchased)
				{
					m_showSelectedInstalled = true;
					m_showSelectedLocked = false;
					m_showSelectedPurchase = true;
				}
				else if(!isRecommended)
				{
					// Available but not yet purchasable: PURCHASE shows at alpha 0.3. The next
					// branch shows it at full alpha for the stage that can be bought now.
					m_showSelectedInstalled = true;
					m_showSelectedLocked = true;
					m_showSelectedPurchase = false;
					alpha = 0.3f;
				}
				else
				{
					m_showSelectedInstalled = true;
					m_showSelectedLocked = true;
					m_showSelectedPurchase = false;
					alpha = 1f;
				}
				
				// Every non-locked stage adds one, so a row where all four are available returns
				// 4.
				total++;
			}
			
			// The stage title is refreshed from the language table. Its text colour and the button
			// tint take stageColor, which is grey only for locked stages.
			sprite = stageGO.transform.FindChild("STAGE_ID").gameObject.GetComponent<SpriteText>();
			AutoFont font = sprite.transform.transform.GetComponent<AutoFont>();
			if(font)
			{
				font.RefreshFont();
			}
			sprite.Text = Language.Get("text_stage" + i);
			TextMesh txt = sprite.transform.transform.GetComponent<TextMesh>();
			if(txt)
			{
				txt.color = stageColor;
			}
			
			UIButton button = stageGO.transform.FindChild("STAGE").gameObject.GetComponent<UIButton>();
			button.SetColor(stageColor);
			
			// Each label's Hide takes a flag from above. INSTALLED is hidden by the locked flag,
			// LOCKED by the installed flag and PURCHASE by the purchase flag, so exactly one label
			// is visible per stage.
			sprite = stageGO.transform.FindChild("UITextLayer/INSTALLED").gameObject.GetComponent<SpriteText>();
			sprite.Text = Language.Get("text_installed").ToUpper();
			sprite.Hide(m_showSelectedLocked);
			
			sprite = stageGO.transform.FindChild("UITextLayer/LOCKED").gameObject.GetComponent<SpriteText>();
			sprite.Text = Language.Get("text_locked").ToUpper();
			sprite.Hide(m_showSelectedInstalled);
			
			sprite = stageGO.transform.FindChild("UITextLayer/PURCHASE").gameObject.GetComponent<SpriteText>();
			sprite.Text = Language.Get("text_purchase").ToUpper();
			sprite.Hide(m_showSelectedPurchase);
			
			// Applies the alpha chosen above to the PURCHASE text.
			stageGO.transform.FindChild("UITextLayer/PURCHASE").GetComponent<RRTextController>().SetColor(new Color(1, 1, 1, alpha));
		}
		
		return total;
	}
	
	//Stats Panel
	private void SyncStatsBar()
	{
		// Redraws all four stat bars and percentage labels. It takes the car's current values from
		// the profile, the pending preview from the temp slots, and each maximum from the car's
		// max stats; acceleration and top speed add the tuning offset to their maximum.
		PlayerProfile player = GameManager.Instance.Player;
		CarStats maxStats = CAR_SPECS.GetCarMaxStats(m_currentCar);
		
		float currentAccel = player.GetCarCurrentValue(m_currentCar, eUpgradeType.Acceleration);
		float currentBrake = player.GetCarCurrentValue(m_currentCar, eUpgradeType.Braking);
		float currentHandle = player.GetCarCurrentValue(m_currentCar, eUpgradeType.Handling);
		float currentSpeed = player.GetCarCurrentValue(m_currentCar, eUpgradeType.TopSpeed);
		
		// These slots are non-zero only while a purchase popup is open, because every close path
		// flushes them.
		float tmpAccel = UPGRADES.TEMP_UPGRADE[(int) eUpgradeType.Acceleration];
		float tmpBrake = UPGRADES.TEMP_UPGRADE[(int) eUpgradeType.Braking];
		float tmpHandle = UPGRADES.TEMP_UPGRADE[(int) eUpgradeType.Handling];
		float tmpSpeed = UPGRADES.TEMP_UPGRADE[(int) eUpgradeType.TopSpeed];
	
		// Acceleration and top speed maxima include the profile's tuning offset for the car, so
		// moving the acceleration slider can change the scale of the bar.
		UpdateBar(m_accelBars, m_accelTextRoot, currentAccel, tmpAccel, maxStats.MaxAcceleration + player.GetUpgradeTypeSettingOffset(m_currentCar, eUpgradeType.Acceleration));
		UpdateBar(m_brakeBars, m_brakeTextRoot, currentBrake, tmpBrake, maxStats.MaxBrake);
		UpdateBar(m_handleBars, m_handleTextRoot, currentHandle, tmpHandle, maxStats.MaxHandling);
		UpdateBar(m_speedBars, m_speedTextRoot, currentSpeed, tmpSpeed, maxStats.MaxTopSpeed + player.GetUpgradeTypeSettingOffset(m_currentCar, eUpgradeType.TopSpeed));
		
		// Percent is current over the same maximum as the bar, rounded. For example, current 6
		// with max 8 and offset 2 gives 100 × 6 / 10 = 60%.
		UpdateTextValue(m_panelsGO.transform.FindChild("ACCEL/TEXT").gameObject, Language.Get("stat_accel"), Mathf.RoundToInt(100 * (currentAccel / (maxStats.MaxAcceleration + player.GetUpgradeTypeSettingOffset(m_currentCar, eUpgradeType.Acceleration)))) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("BRAKE/TEXT").gameObject, Language.Get("stat_brake"), Mathf.RoundToInt(100 * (currentBrake / maxStats.MaxBrake)) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("HANDLING/TEXT").gameObject, Language.Get("stat_handle"), Mathf.RoundToInt(100 * (currentHandle / maxStats.MaxHandling)) + "%");
		UpdateTextValue(m_panelsGO.transform.FindChild("SPEED/TEXT").gameObject, Language.Get("stat_top_speed"), Mathf.RoundToInt(100 * (currentSpeed / (maxStats.MaxTopSpeed + player.GetUpgradeTypeSettingOffset(m_currentCar, eUpgradeType.TopSpeed)))) + "%");
	}
	
	/// <summary>
	/// Sizes three of the four bars: CARMAX to the maximum, PREVIEW to current plus the pending
	/// preview, and FULL to current. PREVIEW therefore shows beyond FULL by exactly the previewed
	/// gain, and equals FULL when the preview is 0.
	/// </summary>
	private void UpdateBar(UIButton[] bars, GameObject textRoot, float currentValue, float addOnValue, float maxValue)
	{
		// TruncateRight trims each sprite from the right to the given value.
		bars[1].TruncateRight(maxValue); //carMAX
		bars[2].TruncateRight(currentValue + addOnValue); // preview
		bars[3].TruncateRight(currentValue); // full
	}
	
	/// <summary>
	/// Writes a label pair into the ATTRIB and VALUE children of a row. The stats panel and the
	/// spec popup use the same child names.
	/// </summary>
	private void UpdateTextValue(GameObject go, string attibText, string valueText)
	{
		SpriteText sprite = go.transform.FindChild("ATTRIB").gameObject.GetComponent<SpriteText>();
		sprite.Text = attibText;
		
		sprite = go.transform.FindChild("VALUE").gameObject.GetComponent<SpriteText>();
		sprite.Text = valueText;
	}
}
