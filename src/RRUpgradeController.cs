/*
 * Shows the screen that offers the full-version upgrade as an in-app purchase, along with the
 * player's cash and name. Start hides the banner ad, may preload an interstitial and plays the UI
 * music. Initialize fills the profile labels and wires the back, purchase and continue buttons,
 * which begin hidden. While the screen is enabled it listens to the store's purchase, cancel and
 * failure events and to gamepad input. A successful purchase swaps the purchase button for
 * continue. Back and continue both load CONST.NEXT_LOADING.
 */
using System;
using System.Collections.Generic;
using RRPlugin;

using UnityEngine;

public class RRUpgradeController : UIBase
{		
	GameObject m_backGO;
	GameObject m_purchaseGO;
	GameObject m_continueGO;
	
	SpriteText m_titleText;
	
	float xOffSet = 20f;
	float simulationTime = 1f;
	
	#region MonoBehaviour Functions
	public override void Awake ()
	{		
		prefabName = "UPGRADE";
		base.Awake ();
	}

	public override void Start ()
	{
		base.Start ();
		
		// Ad calls are made only when a mediation controller is implemented.
		if(RRPlugins.GetInstance().MediationController.IsImplemented())
		{
			RRPlugins.GetInstance().MediationController.ShowBannerAd(false,false);
			
			eGameState newState = eGameState.gamestate_race_results;
			string tempLevelName = GameManager.GetLevelName(newState);
		    
			// An interstitial is requested ahead of time only when the level for the race-results
			// state is the same scene this screen goes to next.
			if(tempLevelName == CONST.NEXT_LOADING)
			{
		        // Preload Interstitial
		        RRPlugins.GetInstance().MediationController.RequestRichMedia(false);   
			}
		}

		//Play UI Sounds
		UISoundController.GetInstance().PlayUIMusic();
	}	
	#endregion
	
	#region UIBase Implemented Functions	
	public override void Initialize ()
	{
		Debug.Log("override -> Initialize");
		
		base.Initialize ();
		
		ConfigProfile();
		ConfigButtons();
		
		InitialSimulation();		
	}

    protected override void OnEnableImpl ()
    {          
		// Store events are subscribed here and unsubscribed in OnDisableImpl, so callbacks only
		// reach an enabled screen.
		IAPController.purchaseItemDoneEvent += purchaseDone;		
		
		RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;
		RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
		RRIAP.OnProductRestoreFailedEvent += productListRequestFailed;
        
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnBack);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
    }

    protected override void OnDisableImpl ()
    {                
		IAPController.purchaseItemDoneEvent -= purchaseDone;		
		
		RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
		RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
		RRIAP.OnProductRestoreFailedEvent -= productListRequestFailed;
        
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);        
        RRInput.Instance.UnbindCancelEvent(OnBack);
        RRInput.Instance.UnbindDeviceBackEvent(OnBack);
        
    }
	#endregion
	
	#region Class Methods

    void purchaseDone(string productId)
    {
		// The done event carries only a product id, so the quantity is fixed at 1.
		purchaseSuccessful(productId, 1);
    }
	
	void purchaseSuccessful(string productIdentifier, int quantity)
	{
		Dictionary<string, string> eventAttributes = new Dictionary<string, string>();
		// The purchased product id is logged under the IAPPurchased key in the UpgradeLite event.
		eventAttributes.Add(eLocalyticsKey.IAPPurchased.ToString(),  productIdentifier);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.UpgradeLite.ToString(), eventAttributes);
		
        // After buying, the purchase button is hidden and continue is shown in its place.
        m_purchaseGO.SendMessage("Hide", true, SendMessageOptions.DontRequireReceiver);
        m_continueGO.SendMessage("Hide", false, SendMessageOptions.DontRequireReceiver);
		
		EndPurchase();
		
		if(RRInput.AnyActiveController())
		{
			// Runs only with a gamepad connected, because the hidden purchase button may have held
			// focus.
			FindNextNav(); 
		}
	}
	
	void purchaseFailed()
	{
		Dictionary<string, string> eventAttributes = new Dictionary<string, string>();
		// The fail event carries no product id, so the full-version product key is logged instead.
		eventAttributes.Add(eLocalyticsKey.IAPFailed.ToString(),  PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FULL_VERSION).ProductKey);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.UpgradeLite.ToString(), eventAttributes);
		
		EndPurchase();
	}
	
	void productListRequestFailed() 
	{
		EndPurchase();
		// Registered on the restore-failed event; it shows a localized warning popup and passes
		// null for both extra popup arguments.
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("popup_inapp_error_text"), null, null,false);
	}

	void purchaseCancelled()
	{		
		EndPurchase();	
	}
	
	void StartPurchase()
	{
	}
	
	void EndPurchase()
	{
	}
	
	void ProcessPurchase()
	{
		// The popup flag is raised before the store request is made.
		PluginsController.Activepopup = true;
        RRPlugins.GetInstance().IAP.PurchaseProduct(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FULL_VERSION).ProductKey, 1);
	}
	
	void ConfigProfile()
	{
		GameObject go = null;
		SpriteText label = null;

		//profile
		go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		label = go.GetComponent<SpriteText>();	
		// "N0" adds group separators and no decimals, so 1234567 shows as "1,234,567" in an
		// English culture.
		label.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		label = go.GetComponent<SpriteText>();	
		label.Text = GameManager.Instance.Player.Name;
	}
	
	void ConfigButtons()
	{
		GameObject go = null;
		UIButton btn = null;
				
		//back
		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();		
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnBack";
		m_backGO = go;

		//continue
		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		btn = go.GetComponent<UIButton>();		
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnContinue";
		// Continue stays hidden until purchaseSuccessful shows it.
		btn.Hide(true);
		m_continueGO = go;
		
		//add Upgrade
		go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIPurchaseBtn").gameObject;
		btn = go.GetComponent<UIButton>();		
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnPurchase";
		m_purchaseGO = go;				
				
		go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject;
		m_titleText = go.GetComponent<SpriteText>();	
		m_titleText.Text = Language.Get("mode_title_fullversion").ToUpper();
		
		AddNavButton(m_continueGO, new GameObject[]{ m_backGO }, null, null, null,
             "OnContinue", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		AddNavButton(m_purchaseGO, new GameObject[]{ m_backGO }, null, null, null,
             "OnPurchase", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		// Back lists both continue and purchase as neighbours, and only one of those is visible at
		// a time.
		AddNavButton(m_backGO, null, new GameObject[]{ m_continueGO, m_purchaseGO }, null, null,
             "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
		
	}	
	
	void InitialSimulation()
	{		
		GameObject go = null;
		UIButton btn = null;

		if(RRInput.AnyActiveController())
		{
			OnGamePadOpen();
		}
	}
	
	#region UIBUTTON CALLBACK FUNCTIONS	
	void OnBack()
	{
		PlaySoundById(UISound.BACK_SOUND);
		
		StartCoroutine(LoadLevelByName(CONST.NEXT_LOADING));
	}
	
	void OnContinue()
	{
		PlaySoundById(UISound.SELECTION_SOUND);
		
		StartCoroutine(LoadLevelByName(CONST.NEXT_LOADING));
	}
	
	void OnPurchase()
	{		
		PlaySoundById(UISound.SELECTION_SOUND);
		
		StartPurchase();

		// A stored value of 1 under the full-version product key counts as already bought; missing
		// keys read as 0.
		int purchased = PlayerPrefsExt.GetInt(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FULL_VERSION).ProductKey, 0);
		// When this target check passes and the item is already owned, IAPController's success
		// path is called directly instead of sending a new store request.
		if((int)CONST.ANDROID_TARGET == 0 && purchased == 1 )
		{
			PluginsController.Activepopup = true;
			IAPController.INSTANCE.purchaseSuccessful(PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.FULL_VERSION).ProductKey, 1);
		}
		else
		{
			ProcessPurchase();
		}	
	}		
	#endregion
	
	void OnItemSelect ()
	{        
        // Unlike the tutorial screen, this screen has no slide lock, so selection is checked only
        // against the base navigation state.
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            SendMessage(currentNav.callBack);
        }
    }
	
	void OnChangeNavigation (RRInput.eInputNavigation direction ) 
    {
        if(CanUseCaurrentNav && CanBeActiveNav())
        {
            UIButtonNavigation navButton = GetNavigationObject(currentNav.owner,direction);
        
            if(navButton != null)
            {  
                // Focus moves by switching the old control to its normal state and highlighting
                // the new one.
                SetUIControlState(currentNav.owner, false);
                currentNav = navButton;
                SetUIControlState(currentNav.owner, true);           
            }
			else
			{
				Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
			}
        }
    }
    #endregion
}
