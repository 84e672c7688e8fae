/*
 * Runs a single persistent popup window that loads its prefab, binds the prefab's buttons back to
 * itself, and reshapes that one prefab into info, yes/no, query, purchase, reward, confirm,
 * upgrade or queued info popups by switching its child layers on and off. Each Show method records
 * a caller MonoBehaviour and method names, raises onPopupOpen, and starts a short input lock that
 * Update counts down. OnDone, OnConfirm and OnCancel hide the root, send the stored method name to
 * the caller by SendMessage and raise onPopupDone. Initialize must have run ConfigAll before any
 * Show call, because the Show methods use the fields it fills. Gamepad input arrives through
 * RRInput handlers that move a highlight between the navigation buttons registered in ConfigAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopUpController : UIBase
{
	/// <summary>
	/// A title and body waiting to be shown; entries are taken from the front of queuedInfo, so
	/// they appear in the order they were added.
	/// </summary>
	struct QueuedPopup
	{
		public QueuedPopup(string title,string body)
		{
			this.title = title;
			this.body = body;
		}
		public string title;
		public string body;
	}

    public delegate void PopupEventHandler();
    /// <summary>
    /// Starting value of m_timeLeft. Update subtracts more than one frame's time per frame, so the
    /// lock lasts less than half a second of real time (see Update).
    /// </summary>
    private static float INPUT_BLOCK = 0.5f;

	#region GameObjects
	private GameObject rootGO;
	private GameObject normalTextRoot;
	private GameObject trackTextRoot;
	private GameObject offerWall;
	private GameObject commonLayer;
	private GameObject background;
	private GameObject upgradeRoot;

	#endregion
	private bool isActive;
	private bool isLocked;
	/// <summary>
	/// Method name that OnDone sends to targetMono. It is set only by ShowInfoPopup and
	/// ShowQueuedPopup and cleared by Cleanup.
	/// </summary>
	private string tragetDone;
	/// <summary>
	/// Method name that OnConfirm sends to targetMono; the right button and the offer wall's
	/// UIWallBtn both lead here.
	/// </summary>
	private string targetRightFunc;
	/// <summary>
	/// Method name that OnCancel sends to targetMono; the left button and the offer wall's
	/// UIVideoBtn both lead here.
	/// </summary>
	private string targetLeftFunc;
	/// <summary>
	/// First-in, first-out queue of info popups, consumed by ShowQueuedPopup, OnQueuedDone and
	/// OnDone.
	/// </summary>
	private List<QueuedPopup> queuedInfo = new List<QueuedPopup>();
	/// <summary>
	/// Kind of popup on screen. OnBack reads it to choose between OnDone and OnCancel, and
	/// OnItemSelect has a separate branch for NoPopUp.
	/// </summary>
	public PopupType currentPopUp = PopupType.NoPopUp;
	
	/// <summary>
	/// Length of the window after OnCancel during which IsPopupActive(true) still reports a popup.
	/// Awake also copies it into minWidthRatio.
	/// </summary>
	protected const float c_blockOnBackDelay = 0.3f;
	/// <summary>
	/// Time.time of the last OnCancel; nothing else in this class writes it.
	/// </summary>
	protected float m_lastPopupCancelTime;
	
	/// <summary>
	/// Receiver of every callback. Each Show method sets only the callback names it uses, so the
	/// other names keep their last values until a later Show or Cleanup replaces them.
	/// </summary>
	private MonoBehaviour targetMono;

	#region singleton INSTANCE
	private static PopUpController instance;
	/// <summary>
	/// Null until the first controller's Awake runs; callers must not use it earlier.
	/// </summary>
	public static PopUpController INSTANCE
	{
		get
		{
			return instance;
		}
	}
	#endregion

	#region Popup events
    /// <summary>
    /// Raised at the end of ConfigAll, after every field is found. With streaming loading this
    /// happens frames after Initialize returns.
    /// </summary>
    public static event PopupEventHandler onInitialize;
	/// <summary>
	/// Raised by OnDone, OnConfirm and OnCancel after the caller's callback. HidePopup does not
	/// raise it.
	/// </summary>
	public static event PopupEventHandler onPopupDone;
    /// <summary>
    /// Raised last in every Show method, after the layout and navigation are set.
    /// </summary>
    public static event PopupEventHandler onPopupOpen;
	#endregion

    //------------------------------------------------------------------------------------
    WWW www;
    /// <summary>
    /// The first controller claims the singleton and survives scene loads. A later one stays alive
    /// but is never returned by INSTANCE. Every instance renames its GameObject to the class name.
    /// </summary>
    override public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        } 
        gameObject.name = this.GetType().Name;        
        minWidthRatio = c_blockOnBackDelay;


    }

    /// <summary>
    /// Binds the activity and touch handlers. OnDisable unbinds the same two, so the pair must be
    /// changed together.
    /// </summary>
    protected override void OnEnable()
    {
        RRInput.Instance.BindListenToActivity(OnActivity);
        RRInput.Instance.BindListenToTouch(OnTouch);
    }

    protected override void OnDisable()
    {
       
        RRInput.Instance.UnbindListenToActivity(OnActivity);
        RRInput.Instance.UnbindListenToTouch(OnTouch);
    }
    /// <summary>
    /// When a gamepad is opened and navigation buttons exist but the current one cannot be used,
    /// moves to the next usable one.
    /// </summary>
    protected override void OnGamePadOpen()
    {
        if (navButtonList.Count > 0 && !CanUseCaurrentNav)
        {
            FindNextNav();
        }
    }
    protected override void OnEnableImpl()
    {        
    }
    protected override void OnDisableImpl()
    {
    }
    /// <summary>
    /// Binds the navigate, OK and update handlers and the screen resize handler. Unlike the
    /// OnEnable bindings, OnDisable does not unbind these.
    /// </summary>
    public override void Start()
    {
        RRInput.Instance.BindNavigateEvent(this.OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRCore.Instance.onScreenResize += OnScreenResize;
    }

    /// <summary>
    /// Clearing prefabGO is what lets Initialize's null check pass and load a fresh prefab. Unity
    /// destroys objects at the end of the frame, so for that frame the old and new prefabs exist
    /// together.
    /// </summary>
    public void RemakePrefab()
    { 
        GameObject.Destroy(prefabGO);
        prefabGO = null;

        Initialize();
    }
    /// <summary>
    /// Does nothing once a prefab exists. The resources and local bundle paths load and configure
    /// at once. The streaming path only starts a coroutine, so its fields stay null until the
    /// download ends and onInitialize fires.
    /// </summary>
    public override void Initialize()
    {
        if (prefabGO == null)
        {
            switch (CONST.UI_LOADER_TYPE)
            {
                case eUIResourceLoader.ResourcesDirectory:
                    CreatePopupFromResources();
                    break;
                case eUIResourceLoader.StreamingDirectory:
                    StartCoroutine(CreatePopupFromStreaming());
                    break;
                case eUIResourceLoader.LocalAssetBundleDirectory:
                    CreatePopupFromLocalAssetBundle();
                    break;
            }
        }
    }

    void CreatePopupFromResources()
    {
        // The resource path is built from a base path, "POPUPS_", the resolution text and the
        // language suffix, so each resolution and language needs its own prefab.
        string assetPathName = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "POPUPS_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;

        prefabGO = Instantiate(Resources.Load(assetPathName)) as GameObject;
        // Scales the copy by the screen ratios so the layout fits the current resolution.
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);

        // Keeps the popup alive across scene loads, like the controller itself.
        DontDestroyOnLoad(prefabGO);
        ConfigAll();
    }
    void CreatePopupFromLocalAssetBundle()
    {
        string assetPathName = CONST.UI_PREFAB_BASE_LOCAL_PATH + "POPUPS_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        string file = assetPathName + ".unity3d";
        // Loads the bundle synchronously from disk. Unload(false) frees the bundle but keeps the
        // object instantiated from it.
        AssetBundle assetBundle = AssetBundle.CreateFromFile(file);
        prefabGO = Instantiate(assetBundle.mainAsset) as GameObject;
        assetBundle.Unload(false);
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);

        DontDestroyOnLoad(prefabGO);
        ConfigAll();
    }

    /// <summary>
    /// Coroutine form of the bundle load. The www field keeps the request between the yield and the
    /// resumed code.
    /// </summary>
    IEnumerator CreatePopupFromStreaming()
    {
        string assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "POPUPS_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        string file = assetPath + ".unity3d";
        www = new WWW(file);


        // Suspends until the download completes; everything after this runs on a later frame.
        yield return www;

        prefabGO = Instantiate(www.assetBundle.mainAsset) as GameObject;
        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;

        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1.0f);

        DontDestroyOnLoad(prefabGO);
        ConfigAll();
    }

    #region popup config
	private UIButton rightButton;
	private UIButton leftButton;
	private UIButton closeButton;
    private UIButton panelButton;
	private SpriteText priceText;
	private SpriteText costText;

	private SpriteText popupTitle;
	private SpriteText popupBody;
	private SpriteText popupBody2;
	private GameObject buttonGO;
	/// <summary>
	/// Input lock countdown; Show methods set it to INPUT_BLOCK and Update lowers it.
	/// </summary>
	private float m_timeLeft;
	/// <summary>
	/// Finds every child by fixed names. A missing child throws at .gameObject, except
	/// UIUpgradeLayer, which is optional and leaves upgradeRoot null. Buttons call this controller
	/// by method name. The offer wall's video, wall and close buttons use the same three handlers
	/// as the left, right and close buttons.
	/// </summary>
	private void ConfigAll()
	{
		GameObject childGO = null;
		UIButton btn = null;
		rootGO = prefabGO.transform.FindChild("UIRoot").gameObject;
		trackTextRoot = rootGO.transform.FindChild("UITextTrack").gameObject;
		normalTextRoot = rootGO.transform.FindChild("UITextLayer").gameObject;
		offerWall = rootGO.transform.FindChild("UIOfferWall").gameObject;
		background = rootGO.transform.FindChild("UIBackground").gameObject;
		commonLayer = rootGO.transform.FindChild("UICommonLayer").gameObject;
        buttonGO = rootGO.transform.FindChild("UIButtonLayer").gameObject;
        Transform upgradeTf = rootGO.transform.FindChild("UIUpgradeLayer");

        if (upgradeTf != null)
        {
            upgradeRoot = upgradeTf.gameObject;
        }
		childGO = buttonGO.transform.FindChild("UILeftBtn").gameObject;
		leftButton = childGO.GetComponent<UIButton>();
		leftButton.scriptWithMethodToInvoke = this;
		leftButton.methodToInvoke = "OnCancel";
		
		childGO = buttonGO.transform.FindChild("UIRightBtn").gameObject;
		rightButton = childGO.GetComponent<UIButton>();
		rightButton.scriptWithMethodToInvoke = this;
		rightButton.methodToInvoke = "OnConfirm";
		
		childGO = buttonGO.transform.FindChild("UICloseBtn").gameObject;
		closeButton = childGO.GetComponent<UIButton>();
		closeButton.scriptWithMethodToInvoke = this;
		closeButton.methodToInvoke = "OnDone";
		closeButton.touchScaleFactor = new Vector3(2.0f,2.0f,1.0f);
		// offer wall buttons
		childGO = offerWall.transform.FindChild("UIVideoBtn").gameObject;
		btn = childGO.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnCancel";
		
		childGO = offerWall.transform.FindChild("UIWallBtn").gameObject;
		btn = childGO.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnConfirm";
		
		childGO = offerWall.transform.FindChild("UICloseBtn").gameObject;
		btn = childGO.GetComponent<UIButton>();
		btn.scriptWithMethodToInvoke = this;
		btn.methodToInvoke = "OnDone";
		btn.touchScaleFactor = new Vector3(2.0f,2.0f,1.0f);
		
        // normal text
		childGO = rootGO.transform.FindChild("UICommonLayer/UIPopupPanel").gameObject;
		// No handler is set here. Each Show sets or clears its target, so tapping the panel closes
		// info popups but does nothing on query popups.
		panelButton = childGO.GetComponent<UIButton>();
        

		childGO = rootGO.transform.FindChild("UITextLayer/UITextTitle").gameObject;
		popupTitle = childGO.GetComponent<SpriteText>();
		childGO = rootGO.transform.FindChild("UITextLayer/UITextBody").gameObject;
		popupBody = childGO.GetComponent<SpriteText>();
		
		childGO = rootGO.transform.FindChild("UITextLayer/UITextBody2").gameObject;
		popupBody2 = childGO.GetComponent<SpriteText>();
		
		childGO = rootGO.transform.FindChild("UITextLayer/UITextPrice").gameObject;
		priceText = childGO.GetComponent<SpriteText>();
		
		childGO = rootGO.transform.FindChild("UITextLayer/UITextCost").gameObject;
		costText = childGO.GetComponent<SpriteText>();

        // Registers the right, left and close buttons for gamepad navigation with their neighbour
        // arrays. The method name passed here is what OnItemSelect runs through
        // currentNav.callBack.
        AddNavButton(rightButton.gameObject, new GameObject[] { leftButton.gameObject }, null, new GameObject[] { rightButton.gameObject }, null, "OnConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(leftButton.gameObject	,null, new GameObject[] { rightButton.gameObject }, null, null, "OnCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem); 
        AddNavButton(closeButton.gameObject, null, null, null, new GameObject[] { rightButton.gameObject }, "OnDone", NavigationAction.HighLightItem, NavigationAction.HighLightItem); 
		// Keeps the popup hidden until a Show method activates it.
		rootGO.SetActive(false);

        // Signals that the Show methods can now be used.
        if (onInitialize != null)
        {
            onInitialize();
        }
    }

    /// <summary>
    /// Shows the upgrade layer with fixed localized text. It uses upgradeRoot without a null check,
    /// so the prefab must contain UIUpgradeLayer. It does not set targetMono or tragetDone, so
    /// OnDone sends whatever callback an earlier popup stored.
    /// </summary>
    public void ShowUpgradePopup()
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.InfoPopup;
        // Activating the whole root first also turns back on the button and common layers that
        // ShowRewardPopup switched off; the next lines then hide what this layout does not use.
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(false);
        upgradeRoot.SetActiveRecursively(true);
        offerWall.SetActive(false);

        panelButton.scriptWithMethodToInvoke = this;
        panelButton.methodToInvoke = "OnDone";
        closeButton.methodToInvoke = "OnDone";

        GameObject childGO = null;
        SpriteText st=null;
        childGO = upgradeRoot.transform.FindChild("UITextBody").gameObject;
        st = childGO.GetComponent<SpriteText>();
        st.Text = Language.Get("lite_upgrade_text").ToUpper();

        childGO = upgradeRoot.transform.FindChild("UITextTitle").gameObject;
        st = childGO.GetComponent<SpriteText>();
        st.Text = Language.Get("lite_upgrade_title").ToUpper();


        rightButton.gameObject.SetActiveRecursively(false);
        leftButton.gameObject.SetActiveRecursively(false);
        closeButton.Hide(false);
        closeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

        if (RRInput.AnyActiveController())
            FindNextNav();

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }
	/// <summary>
	/// Info popup with only a close action: the panel and the close button both run OnDone, which
	/// sends onDone to callBackScript. The title and body are shown as given, not uppercased. With
	/// hideClose the close button is hidden, and tapping the panel still closes it.
	/// </summary>
	public void ShowInfoPopup(string titleText, string bodyText, MonoBehaviour callBackScript = null, string onDone = null,bool hideClose=false)
	{
		isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.InfoPopup;
        rootGO.SetActiveRecursively(true);
		trackTextRoot.SetActiveRecursively(false);
		normalTextRoot.SetActiveRecursively(true);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);
		offerWall.SetActive(false);
		// Stores the callback pair read by OnDone. The left and right names are left as they were.
		targetMono = callBackScript;
		tragetDone = onDone;

        panelButton.scriptWithMethodToInvoke = this;
        panelButton.methodToInvoke = "OnDone";
        closeButton.methodToInvoke = "OnDone";

        popupTitle.Text = titleText;
        popupBody.Text = bodyText;

        rightButton.gameObject.SetActive(false);
        leftButton.gameObject.SetActive(false);
        if (hideClose)
            closeButton.Hide(true);
        else
            closeButton.Hide(false);

		priceText.Hide(true);
		costText.Hide(true);
		popupBody2.gameObject.SetActive(false);

        // Resets the close button to its normal look only when it is visible.
        if (!hideClose)
            closeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

        if (RRInput.AnyActiveController())
        {
            Debug.Log("Controller: " + RRInput.Instance.CurrentController.Name());
            FindNextNav();
        }
            

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }

	/// <summary>
	/// Has no effect while no popup is active. Unlike ShowInfoPopup, it uppercases the text.
	/// </summary>
	public void UpdateInfoText(string bodyText)
	{
		if(isActive)
			popupBody.Text = bodyText.ToUpper();
	}
    /// <summary>
    /// Two-button popup: right is yes (onYes), left is no (onNo), and panel taps are disabled. With
    /// hasPrice, the price is formatted with "N0". For example, 12500 becomes " $12,500", and the
    /// separator follows the current culture. yesPrority chooses which button a gamepad highlights
    /// first.
    /// </summary>
    public void ShowYesNoPopup(string titleText, string bodyText, MonoBehaviour callBackScript, string onYes, string onNo = null, int price=0, bool hasPrice=false, bool yesPrority = true)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);
        offerWall.SetActive(false);

		popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
        targetMono = callBackScript;
        targetLeftFunc = onNo;
        targetRightFunc = onYes;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        leftButton.gameObject.SetActive(true);

        // BroadcastMessage reaches the button and all its children. DontRequireReceiver avoids an
        // error when none of them handle SetTextByForce.
        rightButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("text_yes"), SendMessageOptions.DontRequireReceiver);
        leftButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("text_no"), SendMessageOptions.DontRequireReceiver);


        if (hasPrice)
        {
            priceText.Hide(false);
            costText.Hide(false);
            costText.Text = Language.Get("speedshop_cost");
            priceText.Text = " $" + price.ToString("N0");
        }
        else
        {
            priceText.Hide(true);
            costText.Hide(true);
        }

        popupBody2.gameObject.SetActive(false);
        // Clears any highlight left from an earlier popup before the gamepad highlight is set.
        leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

        if (RRInput.AnyActiveController())
        {
            if(yesPrority)
                SetNavBy(rightButton.gameObject);
            else
                SetNavBy(leftButton.gameObject);
        }            

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }        
    }
    /// <summary>
    /// Like ShowYesNoPopup, but the button labels come from the given language keys and an optional
    /// second body line is shown as given. Button states are reset only when a controller is
    /// active.
    /// </summary>
    public void ShowQueryPopup(string titleText, string bodyText, MonoBehaviour callBackScript, string onYes, string onNo,string yesLangKey,string noLangKey, string optBody=null)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.QueryPopUp;
    
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(false);
        normalTextRoot.SetActiveRecursively(true);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);
        offerWall.SetActive(false);

        popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
        targetMono = callBackScript;
        targetLeftFunc = onNo;
        targetRightFunc = onYes;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        leftButton.gameObject.SetActive(true);

        rightButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get(yesLangKey), SendMessageOptions.DontRequireReceiver);
        leftButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get(noLangKey), SendMessageOptions.DontRequireReceiver);

        priceText.Hide(true);
        costText.Hide(true);

        if (optBody != null)
        {
            popupBody2.gameObject.SetActive(true);
            popupBody2.Text = optBody;
        }
        else
        {
            popupBody2.gameObject.SetActive(false);
        }

        if (RRInput.AnyActiveController())
        {
            leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
            rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
            FindNextNav();
        }

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }
    /// <summary>
    /// Uses the track text layer instead of the normal text layer, so no title or body is set. The
    /// price and cost labels are looked up under trackTextRoot on every call.
    /// </summary>
    public void ShowPurchasePopup(MonoBehaviour callBackScript, string onYes, string onNo, int price)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActiveRecursively(true);
        normalTextRoot.SetActiveRecursively(false);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);
        offerWall.SetActive(false);

        targetMono = callBackScript;
        targetLeftFunc = onNo;
        targetRightFunc = onYes;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(true);
        leftButton.gameObject.SetActive(true);

        rightButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("text_shop").ToUpper(), SendMessageOptions.DontRequireReceiver);
        leftButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("cancel").ToUpper(), SendMessageOptions.DontRequireReceiver);

        GameObject childGO = trackTextRoot.transform.FindChild("UITextPrice").gameObject;
        SpriteText st = childGO.GetComponent<SpriteText>();
        st.Text = " $" + price.ToString("N0");

        childGO = trackTextRoot.transform.FindChild("UITextCost").gameObject;
        st = childGO.GetComponent<SpriteText>();
        st.Text = Language.Get("speedshop_cost");

        
        leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
        rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

        if (RRInput.AnyActiveController())
            FindNextNav();

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }
    /// <summary>
    /// Hides the normal buttons and common layer and shows only the offer wall. UIVideoBtn reaches
    /// onGetExp through OnCancel, and UIWallBtn reaches onSeeOffer through OnConfirm. Other Show
    /// methods turn those layers back on through SetActiveRecursively(true).
    /// </summary>
    public void ShowRewardPopup(MonoBehaviour callBackMono, string onGetExp, string onSeeOffer)
    {
        isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.QueryPopUp;
        
        rootGO.SetActiveRecursively(true);
        trackTextRoot.SetActive(false);
        normalTextRoot.SetActive(false);
        buttonGO.SetActive(false);
        commonLayer.SetActive(false);
        offerWall.SetActive(true);

        targetMono = callBackMono;
        targetRightFunc = onSeeOffer;
        targetLeftFunc = onGetExp; 

        if (RRInput.AnyActiveController())
            FindNextNav();

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }

	/// <summary>
	/// confirmText is literal label text, uppercased, not a language key. When it is null, the
	/// "confirm" entry is used. The left button always reads "cancel" and leads to onCancel.
	/// </summary>
	public void ShowConfirmPopup(string titleText, string bodyText, MonoBehaviour callBackScript, string onConfirm, string onCancel = null, string confirmText=null)
	{
		isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.QueryPopUp;
        rootGO.SetActiveRecursively(true);
		trackTextRoot.SetActiveRecursively(false);
		normalTextRoot.SetActiveRecursively(true);
		offerWall.SetActive(false);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);

		popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
		targetMono = callBackScript;
		targetLeftFunc = onCancel;
		targetRightFunc = onConfirm;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.gameObject.SetActive(false);
		rightButton.gameObject.SetActive(true);
		leftButton.gameObject.SetActive(true);
		priceText.Hide(true);
		costText.Hide(true);
		popupBody2.gameObject.SetActive(false);
        if (confirmText != null)
        {
            rightButton.gameObject.BroadcastMessage("SetTextByForce", confirmText.ToUpper(), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            rightButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("confirm").ToUpper(), SendMessageOptions.DontRequireReceiver);
        }
        leftButton.gameObject.BroadcastMessage("SetTextByForce", Language.Get("cancel").ToUpper(), SendMessageOptions.DontRequireReceiver);
		leftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		rightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        leftButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
		rightButton.gameObject.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);

        if (RRInput.AnyActiveController())
            FindNextNav();

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }

	/// <summary>
	/// Points the panel, the close button and its navigation callback at OnQueuedDone, so closing
	/// moves on through the queue. It sets no callback itself; ShowQueuedPopup assigns it
	/// afterwards.
	/// </summary>
	public void ShowQueuedInfoPopup(string titleText, string bodyText)
	{
		isActive = true;
        isLocked = true;
        m_timeLeft = INPUT_BLOCK;
        currentPopUp = PopupType.InfoPopup;
        rootGO.SetActiveRecursively(true);
		trackTextRoot.SetActiveRecursively(false);
		normalTextRoot.SetActiveRecursively(true);
        if (upgradeRoot != null)
            upgradeRoot.SetActiveRecursively(false);
		offerWall.SetActive(false);

		panelButton.scriptWithMethodToInvoke = this;
		panelButton.methodToInvoke = "OnQueuedDone";
		
		closeButton.methodToInvoke = "OnQueuedDone";
        ChangeNavCallBack(closeButton.gameObject, "OnQueuedDone");
		popupTitle.Text = titleText.ToUpper();
        popupBody.Text = bodyText.ToUpper();
		
		closeButton.gameObject.SetActive(true);
		rightButton.gameObject.SetActive(false);
		leftButton.gameObject.SetActive(false);
		priceText.Hide(true);
		costText.Hide(true);
		popupBody2.gameObject.SetActive(false);
		
		closeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

        if (RRInput.AnyActiveController())
            FindNextNav();

        if (onPopupOpen != null)
        {
            onPopupOpen();
        }
    }

	/// <summary>
	/// Only adds to the queue; nothing is shown until ShowQueuedPopup is called.
	/// </summary>
	public void AddQueuedInfoPopup(string titleText, string bodyText)
	{
		QueuedPopup info = new QueuedPopup(titleText, bodyText);
		queuedInfo.Add(info);
	}

	/// <summary>
	/// Shows the first queued entry and then stores the callback, so ondone is sent only after the
	/// last entry closes. For example, with entries A and B: A shows, closing it shows B, and
	/// closing B finds the queue empty and ends in OnDone, which sends ondone. With an empty queue,
	/// ondone is sent at once.
	/// </summary>
	public void ShowQueuedPopup(MonoBehaviour callBackScript, string ondone)
	{
		if (queuedInfo.Count > 0)
		{
			QueuedPopup info = queuedInfo[0];
			
			queuedInfo.RemoveAt(0);
			ShowQueuedInfoPopup(info.title, info.body);
			
			targetMono = callBackScript;
			tragetDone = ondone;
		}
		else
		{
			if (callBackScript != null && ondone != null)
				callBackScript.SendMessage(ondone, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// With considerTime, a cancelled popup still counts as open for c_blockOnBackDelay seconds.
	/// For example, after a cancel at t=10.0, a call at 10.2 returns true and a call at 10.31
	/// returns false.
	/// </summary>
	public bool IsPopupActive(bool considerTime = false)
	{
		if (considerTime)
			return (isActive || Time.time < m_lastPopupCancelTime + c_blockOnBackDelay);
		else
			return isActive;
	}

	public bool HasQueue()
	{
		return (queuedInfo.Count > 0);
	}
	
	/// <summary>
	/// Reached from the close button or panel of a queued popup, and from OnDone whenever the queue
	/// is not empty.
	/// </summary>
	public void OnQueuedDone()
	{
		if (queuedInfo.Count > 0)
		{
			QueuedPopup info = queuedInfo[0];
			
			queuedInfo.RemoveAt(0);
			ShowQueuedInfoPopup(info.title, info.body);

            UISoundController.GetInstance().PlaySoundById(UISound.OVERLAY_CLOSE);
		}
		else
		{
            // Points the close button's navigation callback back at OnDone before closing, so
            // later popups are not routed into the queue handler.
            ChangeNavCallBack(closeButton.gameObject, "OnDone");
            OnDone();
		}
	}
    /// <summary>
    /// Closes without any callback, sound, cancel time or onPopupDone event. The input lock and
    /// currentNav are left as they are.
    /// </summary>
    public void HidePopup()
    {
        isActive = false;
        currentPopUp = PopupType.NoPopUp;

        panelButton.scriptWithMethodToInvoke = null;
        rootGO.SetActive(false);
    }
	/// <summary>
	/// While entries are queued, closing any popup shows the next entry instead of closing.
	/// SendMessage here requires a receiver, so Unity logs an error if targetMono has no tragetDone
	/// method.
	/// </summary>
	public void OnDone()
	{
        if (HasQueue())
        {
            OnQueuedDone();
            return;
        }

        // Drops the gamepad highlight so the next popup starts its navigation again.
        currentNav = null;
		isActive = false;
        currentPopUp = PopupType.NoPopUp;
        panelButton.scriptWithMethodToInvoke = null;
        closeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

		rootGO.SetActive(false);	
		if (targetMono != null && tragetDone != null)
			targetMono.SendMessage(tragetDone);

        UISoundController.GetInstance().PlaySoundById(UISound.OVERLAY_CLOSE);

        if (onPopupDone != null)
        {
            onPopupDone();
        }
	}
	/// <summary>
	/// Private, but reached by name through the button's methodToInvoke and through OnItemSelect.
	/// Unlike OnCancel, it has no active check, plays no sound and leaves m_lastPopupCancelTime
	/// unchanged.
	/// </summary>
	private void OnConfirm()
	{
		isActive = false;
        currentPopUp = PopupType.NoPopUp;
        currentNav = null;
		rootGO.SetActive(false);
		
		if (targetMono != null && targetRightFunc != null)
			targetMono.SendMessage(targetRightFunc);

        if (onPopupDone != null)
        {
            onPopupDone();
        }
	}
	public void OnCancel()
	{
        // Stops a second cancel, for example from both a button and back input, from repeating the
        // callback and the event.
        if (isActive == false)
            return;

		isActive = false;
        currentPopUp = PopupType.NoPopUp;
        currentNav = null;

		rootGO.SetActive(false);
		// Opens the window in which IsPopupActive(true) still reports a popup, so the same back
		// press is not handled again behind the popup.
		m_lastPopupCancelTime = Time.time;
		if (targetMono != null && targetLeftFunc != null)
			targetMono.SendMessage(targetLeftFunc);

        UISoundController.GetInstance().PlaySoundById(UISound.BACK_SOUND);

        if (onPopupDone != null)
        {
            onPopupDone();
        }
	}

    #endregion
	/// <summary>
	/// Counts the lock down while isLocked is set. When paused, deltaTime is zero, so a fixed 0.033
	/// per frame is used: 0.5 takes about 16 frames. At 60 fps it subtracts 2×deltaTime twice,
	/// about 0.067 per frame, which unlocks after about 8 frames, or 0.13 seconds.
	/// </summary>
	public override void Update()
	{
		if (isLocked)
		{
            if (Time.timeScale == 0)
            {
                m_timeLeft -= 0.033f;
            }
            else
            {
                m_timeLeft -= Time.deltaTime * 2;
            }
		    
            m_timeLeft -= Time.deltaTime * 2;
		    
            if (m_timeLeft < 0)
		    {
		        isLocked = false;
		        // Runs once per lock, because isLocked is cleared in the same step.
		        UIManager.instance.UnlockInput(false);
		    }
		}
	}
	/// <summary>
	/// Drops every stored callback so closing a later popup sends nothing to an old receiver. The
	/// queue and the visibility are not changed.
	/// </summary>
	public void Cleanup()
	{
		targetMono = null;
		targetLeftFunc = null;
		targetRightFunc = null;	
		tragetDone = null;
	}

    /// <summary>
    /// True exactly while a popup is active; the cancel time window is ignored.
    /// </summary>
    protected override bool CanBeActiveNav()
    {
        bool isActive = true;
        return  IsPopupActive(false) == isActive;
    }
	/// <summary>
	/// Activates the highlighted button by method name. When paused, it calls at once through
	/// SendMessage, because Invoke runs on scaled time and would not fire. Otherwise it waits 0.2
	/// seconds.
	/// </summary>
	private void OnItemSelect()
	{
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            
            if (currentPopUp == PopupType.NoPopUp )
            {
                if(!closeButton.IsHidden())
                {
                    if (Time.timeScale <= 0)
                    {
                        SendMessage("OnDone");
                    }
                    else
                    {
                        Invoke("OnDone", 0.2f);
                    }
                }
            }
            else if(currentNav!=null)
            {
                Debug.Log(currentNav.callBack);
                if (Time.timeScale <= 0)
                {
                    SendMessage(currentNav.callBack);
                }
                else
                {
                    Invoke(currentNav.callBack, 0.2f);
                }
            }
        }
	}

    /// <summary>
    /// Moves the highlight from the current button to its neighbour in the given direction. If
    /// there is no neighbour, the highlight stays where it is.
    /// </summary>
    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            UIButtonNavigation NextNav = GetNavigationObject(currentNav.owner, direction);

            if (NextNav != null)
            {
                SetUIControlState(currentNav.owner, false);
                currentNav = NextNav;
                SetUIControlState(currentNav.owner, true);

            }
            else
            {
                Debug.Log("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
            }
        }
    }
	/// <summary>
	/// Back input closes info popups through OnDone, which also moves on through the queue and
	/// sends the done callback. Any other popup is cancelled through OnCancel, so back acts as
	/// "no".
	/// </summary>
	public void OnBack()
	{
		if(isActive)
		{
			if(currentPopUp == PopupType.InfoPopup)
			{
				OnDone();
			}
			else
			{
				OnCancel();
			}
		}
	}
}
