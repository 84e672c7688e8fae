/*
 * Drives a text-input dialog built from a resolution- and language-specific prefab: Awake loads
 * and wires it, ShowInputHandler fills its texts and opens it, and HideInputHandler, OnConfirm or
 * OnCancel closes it. The entered text lives in m_givenValue, which keyboard polling in
 * FixedUpdate updates with spaces stripped and length cut to characterLimit. Confirm and cancel
 * send named messages to scriptToInvoke, with confirm passing the text, and then raise
 * onInputDone. isInit doubles as the open flag: Update and LateUpdate do nothing while it is
 * false, and Initialize skips its wiring while it is true.
 */
using System;
using UnityEngine;

public class UIInputController : UIBase
{
    // EVENTS.
    public delegate void InputEventHandler();
    /// <summary>
    /// onInputDone fires after either confirm or cancel has closed the dialog; onInputOpen fires at
    /// the start of ShowInputHandler, before the texts are reset.
    /// </summary>
    public event InputEventHandler onInputDone;
    public event InputEventHandler onInputOpen;

    /// <summary>
    /// Receives the confirmMethod and cancelMethod messages; a null script or an empty method name
    /// skips the message.
    /// </summary>
    public MonoBehaviour scriptToInvoke;
    public string confirmMethod = string.Empty;
    public string cancelMethod = string.Empty;
    public string titleText = string.Empty;
    public string descText = string.Empty;
    public string defaultText = "NAME";
    public SpriteText.Anchor_Pos anchor = SpriteText.Anchor_Pos.Middle_Left;
    /// <summary>
    /// Maximum length kept from keyboard input after spaces are removed; longer text is truncated.
    /// </summary>
    public int characterLimit = 100;

    private SpriteText m_titleText;
    private SpriteText m_descText;
    private SpriteText m_inputText;
    private UIButton m_cancelBtn;
    private UIButton m_confirmBtn;
    private UIButtonExtention m_cancelBtnExt;
    private UIButtonExtention m_confirmBtnExt;
    private string m_givenValue = string.Empty;
    /// <summary>
    /// Lets LateUpdate write defaultText into the input field only once, on the first frame after
    /// initialization.
    /// </summary>
    private bool m_titleInitialized = false;
    private bool isTakingUsername = false;
    private RRControllerKeyboard m_tempKeyboard;
    private bool openKeyBoard = false;
    private TouchScreenKeyboard keyboard;

    /// <summary>
    /// Static, so a true value set from anywhere is consumed by the first initialized instance
    /// whose Update runs; that instance clears it before calling OnConfirm.
    /// </summary>
    public static bool doConfirm = false;

    // ===============
    // UNITY METHODS.
    // ===============

    public override void Start()
    {

        RRCore.Instance.onScreenResize += OnScreenResize;
    }

    public override void Awake()
    {
        InitPrefab();
        minWidthRatio = 0.5f;
    }

    //-------------------------------------------------
    private void InitPrefab()
    {
        if (prefabGO == null)
        {
            // Only the resources loader type creates the prefab here; any other loader type leaves
            // prefabGO null.
            eUIResourceLoader loaderSource = CONST.UI_LOADER_TYPE;

            switch (loaderSource)
            {
                case eUIResourceLoader.RESOURCES:
                    CreateFromResources();
                    break;
            }
        }
    }

    //-------------------------------------------------
    protected override void CreateFromResources()
    {
        // The path joins the base path, "PROFILE_INPUT_", the resolution text and the language
        // suffix, so each resolution and language needs its own prefab.
        string uiToLoad = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "PROFILE_INPUT_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        prefabGO = GameObject.Instantiate(Resources.Load(uiToLoad)) as GameObject;
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1f);
        Initialize();
    }

    //-------------------------------------------------
    public override void Initialize()
    {
        if (isInit)
        {
            return;
        }

        GameObject go = null;

        // CANCEL.
        go = prefabGO.transform.FindChild("UIButtonLayer/UICancelBtn").gameObject;
        m_cancelBtn = go.GetComponent<UIButton>();
        m_cancelBtnExt = go.GetComponent<UIButtonExtention>();

        // The buttons call back by method name, so OnCancel, OnConfirm and OnOpenKeyboard must
        // keep these exact names.
        m_cancelBtn.scriptWithMethodToInvoke = this;
        m_cancelBtn.methodToInvoke = "OnCancel";

        var m_cancelNavItem = go;

        // CONFIRM.
        go = prefabGO.transform.FindChild("UIButtonLayer/UIConfirmBtn").gameObject;
        m_confirmBtn = go.GetComponent<UIButton>();
        m_confirmBtnExt = go.GetComponent<UIButtonExtention>();

        m_confirmBtn.scriptWithMethodToInvoke = this;
        m_confirmBtn.methodToInvoke = "OnConfirm";

        var m_confirmNavItem = go;

        // INPUT.
        go = prefabGO.transform.FindChild("UICommonLayer/UIInputBar").gameObject;
        UIButton m_inputBtn = go.GetComponent<UIButton>();
        m_inputBtn.scriptWithMethodToInvoke = this;
        m_inputBtn.methodToInvoke = "OnOpenKeyboard";

        // INPUT TEXT.
        go = prefabGO.transform.FindChild("UITextLayer/UITextInput").gameObject;
        m_inputText = go.GetComponent<SpriteText>();
        m_inputText.Text = string.Empty;

        // TITLE TEXT //
        go = prefabGO.transform.FindChild("UITextLayer/UITextTitle").gameObject;
        m_titleText = go.GetComponent<SpriteText>();
        m_titleText.Text = titleText.ToUpper();

        // DESC TEXT //
        go = prefabGO.transform.FindChild("UITextLayer/UITextDesc").gameObject;
        m_descText = go.GetComponent<SpriteText>();
        m_descText.Text = descText.ToUpper();

        // DEFAULT VALUE //
        m_givenValue = defaultText;

        isInit = true;

        // Registers the two buttons as navigation neighbours of each other; the callback name is
        // what OnItemSelect later sends through SendMessage.
        AddNavButton(m_confirmNavItem, new GameObject[] { m_cancelNavItem }, null, null, null, "OnConfirm", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(m_cancelNavItem, null, new GameObject[] { m_confirmNavItem }, null, null, "OnCancel", NavigationAction.HighLightItem, NavigationAction.HighLightItem);

        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }

        // Parented and then hidden, so the dialog stays closed until ShowInputHandler opens it.
        prefabGO.transform.parent = transform;

        HideInputHandler();
    }

    public bool IsActive()
    {
        return prefabGO.activeSelf;
    }

    //-------------------------------------------------

    private void ReInitialize()
    {
        // Marks the dialog open so that Update and LateUpdate run and confirm can be handled.
        isInit = true; //just quick fix so it doesn't call any Initialize() stuff again!
        prefabGO.SetActive(true);

        m_titleText.Text = titleText.ToUpper();
        m_descText.Text = descText.ToUpper();
        m_inputText.Text = defaultText.ToUpper();
        m_givenValue = defaultText;
        // Requests the keyboard, so the next FixedUpdate opens it as soon as the dialog is shown.
        openKeyBoard = true;

    }

    //-------------------------------------------------
    private void OnTextChange(string text)
    {
        m_givenValue = text;
    }

    //-------------------------------------------------
    protected override void OnEnableImpl()
    {
        // These three bindings must match the unbinds in OnDisableImpl one for one, or the
        // handlers stay bound after the dialog is disabled.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
    }

    //-------------------------------------------------
    protected override void OnDisableImpl()
    {
        RRInput.Instance.UnbindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.UnbindOkEvent(OnItemSelect);
        RRInput.Instance.UnbindUpdateEvent(OnXperiaUpdate);
    }

    //-------------------------------------------------
    void OnItemSelect()
    {
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Invokes the highlighted button's callback by name, for example "OnConfirm".
            SendMessage(currentNav.callBack);
        }
    }

    //-------------------------------------------------
    void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (navButtonList.Count > 0)
        {
            if (CanUseCaurrentNav && CanBeActiveNav())
            {
                UIButtonNavigation m_navigationObject = GetNavigationObject(currentNav.owner, direction);

                if (m_navigationObject != null)
                {
                    // The old item is unhighlighted before the new one is highlighted; with no
                    // neighbour in that direction, the highlight stays where it is and only a log
                    // line is printed.
                    SetUIControlState(currentNav.owner, false);

                    currentNav = m_navigationObject;

                    SetUIControlState(currentNav.owner, true);
                }
                else
                {
                    print("OnChangeNavigation -> " + direction.ToString() + " no Nav!");
                }
            }
        }
    }

    //-------------------------------------------------
    void UpdateKeyboard()
    {
        //HID NEEDS THIS CONDITION !!
        bool isGamePadUsed = true;

        // With isGamePadUsed fixed at true, the keyboard opens whenever openKeyBoard is set, and
        // only once per request.
        if (isGamePadUsed && openKeyBoard)
        {
            openKeyBoard = false; //opens only once!
            if (m_inputText != null)
            {
                m_inputText.Text = m_givenValue.ToUpper();
            }

            // Opens with the current value as the starting text.
            keyboard = TouchScreenKeyboard.Open(m_givenValue, TouchScreenKeyboardType.ASCIICapable);
        }

        // Runs on every FixedUpdate while keyboard.done stays true, so the value is reprocessed
        // each tick. For example, "my name" with a limit of 5 becomes "myname" and then "mynam".
        if (keyboard != null && keyboard.done)
        {
            m_givenValue = keyboard.text.Replace(" ", "");
           
            if (m_givenValue.Length > characterLimit)
            {
                m_givenValue = m_givenValue.Substring(0, characterLimit);
            }

            if (m_inputText != null)
            {
                m_inputText.Text = m_givenValue.ToUpper();
            }
        }
    }


    public void FixedUpdate()
    {
      
        UpdateKeyboard();
    }

    public override void Update()
    {
        if (!isInit)
        {
            return;
        }

        if (doConfirm)
        {
            doConfirm = false;

            OnConfirm();
        }
    }

    //-------------------------------------------------
    void LateUpdate()
    {
        if (!isInit)
        {
            return;
        }

        if (!m_titleInitialized)
        {
            m_titleInitialized = true;

            // Overrides the empty text set by Initialize with defaultText on the first initialized
            // frame.
            m_inputText.Text = defaultText.ToUpper();
        }
    }

    public void OnCancel()
    {

        // Both closing paths reset OnlyNavWithArrows on the keyboard controller, if one exists.
        RRControllerKeyboard controllerKeyboard = RRInput.Instance.GetController(RRControllerBase.eControllerType.Keyboard) as RRControllerKeyboard;

        if (controllerKeyboard != null)
        {
            controllerKeyboard.OnlyNavWithArrows = false;
        }

        UISoundController.GetInstance().PlaySoundById(UISound.BACK_SOUND);
        if (scriptToInvoke != null && cancelMethod != string.Empty)
        {
            // The cancel message carries no argument; DontRequireReceiver keeps a missing method
            // from raising an error.
            scriptToInvoke.SendMessage(cancelMethod, SendMessageOptions.DontRequireReceiver);
        }
        // The dialog is marked closed and hidden before onInputDone fires, so the handlers see it
        // closed.
        isInit = false;

        prefabGO.SetActive(false);

        if (onInputDone != null)
        {
            onInputDone();
        }
    }

    //-------------------------------------------------
    void OnConfirm()
    {
        RRControllerKeyboard controllerKeyboard = RRInput.Instance.GetController(RRControllerBase.eControllerType.Keyboard) as RRControllerKeyboard;

        if (controllerKeyboard != null)
        {
            controllerKeyboard.OnlyNavWithArrows = false;
        }

        doConfirm = false;

        UISoundController.GetInstance().PlaySoundById(UISound.SELECTION_SOUND);

        if (scriptToInvoke != null && confirmMethod != string.Empty)
        {
            // Sends the raw m_givenValue rather than the upper-cased display text.
            scriptToInvoke.SendMessage(confirmMethod, m_givenValue, SendMessageOptions.DontRequireReceiver);
        }

        isInit = false;

        prefabGO.SetActive(false);

        if (onInputDone != null)
        {
            onInputDone();
        }
    }

    //-------------------------------------------------
    void OnOpenKeyboard()
    {
        UISoundController.GetInstance().PlaySoundById(UISound.TOGGLE_SOUND);
        openKeyBoard = true;
    }

    //-------------------------------------------------
    void OnKeyboardDone(string inputValue)
    {
        m_givenValue = inputValue;
        // Re-enables both buttons once a keyboard result arrives.
        m_cancelBtn.controlIsEnabled = true;
        m_confirmBtn.controlIsEnabled = true;
    }

    //-------------------------------------------------
    public void ShowInputHandler(string cancelText, string confirmText)
    {
        // Button labels are always shown in upper case.
        m_cancelBtnExt.SetTextByForce(cancelText.ToUpper());
        m_confirmBtnExt.SetTextByForce(confirmText.ToUpper());

        if (onInputOpen != null)
        {
            onInputOpen();
        }

        // Runs after onInputOpen, so handlers can change titleText, descText or defaultText before
        // they are applied.
        ReInitialize();

        // RESETS NAV.
        if (RRInput.AnyActiveController())
        {
            // Clears the old highlight and then picks a fresh navigation item when a controller is
            // active.
            ItemDeselect();
            FindNextNav();
        }
    }

    //-------------------------------------------------
    public void HideInputHandler()
    {
        // Hides the dialog without sending any message or raising onInputDone.
        isInit = false;
        prefabGO.SetActive(false);
    }
}
