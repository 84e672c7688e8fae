/*
 * Shows the congratulations screen after a career or tournament win. Initialize looks up the
 * screen's widgets, picks the reward and title text for the current play mode and difficulty,
 * hides that mode's background, adds the reward to the player's money at once and opens a cash
 * popup. The OK button and the cancel input both lead to OnContinue, which closes any open popup
 * first and otherwise loads the main menu. Input handlers are bound in OnEnableImpl and released
 * in OnDisableImpl.
 */
using UnityEngine;

public class RRCongratsController : UIBase {

    private SpriteText m_addonText;
	
	private int m_cashGainAmount;

    public override void Awake()
    {
        prefabName = "CONGRATULATIONS";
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

        GameObject goOkayBtn = null;
		UIButton goOkayBtnScript = null;
		
		// Okay button
        goOkayBtn = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		goOkayBtnScript = goOkayBtn.GetComponent<UIButton>();
		goOkayBtnScript.scriptWithMethodToInvoke = this;
		goOkayBtnScript.methodToInvoke = "OnContinue";
		// The callback name "OnContinue" is what OnItemSelect later sends with SendMessage, so
		// pressing OK on this button calls OnContinue.
		AddNavButton(goOkayBtn, null, null, null, null, "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
        // create the page title sprite art
        GameObject goResult = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UIResultInfo").gameObject;
		
        SpriteText resultInfoText = goResult.GetComponent<SpriteText>();
        m_addonText = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/UITextAddup").gameObject.GetComponent<SpriteText>();
        // Stays hidden unless UpdateCashGain shows it.
        m_addonText.Hide(true);

		int amount = 0;
        // determine text
        if (GameManager.Instance.PlayMode == ePlayMode.playmode_career)
        {
            // The reward table is indexed by difficulty; every play mode other than career takes
            // the tournament branch.
            amount = GAME_SETTINGS.CAREER_REWARD_DIFF[(int)GAME_SETTINGS.GameDifficulty];
			resultInfoText.Text = Language.Get("text_congrats_career").ToUpper();

            GameObject background = GameObject.Find("UIBackground");
            if(background != null)
            {
                background.SetActive(false);
            }
        }
        else // TOURNAMENT
        {
            amount = GAME_SETTINGS.TOURNAMENT_REWARD_DIFF[(int)GAME_SETTINGS.GameDifficulty];
            resultInfoText.Text = Language.Get("text_congrats_champ").ToUpper();

            GameObject background = GameObject.Find("UIBackgroundBattle");
            if (background != null)
            {
                background.SetActive(false);
            }
        }

        PlaySoundById(UISound.POPUP_APPEAR);
        // Money is credited here, before the popup appears. The popup's callback, OnPopupDone,
        // runs when it closes.
        GameManager.Instance.Player.Money += amount;
        PlaySoundById(UISound.CASH_GAIN);
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_cash_prize"), string.Format(Language.Get("text_cash_added"), amount.ToString("N0")), this, "OnPopupDone", false);
	}
	
	/// <summary>
	/// Shows "+amount" for 3 seconds; the money is only added when HideCashGain runs.
	/// </summary>
	private void UpdateCashGain(int amount)
	{
        PlaySoundById(UISound.CASH_GAIN);
		m_cashGainAmount = amount;
        m_addonText.Hide(false);
        m_addonText.Text = "+" + m_cashGainAmount.ToString("N0");
        Invoke("HideCashGain", 3.0f);
	}
	
	private void HideCashGain()
	{
        m_addonText.Hide(true);
        GameManager.Instance.Player.Money += m_cashGainAmount;
	}
	
	private void OnPopupDone()
	{
        // Focus moves onto a navigation item only when a controller is in use.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }
	
	private void PlayReward ()
	{
        PlaySoundById(UISound.CASH_GAIN);
    }
    
    private void OnContinue()
    {
		// When a popup is open, this press only closes it: CALLFAIL popups are confirmed and all
		// others are cancelled. A second press then leaves the screen.
		if (PopUpController.INSTANCE.IsPopupActive(false))
		{
			switch(PopUpController.INSTANCE.currentPopUp)
			{
				case PopupType.CALLFAIL: { PopUpController.INSTANCE.OnDone(); break; }
				default: { PopUpController.INSTANCE.OnCancel() ; break; }
			}
			return;
        }
		
		PlaySoundById(UISound.SELECTION_SOUND);
		
		StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
	}

	//INPUT DEVICE CHECK**********************
    protected override void OnEnableImpl()
    {
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindCancelEvent(OnContinue);
    }
    protected override void OnDisableImpl()
    {
        // Unbinds the same delegates that OnEnableImpl bound, so a disabled screen stops receiving
        // input.
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindCancelEvent(OnContinue);       
    }

    private void OnItemSelect()
    {
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Calls the method named by the focused item's callback, e.g. OnContinue for the OK
            // button.
            SendMessage(currentNav.callBack);
        }
    }

    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (CanUseCaurrentNav && CanBeActiveNav() && navButtonList.Count > 0)
        {
            UIButtonNavigation newNav = GetNavigationObject(currentNav.owner, direction);
            if (newNav != null)
            {
                // Toggle buttons keep their own visual state, so only a non-toggle item is
                // un-highlighted when it loses focus.
                UIStateToggleBtn currentToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (currentToggle) { }
                else { SetUIControlState(currentNav.owner, false); }
                currentNav = newNav;

                UIStateToggleBtn newToggle = currentNav.owner.GetComponent<UIStateToggleBtn>();
                if (newToggle)
                {
                    // Moving from one toggle button to another also selects the new one.
                    if (currentToggle) { OnItemSelect(); }
                }
                else { SetUIControlState(currentNav.owner, true); }
            }
            else
            {
                UnityEngine.MonoBehaviour.print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }
	//INPUT DEVICE CHECK - END****************
}
