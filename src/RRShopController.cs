/*
 * Runs a shop screen that sells eight in-app cash packages and offers free cash through a rewarded
 * video or an offer wall. Initialize finds the cash panel, fills in the profile text, wires every
 * button to a method name and builds the gamepad navigation grid. OnEnableImpl and OnDisableImpl
 * add and remove the purchase, input and mediation handlers in matching pairs. A package button
 * stores its product key in m_lastSelected, and then ProcessPurchase asks the IAP plugin to buy
 * that key and logs the choice. Successful purchases and rewards refresh the money text by running
 * ConfigProfile again.
 */
using UnityEngine;
using System.Collections.Generic;
using RRPlugin;



/// <summary>
/// Groups three string keys for an item's title, description and list, which the constructor sets
/// together.
/// </summary>
public struct sBundleInfo
{
	public string m_itemTitleKey;
	public string m_itemDescKey;
	public string m_itemListKey;



	public sBundleInfo(string titleKey, string descKey, string listKey)
	{
		this.m_itemTitleKey = titleKey;
		this.m_itemDescKey = descKey;
		this.m_itemListKey = listKey;
	}
}


public class RRShopController : UIBase
{

	/// <summary>
	/// Set in Initialize before ConfigButtons runs, because ConfigButtons looks up every package
	/// button and the free-cash button under this panel.
	/// </summary>
	GameObject  m_cashPanel = null;
	/// <summary>
	/// Set in ConfigButtons to the left-arrow button, which calls OnBack.
	/// </summary>
	GameObject  m_backGO = null;
	GameObject  m_continueGO = null;   

	GameObject m_descText = null;
	GameObject m_descTextFreeEXP = null;
	
	int m_itemIndex = 0;
	
	/// <summary>
	/// Packages 1 to 7 set this to true and package 8 sets it to false, each before its purchase
	/// starts.
	/// </summary>
	bool m_isComsumable = true;
	
	float xOffSet = 20f;
	
	
	/// <summary>
	/// Product key of the package chosen last. ProcessPurchase buys this key and purchaseFailed
	/// logs it, so a package handler must assign it before calling ProcessPurchase.
	/// </summary>
	IAPKeys.ProductKeys m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageOne;
	
	/// <summary>
	/// Stays false until the first successful purchase. After that, every ConfigProfile call plays
	/// the cash-gain sound, including the one a video reward triggers.
	/// </summary>
	bool m_playSound = false;
	
	
	
	float simulationTime = 1f;
	
	
	public override void Awake()
	{
		// Assigned before base.Awake() so the base class already holds the prefab name when its
		// own Awake runs.
		prefabName = "SHOP";
		
		base.Awake();
	}

	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}

	public override void Initialize()
	{
		Debug.Log("override -> Initialize");
		
		// base.Initialize comes first because the next lines search prefabGO, and m_cashPanel must
		// be found before ConfigButtons reads it.
		base.Initialize();
		
		
		m_cashPanel = prefabGO.transform.FindChild("UIGetmorecashPanel").gameObject;
		
		
		ConfigProfile();
		ConfigButtons();
		
		InitialSimulation();
	}
	
	
	
	protected override void OnEnableImpl()
	{

		// Every handler added here is removed one for one in OnDisableImpl. The mediation handlers
		// are hooked only when the mediation singleton exists.
		IAPController.purchaseItemDoneEvent += purchaseDone;
		RRIAP.OnProductPurchasedFailEvent += purchaseFailed;
		RRIAP.OnProductPurchasedCancelEvent += purchaseCancelled;
		RRIAP.OnProductRestoreFailedEvent += productListRequestFailed;
		
		
		RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.BindOkEvent(OnItemSelect);
		RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.BindCancelEvent(OnBack);
		RRInput.Instance.BindDeviceBackEvent(OnBack);

		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			RRMediation.RRMediationController.INSTANCE.rewardReceivedEvent += HandleUserReward;
			RRMediation.RRMediationController.INSTANCE.videoAdReadyEevent += HandleVideoAdReady;
			RRMediation.RRMediationController.INSTANCE.videoAdRequestFailedEevent += HandleVideoAdFailed;
			RRMediation.RRMediationController.INSTANCE.offerRequestFailedEevent += HandleOfferWallFailed;
			RRMediation.RRMediationController.INSTANCE.videoAdRequestCancelledEvent += MediationController_videoAdRequestCancelledEvent;
		}
	}

	protected override void OnDisableImpl()
	{
		IAPController.purchaseItemDoneEvent -= purchaseDone;
		RRIAP.OnProductPurchasedFailEvent -= purchaseFailed;
		RRIAP.OnProductPurchasedCancelEvent -= purchaseCancelled;
		RRIAP.OnProductRestoreFailedEvent -= productListRequestFailed;
		
		RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
		RRInput.Instance.UnbindOkEvent(OnItemSelect);
		RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
		RRInput.Instance.UnbindCancelEvent(OnBack);
		RRInput.Instance.UnbindDeviceBackEvent(OnBack); 


		
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			RRMediation.RRMediationController.INSTANCE.rewardReceivedEvent -= HandleUserReward;
			RRMediation.RRMediationController.INSTANCE.videoAdReadyEevent -= HandleVideoAdReady;
			RRMediation.RRMediationController.INSTANCE.videoAdRequestFailedEevent -= HandleVideoAdFailed;
			RRMediation.RRMediationController.INSTANCE.offerRequestFailedEevent -= HandleOfferWallFailed;
			RRMediation.RRMediationController.INSTANCE.videoAdRequestCancelledEvent -= MediationController_videoAdRequestCancelledEvent;
		}
	}
	
	/// <summary>
	/// When a video request is cancelled, the UI music resumes and the input lock set by
	/// OnWatchVideo is dropped.
	/// </summary>
	void MediationController_videoAdRequestCancelledEvent ()
	{
		UISoundController.GetInstance().PlayUIMusic();
		ClearVideoInputLock();
	}
	
	
	
	/// <summary>
	/// On an OK press, the focused entry's callback string is sent through SendMessage, so it must
	/// match a method on this object, for example "OnPackage3". Nothing happens when the current
	/// entry is unusable.
	/// </summary>
	void OnItemSelect()
	{
		if(!CanUseCaurrentNav || !CanBeActiveNav())
		{
			return;
		}
		
		base.SendMessage(currentNav.callBack);
		
	}
	
	
	
	
	void OnChangeNavigation(RRInput.eInputNavigation direction)
	{
		// Returns early when no navigation entries exist or the current one cannot be used.
		if(!CanUseCaurrentNav || !CanBeActiveNav() ||navButtonList.Count == 0)
		{
			return;
		}

		UIButtonNavigation nextNav = GetNavigationObject(currentNav.owner, direction);

		if (nextNav != null) {
			// The old control's highlight is turned off only when it is not a toggle button. A
			// toggle target is not highlighted, but moving from one toggle to another selects the
			// new toggle at once through OnItemSelect.
			UIStateToggleBtn prevSTB = currentNav.owner.GetComponent<UIStateToggleBtn>();
			
			if (!prevSTB) {
					SetUIControlState(currentNav.owner, false);
			}
			
			currentNav = nextNav;
			
			UIStateToggleBtn nextSTB = currentNav.owner.GetComponent<UIStateToggleBtn>();
			if (nextSTB) {
				if (prevSTB) {
					OnItemSelect();
				}
			} else {
				SetUIControlState(currentNav.owner, true);
			}
				
		} else {
			print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
		}
		
	}
	
	
	
	
	/// <summary>
	/// Writes the player's money and name into the profile text, then shows either the free-EXP
	/// description or the free-cash description. Reward support hides the cash text, while no
	/// reward support or no mediation hides the EXP text. Because this method runs again after
	/// purchases and rewards, it only ever deactivates these panels.
	/// </summary>
	private void ConfigProfile()
	{
		GameObject _go = null;
		
		SpriteText _text = null;
		
		
		
		_go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
		_text = _go.GetComponent<SpriteText>();
		// The "N0" format adds group separators and drops decimals, so 1234567 shows as
		// "1,234,567" under an en-US culture.
		_text.Text = GameManager.Instance.Player.Money.ToString("N0");
		
		_go = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
		_text = _go.GetComponent<SpriteText>();
		_text.Text = GameManager.Instance.Player.Name;


		GameObject m_freeEXP = prefabGO.transform.FindChild("UIPanelDesText_FREE_EXP").gameObject;
		
		
		GameObject m_freeCash = prefabGO.transform.FindChild("UIPanelDesText").gameObject;

		
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			if(!RRMediation.RRMediationController.INSTANCE.HasRewardSupport ()){
				m_freeEXP.SetActive(false);
			}
			else
			{
				m_freeCash.SetActive(false);
			}
		}
		else
		{
			m_freeEXP.SetActive(false);
		}


		
		if (m_playSound) 
		{
			PlaySoundById(UISound.CASH_GAIN);
		}
		
	}
	
	
	/// <summary>
	/// Points each button at a method on this object by its name string, so renaming a handler
	/// breaks its button without any compile error.
	/// </summary>
	private void ConfigButtons(){
		GameObject _go = null;
		
		UIButton _button = null;
		
				
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/1_UIInAppSparechangeBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage1";
		
		GameObject    m_package1         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/2_UIInAppPiggybankBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage2";
		
		GameObject    m_package2         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/3_UIInAppPocketmoneyBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage3";
		
		GameObject    m_package3         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/4_UIInAppStockofcashBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage4";
		
		GameObject    m_package4         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/5_UIInAppBagofcashBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage5";
		
		GameObject    m_package5         = _go;
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/6_UIInAppBrifcaseBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage6";
		
		GameObject    m_package6         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/7_UIInAppBankvaultBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage7";
		
		GameObject    m_package7         = _go;
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/8_UIInAppUnlimitedcashBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnPackage8";
		
		GameObject    m_package8 = _go;
		
		
		
		
		_go = m_cashPanel.transform.FindChild("UIButtonLayer/UIFreeCashBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnFreeEXP";
		GameObject _free_ex = _go;


		// The free-cash button is hidden when mediation is missing or has no reward support, yet
		// it still gets a navigation entry below.
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			if(!RRMediation.RRMediationController.INSTANCE.HasRewardSupport ()){
				_go.SetActive(false);
			}

			
		}else{
			_go.SetActive(false);
		}




		
		
		_go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		_button.scriptWithMethodToInvoke = this;
		_button.methodToInvoke = "OnBack";
		
		m_backGO = _go;
		
		GameObject    m_back         = _go;
		
		
		_go = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
		_button = _go.GetComponent<UIButton>();
		// The right arrow is hidden and gets no navigation entry.
		_button.Hide(true);
		
		
				
		// Packages 1 to 4 and 5 to 8 form two rows. In each row, the first array slot links to the
		// previous package and the second to the next. The third and fourth slots pair the rows:
		// package 1's fourth slot is package 5, and package 5's third slot is package 1. The back
		// button sits beyond row 5 to 8, and the free-cash button pairs with package 4. Each link
		// needs a matching link back so focus can return.
		AddNavButton(m_back, null, null, new GameObject[]{m_package5}, null, "OnBack");
		AddNavButton(m_package1, null, new GameObject[]{m_package2}, null, new GameObject[]{m_package5}, "OnPackage1");
		AddNavButton(m_package2, new GameObject[]{m_package1}, new GameObject[]{m_package3}, null, new GameObject[]{m_package6}, "OnPackage2");
		AddNavButton(m_package3, new GameObject[]{m_package2}, new GameObject[]{m_package4}, null, new GameObject[]{m_package7}, "OnPackage3");
		AddNavButton(m_package4, new GameObject[]{m_package3}, null, new GameObject[]{_free_ex}, new GameObject[]{m_package8}, "OnPackage4");
		AddNavButton(m_package5, null, new GameObject[]{m_package6}, new GameObject[]{m_package1}, new GameObject[]{m_back}, "OnPackage5");
		AddNavButton(m_package6, new GameObject[]{m_package5}, new GameObject[]{m_package7}, new GameObject[]{m_package2}, new GameObject[]{m_back}, "OnPackage6");
		AddNavButton(m_package7, new GameObject[]{m_package6}, new GameObject[]{m_package8}, new GameObject[]{m_package3}, new GameObject[]{m_back}, "OnPackage7");
		AddNavButton(m_package8, new GameObject[]{m_package7}, null, new GameObject[]{m_package4}, new GameObject[]{m_back}, "OnPackage8");
		AddNavButton(_free_ex, null, null, null, new GameObject[]{m_package4}, "OnFreeEXP");
		
	}
	
	
	
	
	void OnBack()
	{

		// While a popup is open, Back confirms an INFO popup with OnDone and cancels any other
		// popup type.
		if(PopUpController.INSTANCE.IsPopupActive(false)){

			PopupType m_popup = PopUpController.INSTANCE.currentPopUp;

			switch(m_popup){
				case PopupType.INFO:
					PopUpController.INSTANCE.OnDone();
					break;
				
				default:
					PopUpController.INSTANCE.OnCancel();
					break;
			}
		}
		else if(!PopUpController.INSTANCE.IsPopupActive(false)){
			
			PlaySoundById(UISound.BACK_SOUND);

			// Returns to the scene saved under KEY_PREV_SCENE and falls back to the currently
			// loaded level when nothing has been saved.
			string m_levelName = PlayerPrefs.GetString(CONST.KEY_PREV_SCENE, Application.loadedLevelName);
			StartCoroutine(LoadLevelByName(m_levelName));
		}
		else{
			PlaySoundById(UISound.LOCKED_UPGRADE);
		}		
	}
	
	
	
	/// <summary>
	/// Requests an offer ahead of time, then opens the reward popup, whose two choices call
	/// OnWatchVideo and OnShowOfferWall by name.
	/// </summary>
	void OnFreeEXP(){
		PlaySoundById(UISound.EXTRA_SOUND);
		

		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			RRMediation.RRMediationController.INSTANCE.RequestOffer();
		}
		PopUpController.INSTANCE.ShowRewardPopup(this, "OnWatchVideo", "OnShowOfferWall");
		
	}

	void OnWatchVideo()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			// Input stays locked while a video is fetched. HandleVideoAdReady, HandleVideoAdFailed
			// or the cancel handler releases the lock. The Invoke still runs ClearVideoInputLock
			// after 5 seconds even if one of those ran earlier.
			UIManager.instance.LockInput();
			RRMediation.RRMediationController.INSTANCE.RequestRichMedia(true);
			this.Invoke("ClearVideoInputLock", 5f);
		}
		
		
	}
	
	void OnShowOfferWall()
	{
		PlaySoundById(UISound.EXTRA_SOUND);
		
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			RRMediation.RRMediationController.INSTANCE.ShowOffer();
		}
	}
	
	void HandleVideoAdReady ()
	{
		if (RRMediation.RRMediationController.INSTANCE != null)
		{
			// Input is unlocked before the ad is shown.
			UIManager.instance.UnlockInput();
			RRMediation.RRMediationController.INSTANCE.ShowVideoAd();
		}
	}
	void HandleVideoAdFailed ()
	{
		UIManager.instance.UnlockInput();
		
		// With no video available, the lock is released and an info popup reports it.
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("reward_popup_sessionresults_title"), Language.Get("reward_video_player_novideo"), null, null);
	}
	
	public void HandleOfferWallFailed()
	{
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_tutorial_popup_failed"), Language.Get("popup_inapp_error_text"), null, null);
	}
	
	/// <summary>
	/// Calls both UnlockInput and ClearInputLock, so any remaining lock is cleared too.
	/// </summary>
	private void ClearVideoInputLock()
	{
		UIManager.instance.UnlockInput();
		UIManager.instance.ClearInputLock();
	}
	
	/// <summary>
	/// Event driven method to handle when a user successfully completes a rewarded video / offer
	/// </summary>
	/// <param name="reward">Reward.</param>
	protected void HandleUserReward (int reward)
	{
		Debug.Log("Received reward of " + reward);
		// The reward adds straight to the player's money, and ConfigProfile redraws the total. For
		// example, 1,000 plus a 250 reward shows as 1,250, and the popup formats 250 with "N0".
		GameManager.Instance.Player.Money += reward;
		ConfigProfile();
		
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_sucess"), string.Format(Language.Get("text_cash_added"), reward.ToString("N0")), null, null);
		
	}
	
	
	
	
	
	/// <summary>
	/// Packages 1 to 7 follow the same order: mark consumable, play the sound, store the key, call
	/// StartPurchase, then ProcessPurchase. The key must be stored before ProcessPurchase reads it.
	/// </summary>
	void OnPackage1(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageOne;
		StartPurchase();
		
		ProcessPurchase();
		
		
	}
	void OnPackage2(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageTwo;
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage3(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageThree;
		
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage4(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageFour;
		
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage5(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageFive;
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage6(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageSix;
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage7(){
		
		m_isComsumable = true;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		
		m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageSeven;
		StartPurchase();
		
		ProcessPurchase();
	}
	void OnPackage8(){
		
		m_isComsumable = false;
		
		PlaySoundById(UISound.EXTRA_SOUND);
		
		// Reads the int stored under package eight's product key, with 0 as the default.
		int _purchase_status = PlayerPrefsExt.GetInt(RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.Keys_GetMoreCash_PackageEight).ProductKey,0);
		

		// When ANDROID_TARGET casts to 0 and the stored value is 1, the store is skipped and
		// IAPController's purchaseSuccessful is called directly with quantity 1. On that path
		// m_lastSelected keeps its previous value.
		if(((int)CONST.ANDROID_TARGET == 0) && _purchase_status == 1)
		{
			PluginsController.Activepopup=true;
			IAPController.INSTANCE.purchaseSuccessful(RRPlugin.PluginDatabase.Instance.GetProductDefinition(IAPKeys.ProductKeys.Keys_GetMoreCash_PackageEight).ProductKey, 1);
		}
		else
		{
			m_lastSelected = IAPKeys.ProductKeys.Keys_GetMoreCash_PackageEight;
			StartPurchase();
			
			ProcessPurchase();
		}
		
	}
	
	
	
	
	/// <summary>
	/// Forwards the product id from IAPController's done event with a quantity of 1.
	/// </summary>
	void purchaseDone(string productId){

		purchaseSuccessful(productId, 1);
		
	}
	
	/// <summary>
	/// Logs the purchased product, turns on the cash sound and redraws the profile one second later
	/// instead of right away.
	/// </summary>
	void purchaseSuccessful(string productIdentifier, int quantity)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.IAPPurchased.ToString(), productIdentifier);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
		
		m_playSound = true;
		
		
		Invoke("ConfigProfile", 1.0f);
		
	
		EndPurchase();
	}
	
	void purchaseFailed(){
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// The failure event carries no product, so the log reports the key in m_lastSelected,
		// which is the package chosen last.
		parameters.Add(eLocalyticsKey.IAPFailed.ToString(), RRPlugin.PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
		
		EndPurchase();
	}
	
	void purchaseCancelled(){

		EndPurchase();
	}
	
	
	/// <summary>
	/// A restore failure ends the purchase and shows a warning popup.
	/// </summary>
	void productListRequestFailed()
	{
		EndPurchase();
		
		PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_warning"), Language.Get("popup_inapp_error_text"), null, null);
	}
	
	//Contorl Simulation Mode
	
	void InitialSimulation(){
	

		// If a controller is already connected when the screen initializes, OnGamePadOpen switches
		// the screen into gamepad mode.
		if (RRInput.AnyActiveController()) {
			OnGamePadOpen();
		}
	
	}
	
	void ProcessPurchase(){
		// Activepopup is set before the plugin purchase call, as in package 8's direct path. The
		// call is made with a quantity of 1, and the selection is logged afterwards.
		PluginsController.Activepopup = true;
		RRPlugin.RRPlugins.GetInstance().IAP.PurchaseProduct(RRPlugin.PluginDatabase.Instance.GetProductDefinition( m_lastSelected ).ProductKey, 1);

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(eLocalyticsKey.IAPSelected.ToString(), RRPlugin.PluginDatabase.Instance.GetProductDefinition(m_lastSelected).ProductKey);
		RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SpeedShop.ToString(), parameters);
		
	}
	
	/// <summary>
	/// StartPurchase and EndPurchase have empty bodies, so calls to them around each purchase do
	/// nothing.
	/// </summary>
	void StartPurchase(){
		
	}
	
	void EndPurchase(){
		
	}
	
	
	
}
