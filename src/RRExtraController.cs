/*
 * Drives the extras menu, which has three tabs (partners, soundtrack and credits), each a child
 * panel of the loaded prefab. Initialize finds the panels, wires each button's click to a method
 * here by name, builds the controller navigation graph and opens the partners tab. SyncOptions
 * switches the active tab, and Update scrolls the credits only while that tab is shown. Partner
 * and band buttons store a link in m_selectedURL and show a popup whose confirm callback opens it.
 * Navigation and OK events arrive from RRInput; the popup open and done hooks save and restore the
 * highlighted item around each popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RRExtraController : UIBase
{
    /// <summary>
    /// Vertical world-space spacing between the first two credit placeholder rows; InitCredits
    /// stacks the generated rows at this spacing, and a third of it is the fade window.
    /// </summary>
    private float m_creditDistance;
    /// <summary>
    /// Vertical distance from the first placeholder row to the last one found, used as the height
    /// of the visible credits area and as the bottom fade edge.
    /// </summary>
    private float m_creditMaxDistance;
    /// <summary>
    /// Upper limit for m_curCreditsOffset, so the list can scroll only far enough to bring its last
    /// row into the visible area.
    /// </summary>
    private float m_creditMaxMoveDistance;

    /// <summary>
    /// Pointer position from the previous frame of a drag; Vector3.zero marks that no drag was in
    /// progress, so the first contact frame only records a position and does not move the list.
    /// </summary>
    private Vector3 m_lastCreditsCursorPos = Vector3.zero;
    /// <summary>
    /// Screen-space rectangle around the credits panel; a mouse press or touch counts as a drag
    /// only inside it.
    /// </summary>
    private Rect m_creditsMoveRect = new Rect(0f, 0f, 0f, 0f);

    private GameObject m_creditGO;
    private GameObject m_partnerGO;
    private GameObject m_soundFXGO;
    private GameObject m_backGO;

    private SpriteText m_titleText;
    private UIStateToggleBtn m_creditBtn;
    private UIStateToggleBtn m_partnerBtn;
    private UIStateToggleBtn m_soundBtn;

    private GameObject m_rootCredits;
    /// <summary>
    /// World position of the credits root when it was created; the scroll offset is always added to
    /// this base, not to the current position.
    /// </summary>
    private Vector3 m_rootCreditsInitPos = Vector3.zero;
    /// <summary>
    /// World position of the first placeholder row, the top edge above which rows fade out.
    /// </summary>
    private Vector3 m_topLeftCredits = Vector3.zero;
    /// <summary>
    /// Current scroll amount, kept within 0 to m_creditMaxMoveDistance by dragging and driving the
    /// root upward as it grows.
    /// </summary>
    private float m_curCreditsOffset;
    /// <summary>
    /// Set once the credit rows are built, so InitCredits runs only once and UpdateCredits does
    /// nothing before then.
    /// </summary>
    private bool isCreditsInit;
    /// <summary>
    /// Seconds since the last drag or direction change; auto-scroll starts only after
    /// idleTimeBeforeMove.
    /// </summary>
    private float idleTime;
    /// <summary>
    /// Auto-scroll direction: true raises the offset toward its maximum, false lowers it toward
    /// zero; it flips at each end.
    /// </summary>
    private bool creditPingPong;
    /// <summary>
    /// Eased auto-scroll speed, reset to 0 at each end so scrolling starts again smoothly.
    /// </summary>
    private float curMoveSpeed;
    private const float idleTimeBeforeMove = 3.0f;
    private const float moveSpeed = 0.5f;
    /// <summary>
    /// The tab last chosen through SyncOptions; Update reads it to decide whether to scroll the
    /// credits.
    /// </summary>
    private eExtraStat m_currentState;
    /// <summary>
    /// Highlighted navigation item saved when a popup opens, so focus can go back to it when the
    /// popup closes.
    /// </summary>
    private UIButtonNavigation m_lastSelectedNav;

    private UIButton m_termsBtn;

    /// <summary>
    /// Sponsor label last picked from a partner logo, sent as the analytics parameter.
    /// </summary>
    string sponsor = string.Empty;
    /// <summary>
    /// Link shared by the partner and band handlers; the popup callback opens whatever was stored
    /// last.
    /// </summary>
    string m_selectedURL = string.Empty;
    
    public RRExtraController() { }
    
    public override void Awake()
    {
        // The prefab name must be set before base.Awake, which uses it to load the menu layout.
        prefabName = "EXTRA";
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Builds the whole menu once the prefab is loaded: it finds the three tab panels, configures
    /// profile text and buttons, and opens the partners tab.
    /// </summary>
    public override void Initialize()
    {
        Debug.Log("override -> Initialize");
        base.Initialize();

        // These three panels must be found first, because ConfigButtons and ConfigSound look up
        // logos and bands inside them.
        m_creditGO = prefabGO.transform.FindChild("CREDITS_TAB").gameObject;
        m_partnerGO = prefabGO.transform.FindChild("PARTNERS_TAB").gameObject;
        m_soundFXGO = prefabGO.transform.FindChild("SOUND_TAB").gameObject;

        // The order matters: ConfigButtons sets m_backGO and m_soundBtn, which ConfigSound then
        // uses as navigation targets.
        ConfigProfile();
        ConfigButtons();
        ConfigPartners();
        ConfigSound();
        // Partners is the starting tab; the credits rows are not built until that tab is first
        // opened.
        SyncOptions(eExtraStat.partner);

        // With a gamepad-style controller active, a first item is highlighted right away so
        // navigation has a starting point.
        if (RRInput.AnyActiveController())
        {
            FindNextNav();
        }
    }

    /// <summary>
    /// Each subscription here is paired with an unsubscribe in OnDisableImpl; keeping the pairs
    /// matched stops handlers from stacking up when the menu is enabled again.
    /// </summary>
    protected override void OnEnableImpl()
    {
        PopUpController.onPopupDone += OnPopupDone;
        PopUpController.onPopupOpen += OnPopupOpen;

        // Directional input moves the highlight, OK activates it, and both cancel and the device
        // back key go to OnBack.
        RRInput.Instance.BindNavigateEvent(OnChangeNavigation);
        RRInput.Instance.BindOkEvent(OnItemSelect);
        RRInput.Instance.BindUpdateEvent(OnXperiaUpdate);
        RRInput.Instance.BindCancelEvent(OnBack);
        RRInput.Instance.BindDeviceBackEvent(OnBack);
    }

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
    /// Restores controller focus after a popup closes. It returns to the item saved by OnPopupOpen,
    /// or searches for one if nothing was saved.
    /// </summary>
    private void OnPopupDone()
    {
        if (RRInput.AnyActiveController())
        {
            if (m_lastSelectedNav != null)
            {
                SetNavBy(m_lastSelectedNav.owner);
            }
            else
            {
                FindNextNav();
            }
        }
    }

    private void OnPopupOpen()
    {
        // The highlight is saved before it is cleared, so OnPopupDone can put it back.
        m_lastSelectedNav = currentNav;
        ItemDeselect();
    }

    /// <summary>
    /// Activates the highlighted item with the OK button. It skips the action while the XAML
    /// override flag is set or while navigation is not allowed.
    /// </summary>
    private void OnItemSelect()
    {
        if (UIManager.instance.m_isXamlOverride) return;
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            // Sliders do nothing on OK; they are changed with left and right in OnChangeNavigation
            // instead.
            UISlider tempslider = currentNav.owner.GetComponent<UISlider>();
            UIButtonGesture gestureBtn = currentNav.owner.GetComponent<UIButtonGesture>();

            if (tempslider == null)
            {
                if (gestureBtn)
                {
                    // Gesture buttons step to their next item and keep their hover look instead of
                    // running a callback.
                    currentNav.owner.SendMessage("NextItem", SendMessageOptions.DontRequireReceiver);
                    currentNav.owner.SendMessage("SetHover", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Runs the method named by the nav entry's callback string through
                    // SendMessage, so each callback passed to AddNavButton must match a method
                    // name in this class.
                    SendMessage(currentNav.callBack);
                }
            }
        }
    }

    /// <summary>
    /// Moves the highlight with directional input. A slider uses left and right to change its value
    /// by 0.1 and keeps focus; any other item hands focus to the neighbour that GetNavigationObject
    /// resolves.
    /// </summary>
    private void OnChangeNavigation(RRInput.eInputNavigation direction)
    {
        if (UIManager.instance.m_isXamlOverride) return;
        if (CanUseCaurrentNav && CanBeActiveNav())
        {
            if (navButtonList.Count > 0)
            {
                // The target is resolved before the slider check, but it is only used when focus
                // actually moves.
                UIButtonNavigation newCurrentNav = GetNavigationObject(currentNav.owner, direction);
                
                UISlider tempslider = currentNav.owner.GetComponent<UISlider>();
                if (tempslider != null)
                {
                    if (direction == RRInput.eInputNavigation.Left ||
                        direction == RRInput.eInputNavigation.Right)
                    {
                        // Each press steps the slider by 0.1, so ten presses cross a 0 to 1 range.
                        if (direction == RRInput.eInputNavigation.Left)
                        {
                            tempslider.gameObject.SendMessage("ChangeSliderValueBy", -0.1f, SendMessageOptions.DontRequireReceiver);
                        }
                        else
                        {
                            tempslider.gameObject.SendMessage("ChangeSliderValueBy", 0.1f, SendMessageOptions.DontRequireReceiver);
                        }
                        // Returning here keeps focus on the slider.
                        return;
                    }
                }

                // When focus moves, the old item is put back to its normal look first and the new
                // item is highlighted afterwards.
                if (newCurrentNav != null)
                {
                    //### Set Prev
                    UIStateToggleBtn uiStateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                    UISlider uiSlider = currentNav.owner.GetComponent<UISlider>();

                    if (uiStateBtn)
                    {
                        Debug.Log(currentNav.callBack);
                        // A toggle whose callback contains "switchto" stays ON when leaving it
                        // only if its name matches the current language, so the active choice
                        // remains marked.
                        if (currentNav.callBack.ToLower().Contains("switchto"))
                        {
                            if (uiStateBtn.name != Language.CurrentLanguage().ToString())
                            {
                                uiStateBtn.SetToggleState("OFF");
                            }
                        }
                    }
                    else if (uiSlider)
                    {
                        // Slider highlight lives on a child object named after the slider plus " -
                        // Knob"; it must exist or the lookup throws.
                        GameObject tempSelectBar = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
                        tempSelectBar.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
                    }
                    else
                    {
                        SetUIControlState(currentNav.owner, false);
                    }

                    //### Set Current
                    currentNav = newCurrentNav;
                    // From here on currentNav refers to the newly focused item.
                    UIStateToggleBtn newStateBtn = currentNav.owner.GetComponent<UIStateToggleBtn>();
                    UISlider newSlider = currentNav.owner.GetComponent<UISlider>();
                    if (newStateBtn)
                    {
                        Debug.Log(currentNav.callBack);
                        
                        // A "switchto" toggle is turned ON on hover; the previous toggle is turned
                        // back ON if it stands for the current language.
                        if (currentNav.callBack.ToLower().Contains("switchto"))
                        {
                            newStateBtn.SetToggleState("ON");
                            
                            // uiStateBtn still holds the previously focused toggle, checked again
                            // after the new one has been switched on.
                            if (uiStateBtn != null && uiStateBtn.name == Language.CurrentLanguage().ToString())
                            {
                                uiStateBtn.SetToggleState("ON");
                            }
                        }
                        else if (uiStateBtn)
                        {
                            // Moving from one toggle button onto another non-language toggle runs
                            // the new one at once. For example, moving from the partners tab
                            // button to the sound tab button switches the tab without pressing OK.
                            OnItemSelect();
                        }
                    }
                    else if (newSlider)
                    {
                        GameObject tempSelectBar = currentNav.owner.transform.Find(currentNav.owner.name + " - Knob").gameObject;
                        tempSelectBar.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.OVER);
                    }
                    else
                    {
                        SetUIControlState(currentNav.owner, true);
                    }
                }
                else
                {
                    // No neighbour exists in that direction, so focus stays where it is.
                    print("OnChangeNavigation -> " + direction.ToString() + " no Nav!" + currentNav.owner.name);
                }
            }
        }
    }

    /// <summary>
    /// Fills the profile header with the player's money and name and caches the title text that
    /// SyncOptions rewrites on each tab change.
    /// </summary>
    private void ConfigProfile()
    {
        GameObject tempGO = null;
        SpriteText tempText = null;

        tempGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextCashValue").gameObject;
        tempText = tempGO.GetComponent<SpriteText>();
        // "N0" formats the money with group separators and no decimals, for example 1234567 as
        // 1,234,567 in an English culture.
        tempText.Text = GameManager.Instance.Player.Money.ToString("N0");

        tempGO = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/PROFILE_INFO/UITextNameValue").gameObject;
        tempText = tempGO.GetComponent<SpriteText>();
        tempText.Text = GameManager.Instance.Player.Name;

        m_titleText = prefabGO.transform.FindChild("UICommonLayer/UITextLayer/UITitleText").gameObject.GetComponent<SpriteText>();
    }

    /// <summary>
    /// Wires the bottom-bar and tab buttons to their handlers and registers the navigation graph
    /// that links tabs, logos and the back button.
    /// </summary>
    private void ConfigButtons()
    {
        GameObject tempGO = null;
        UIButton tempBtn = null;

        tempGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UILeftArrowBtn").gameObject;
        tempBtn = tempGO.GetComponent<UIButton>();
        // The UI button calls methodToInvoke by name on scriptWithMethodToInvoke, so this string
        // must match a method in this class.
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnBack";
        m_backGO = tempGO;

        tempGO = prefabGO.transform.FindChild("UICommonLayer/UIBotBar/UIRightArrowBtn").gameObject;
        tempBtn = tempGO.GetComponent<UIButton>();
        // The right arrow is hidden because this menu has no next page.
        tempBtn.Hide(true);

        tempGO = prefabGO.transform.FindChild("UIButtonLayer/UICreditsBtn").gameObject;
        m_creditBtn = tempGO.GetComponent<UIStateToggleBtn>();
        m_creditBtn.scriptWithMethodToInvoke = this;
        m_creditBtn.methodToInvoke = "OnCreditOption";

        tempGO = prefabGO.transform.FindChild("UIButtonLayer/UIPartnerBtn").gameObject;
        m_partnerBtn = tempGO.GetComponent<UIStateToggleBtn>();
        m_partnerBtn.scriptWithMethodToInvoke = this;
        m_partnerBtn.methodToInvoke = "OnPartnerOption";

        tempGO = prefabGO.transform.FindChild("UIButtonLayer/UISoundBtn").gameObject;
        m_soundBtn = tempGO.GetComponent<UIStateToggleBtn>();
        m_soundBtn.scriptWithMethodToInvoke = this;
        m_soundBtn.methodToInvoke = "OnSoundOption";

        // Logos and bands are looked up in their panels here only to use them as navigation
        // neighbours; their click handlers are set in ConfigPartners and ConfigSound.
        GameObject logo1 = m_partnerGO.transform.FindChild("LOGOS/LOGO1").gameObject;
        GameObject logo2 = m_partnerGO.transform.FindChild("LOGOS/LOGO2").gameObject;
        GameObject logo4 = m_partnerGO.transform.FindChild("LOGOS/LOGO4").gameObject;
        GameObject logo6 = m_partnerGO.transform.FindChild("LOGOS/LOGO6").gameObject;
        GameObject band4 = m_soundFXGO.transform.FindChild("BANDS/BAND4").gameObject;
        GameObject band3 = m_soundFXGO.transform.FindChild("BANDS/BAND3").gameObject;

        // Each call gives an item, four arrays of neighbour candidates, the callback used by
        // OnItemSelect and two navigation actions. The back button's only non-null list names one
        // item from each tab: logo1, band3 and the credits button.
        AddNavButton(m_backGO, null, null, new GameObject[3] { logo1, band3, m_creditBtn.gameObject }, null, "OnBack", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        // Tab buttons link to each other and to a logo, and the callback strings repeat the
        // handler names that were set on the buttons above.
        AddNavButton(m_partnerBtn.gameObject, null, new GameObject[1] { m_soundBtn.gameObject }, null, new GameObject[1] { logo2 }, "OnPartnerOption", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(m_soundBtn.gameObject, new GameObject[1] { m_partnerBtn.gameObject }, new GameObject[1] { m_creditBtn.gameObject }, null, new GameObject[1] { band4 }, "OnSoundOption", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(m_creditBtn.gameObject, new GameObject[1] { m_soundBtn.gameObject }, null, null, new GameObject[1] { m_backGO }, "OnCreditOption", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(logo1, null, new GameObject[1] { logo6 }, new GameObject[1] { logo4 }, new GameObject[1] { m_backGO }, "OnLogo1", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(logo2, new GameObject[1] { logo4 }, null, new GameObject[1] { m_partnerBtn.gameObject }, new GameObject[1] { logo6 }, "OnLogo2", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(logo4, null, new GameObject[1] { logo2 }, new GameObject[1] { m_partnerBtn.gameObject }, new GameObject[1] { logo1 }, "OnLogo4", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(logo6, new GameObject[1] { logo1 }, null, new GameObject[1] { logo2 }, new GameObject[1] { m_backGO }, "OnLogo6", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    /// <summary>
    /// Sets the click handlers for logos 1, 2, 4 and 6; these are the four logos that ConfigButtons
    /// puts in the navigation graph.
    /// </summary>
    private void ConfigPartners()
    {
        UIButton tempBtn;

        GameObject logo1 = m_partnerGO.transform.FindChild("LOGOS/LOGO1").gameObject;
        tempBtn = logo1.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnLogo1";

        GameObject logo2 = m_partnerGO.transform.FindChild("LOGOS/LOGO2").gameObject;
        tempBtn = logo2.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnLogo2";
        
        GameObject logo4 = m_partnerGO.transform.FindChild("LOGOS/LOGO4").gameObject;
        tempBtn = logo4.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnLogo4";

        GameObject logo6 = m_partnerGO.transform.FindChild("LOGOS/LOGO6").gameObject;
        tempBtn = logo6.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnLogo6";
    }

    /// <summary>
    /// Sets click handlers for the four band buttons and adds them to the navigation graph.
    /// m_backGO and m_soundBtn must already be set by ConfigButtons.
    /// </summary>
    private void ConfigSound()
    {
        UIButton tempBtn;

        GameObject band1 = m_soundFXGO.transform.FindChild("BANDS/BAND1").gameObject;
        tempBtn = band1.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnBand1Click";

        GameObject band2 = m_soundFXGO.transform.FindChild("BANDS/BAND2").gameObject;
        tempBtn = band2.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnBand2Click";

        GameObject band3 = m_soundFXGO.transform.FindChild("BANDS/BAND3").gameObject;
        tempBtn = band3.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnBand3Click";

        GameObject band4 = m_soundFXGO.transform.FindChild("BANDS/BAND4").gameObject;
        tempBtn = band4.GetComponent<UIButton>();
        tempBtn.scriptWithMethodToInvoke = this;
        tempBtn.methodToInvoke = "OnBand4Click";

        AddNavButton(band1, new GameObject[1] { band3 }, null, new GameObject[1] { band4 }, new GameObject[1] { m_backGO }, "OnBand1Click", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(band2, null, new GameObject[1] { band4 }, new GameObject[1] { m_soundBtn.gameObject }, new GameObject[1] { band3 }, "OnBand2Click", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(band3, null, new GameObject[1] { band1 }, new GameObject[1] { band2 }, new GameObject[1] { m_backGO }, "OnBand3Click", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
        AddNavButton(band4, new GameObject[1] { band2 }, null, new GameObject[1] { m_soundBtn.gameObject }, new GameObject[1] { band1 }, "OnBand4Click", NavigationAction.HighLightItem, NavigationAction.HighLightItem);
    }

    /// <summary>
    /// Builds the scrolling credits list once. It creates one row per attribution and value pair,
    /// copying text settings from the placeholder row, then hides the placeholders and measures the
    /// scroll range.
    /// </summary>
    private void InitCredits()
    {
        // Later switches to the credits tab reuse the rows built the first time.
        if (isCreditsInit) return;
        isCreditsInit = true;

        // Requires active scene objects named 1_CREDIT and 2_CREDIT; GameObject.Find skips
        // inactive objects and returns null, and the position read then throws.
        GameObject firstGO = GameObject.Find(1 + "_CREDIT");
        m_topLeftCredits = firstGO.transform.position;
        m_creditDistance = Mathf.Abs((GameObject.Find(2 + "_CREDIT").transform.position - firstGO.transform.position).y);

        GameObject baseAttrib = firstGO.transform.Find("ATTRIB").gameObject;
        TextMesh attribTM = baseAttrib.GetComponent<TextMesh>();
        SpriteText attribSpText = baseAttrib.GetComponent<SpriteText>();
        RRTextController attribRRController = baseAttrib.GetComponent<RRTextController>();

        GameObject baseValue = firstGO.transform.Find("VALUE").gameObject;
        TextMesh valueTM = baseValue.GetComponent<TextMesh>();
        SpriteText valueSpText = baseValue.GetComponent<SpriteText>();
        RRTextController valueRRController = baseValue.GetComponent<RRTextController>();

        // The horizontal gap between the placeholder's attribution and value columns becomes the
        // wrap width for both generated texts.
        float attribArea = Mathf.Abs((baseValue.transform.position - baseAttrib.transform.position).x);

        // A new GameObject starts at the world origin, and reparenting keeps its world position,
        // so the recorded base is the root's position after parenting.
        m_rootCredits = new GameObject("CREDITS_ROOT");
        m_rootCredits.transform.parent = m_creditGO.transform.FindChild("UIDevelopedPanel/UITextLayer");
        m_rootCreditsInitPos = m_rootCredits.transform.position;

        string creditText = Language.Get("credits_total");
        // The localized text is split on '|' into alternating attribution and value pieces. Five
        // pieces give 5 / 2 = 2 rows, and the fifth piece is not shown.
        string[] creditData = creditText.Split('|');
        for (int i = 0; i < creditData.Length / 2; i++)
        {
            GameObject newCreditGo = new GameObject("CREDIT_" + i);
            newCreditGo.transform.parent = m_rootCredits.transform;
            // Row i is placed m_creditDistance * i below the first placeholder; with a spacing of
            // 0.6, row 3 sits 1.8 units lower.
            newCreditGo.transform.position = firstGO.transform.position - new Vector3(0f, m_creditDistance * i, 0f);
            newCreditGo.layer = firstGO.layer;

            GameObject attribGO = new GameObject("ATTRIB", new System.Type[] { typeof(TextMesh) });
            attribGO.transform.parent = newCreditGo.transform;
            attribGO.transform.localPosition = baseAttrib.transform.localPosition;
            attribGO.layer = baseAttrib.layer;

            GameObject valueGO = new GameObject("VALUE", new System.Type[] { typeof(TextMesh) });
            valueGO.transform.parent = newCreditGo.transform;
            valueGO.transform.localPosition = baseValue.transform.localPosition;
            valueGO.layer = baseValue.layer;

            // Attrib
            TextMesh newAttribTM = attribGO.GetComponent<TextMesh>();
            // The new TextMesh copies font, material, size and layout from the placeholder so
            // generated rows look like the authored one.
            newAttribTM.font = attribTM.font;
            newAttribTM.renderer.material = attribTM.renderer.material;
            newAttribTM.fontSize = attribTM.fontSize;
            newAttribTM.anchor = attribTM.anchor;
            newAttribTM.alignment = attribTM.alignment;
            newAttribTM.characterSize = attribTM.characterSize;

            // SpriteText and RRTextController are added after the TextMesh is set up, and
            // UpdateText then applies the assigned string.
            SpriteText newAttribSpText = attribGO.AddComponent<SpriteText>();
            RRTextController newAttribRRController = attribGO.AddComponent<RRTextController>();

            newAttribSpText.maxWidth = attribArea;
            newAttribSpText.Text = creditData[i * 2];
            newAttribRRController.UpdateText();

            // Value
            newAttribTM = valueGO.GetComponent<TextMesh>();
            newAttribTM.font = valueTM.font;
            newAttribTM.renderer.material = valueTM.renderer.material;
            newAttribTM.fontSize = valueTM.fontSize;
            newAttribTM.anchor = valueTM.anchor;
            newAttribTM.alignment = valueTM.alignment;
            newAttribTM.characterSize = valueTM.characterSize;

            newAttribSpText = valueGO.AddComponent<SpriteText>();
            newAttribRRController = valueGO.AddComponent<RRTextController>();

            newAttribSpText.maxWidth = attribArea;
            // The value takes the odd-index piece that follows its attribution.
            if (i * 2 + 1 < creditData.Length)
                newAttribSpText.Text = creditData[i * 2 + 1];
            else
                newAttribSpText.Text = string.Empty;
            newAttribRRController.UpdateText();

            // Scales are reset to one after parenting so the rows keep their authored size under a
            // scaled parent.
            m_rootCredits.transform.localScale = Vector3.one;
            newCreditGo.transform.localScale = Vector3.one;
            attribGO.transform.localScale = Vector3.one;
            valueGO.transform.localScale = Vector3.one;
        }

        // Hide Credits

        int i2 = 1;
        // Hides placeholders 1_CREDIT, 2_CREDIT and so on until a name is not found. Each one
        // found updates m_creditMaxDistance, so it ends as the distance from the first to the
        // last.
        GameObject tempFindGO = firstGO;
        while (tempFindGO != null)
        {
            tempFindGO.SetActive(false);
            i2++;
            tempFindGO = GameObject.Find(i2 + "_CREDIT");

            if (tempFindGO != null)
            {
                m_creditMaxDistance = Mathf.Abs((firstGO.transform.position - tempFindGO.transform.position).y);
            }
        }

        // Scroll range is the full list height minus the visible height. For example, placeholders
        // spanning 2.4 units and 20 rows at 0.6 give |2.4 - 12| = 9.6.
        m_creditMaxMoveDistance = Mathf.Abs(m_creditMaxDistance - ((float)(m_rootCredits.transform.childCount) * m_creditDistance));

        CalcRect();

        UpdateCredits();
    }

    /// <summary>
    /// Builds the screen rectangle for drag input from the credits panel button's center, width and
    /// height.
    /// </summary>
    private void CalcRect()
    {
        GameObject creditsControlArea = m_creditGO.transform.FindChild("UIDevelopedPanel").gameObject;
        UIButton uibut = creditsControlArea.GetComponent<UIButton>();

        m_creditsMoveRect = GameUtil.CreateRectAroundUIShape
            (uibut.GetCenterPoint(),
            uibut.width,
            uibut.height,
            1f,
            1f,
            null
            );
    }

    /// <summary>
    /// Runs each frame while the credits tab is active. It applies drag input, otherwise scrolls
    /// back and forth automatically after a pause, then positions the rows and sets each row's
    /// fade.
    /// </summary>
    private void UpdateCredits()
    {
        if (!isCreditsInit)
            return;
        // Check Move Credits
        Vector3 selCredio = Vector3.zero;
        bool creditContact = false;
        // A held mouse button inside the area is checked first; touches are checked only when the
        // mouse is not pressing there, and the first touch inside the rectangle wins.
        if (Input.GetMouseButton(0) &&
            m_creditsMoveRect.Contains(Input.mousePosition))
        {
            selCredio = Input.mousePosition;
            creditContact = true;
        }
        else if (Input.touchCount > 0)
        {
            for (int iK = 0; iK < Input.touchCount; iK++)
            {
                if (m_creditsMoveRect.Contains(Input.GetTouch(iK).position))
                {
                    selCredio = (Vector3)Input.GetTouch(iK).position;
                    creditContact = true;
                    break;
                }
            }
        }

        if (creditContact)
        {
            idleTime = 0f;
            // The first contact frame only records the pointer, because a zero last position means
            // no drag is in progress.
            if (m_lastCreditsCursorPos != Vector3.zero)
            {
                // The drag delta is divided by 20 to turn pixels into scroll units. Moving the
                // pointer from y=300 to y=340 gives moveVal = -40, and the offset grows by 2.
                float moveVal = m_lastCreditsCursorPos.y - Input.mousePosition.y;
                m_curCreditsOffset -= moveVal / 20f;
                m_curCreditsOffset = Mathf.Clamp(m_curCreditsOffset, 0f, m_creditMaxMoveDistance);
            }
            m_lastCreditsCursorPos = Input.mousePosition;
        }
        else
        {
            // Releasing ends the drag, so the next contact starts again from its own position.
            m_lastCreditsCursorPos = Vector3.zero;
        }

        // Idle time is counted even while dragging; contact reset it to zero earlier, so
        // auto-scroll waits 3 seconds after the last contact, and scaling by timeScale stops it
        // while the game is paused.
        idleTime += Time.deltaTime;
        // Move Credits
        if (idleTime * Time.timeScale >= idleTimeBeforeMove)
        {
            float tempVel = 0f;
            // Eases the speed toward 0.5 units per second with a smooth time of 0.5.
            curMoveSpeed = Mathf.SmoothDamp(curMoveSpeed, moveSpeed, ref tempVel, moveSpeed);
            // Reaching either end flips direction, resets the speed to zero and restarts the
            // 3-second wait, so the list pauses at the top and at the bottom.
            if (creditPingPong)
            {
                m_curCreditsOffset += curMoveSpeed * Time.deltaTime;
                if (m_curCreditsOffset > m_creditMaxMoveDistance)
                {
                    creditPingPong = !creditPingPong;
                    idleTime = 0f;
                    curMoveSpeed = 0f;
                }
            }
            else
            {
                m_curCreditsOffset -= curMoveSpeed * Time.deltaTime;
                if (m_curCreditsOffset < 0f)
                {
                    creditPingPong = !creditPingPong;
                    idleTime = 0f;
                    curMoveSpeed = 0f;
                }
            }
        }

        // The whole list moves by raising its root; the individual rows are not moved.
        m_rootCredits.transform.position = m_rootCreditsInitPos + (Vector3.up * m_curCreditsOffset);
        // Rows fade over a third of the row spacing; a spacing of 0.6 gives a 0.2 window.
        float fadeWindow = m_creditDistance / 3f;

        for (int iJ = 0; iJ < m_rootCredits.transform.childCount; iJ++)
        {
            GameObject tempGO = m_rootCredits.transform.GetChild(iJ).gameObject;

            RRTextController attribRRController = tempGO.transform.FindChild("ATTRIB").GetComponent<RRTextController>();
            RRTextController valueRRController = tempGO.transform.FindChild("VALUE").GetComponent<RRTextController>();

            float fadeVal = 0f;
            // A row at or above the top edge fades with height: 0.1 above it gives 1 - 0.1 / 0.2 =
            // 0.5 alpha, and 0.2 or more gives 0.
            if (tempGO.transform.position.y >= m_topLeftCredits.y)
            {
                fadeVal = Mathf.Clamp01(1f - (Mathf.Abs(tempGO.transform.position.y - m_topLeftCredits.y) / fadeWindow));
            }
            else if (tempGO.transform.position.y < m_topLeftCredits.y)
            {
                // Below the top, the row's bottom (its y minus the text height) is compared with
                // the bottom edge, which is the top minus m_creditMaxDistance; past that edge it
                // fades over the same window.
                if ((tempGO.transform.position.y - attribRRController.TextHeight) <= (m_topLeftCredits.y - m_creditMaxDistance))
                {
                    fadeVal = Mathf.Clamp01(
                        1f - (Mathf.Abs(
                        (tempGO.transform.position.y - attribRRController.TextHeight) - (m_topLeftCredits.y - m_creditMaxDistance)) / fadeWindow));
                }
                else
                {
                    // Rows fully inside the visible area are fully opaque.
                    fadeVal = 1f;
                }
            }

            // Only the alpha changes; both texts are drawn white.
            attribRRController.SetColor(new Color(1f, 1f, 1f, fadeVal));
            valueRRController.SetColor(new Color(1f, 1f, 1f, fadeVal));
        }
    }

    // PARTNERS
    private void OnLogo1()
    {
        // Does nothing when IsAndroidTV returns true. Otherwise it stores the sponsor and link,
        // shows a confirm popup whose callback OnCreditURL opens the link, and logs a partners
        // analytics event.
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        PlaySoundById(UISound.EXTRA_SOUND);
        sponsor = "MAGNAFLOW";
        m_selectedURL = "http://studio.example/dmso/partner1/";

        // The popup calls OnCreditURL by name on this object when confirmed, so m_selectedURL must
        // be set before it is shown.
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        // The sponsor label goes in as the only analytics parameter, keyed by the Sponsors key
        // name.
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    /// <summary>
    /// Same flow as OnLogo1 without the click sound: store the sponsor and link, show the confirm
    /// popup and log the analytics event.
    /// </summary>
    private void OnLogo2()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        sponsor = "ROYAL PURPLE";
        m_selectedURL = "http://studio.example/dmso/partner2/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    /// <summary>
    /// Same flow as OnLogo2 for the third partner link.
    /// </summary>
    private void OnLogo3()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        sponsor = "WHITELINE";
        m_selectedURL = "http://studio.example/dmso/partner3/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    /// <summary>
    /// Same flow as OnLogo2 for the fourth partner link; it is bound to LOGO4.
    /// </summary>
    private void OnLogo4()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        sponsor = "CENTERFORCE";
        m_selectedURL = "http://studio.example/dmso/partner4/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    /// <summary>
    /// Same flow as OnLogo2 for the fifth partner link.
    /// </summary>
    private void OnLogo5()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        sponsor = "MISHIMOTO";
        m_selectedURL = "http://studio.example/dmso/partner5/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    /// <summary>
    /// Same flow as OnLogo2 for the sixth partner link; it is bound to LOGO6.
    /// </summary>
    private void OnLogo6()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

		if(RREtcetera.IsAndroidTV())
		{
			return;
		}
		
        sponsor = "K&N";
        m_selectedURL = "http://studio.example/dmso/partner6/";
        PopUpController.INSTANCE.ShowConfirmPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OnCreditURL", null);

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.Sponsors.ToString(), sponsor);
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.Partners.ToString(), parameter);
    }

    ///< callbacks
    void OnBack()
    {
        // Back closes an open popup first: a Confirm popup goes through OnDone and any other type
        // through OnCancel. Only with no popup open does back leave the menu.
        if (PopUpController.INSTANCE.IsPopupActive(false))
        {
            switch (PopUpController.INSTANCE.currentPopUp)
            {
                case PopupType.Confirm:
                    PopUpController.INSTANCE.OnDone();
                    break;
                default:
                    PopUpController.INSTANCE.OnCancel();
                    break;
            }
        }
        else if (PopUpController.INSTANCE.IsPopupActive(false) == false)
        {
            // Plays the back sound and loads the main menu in a coroutine.
            PlaySoundById(UISound.BACK_SOUND);
            // Load the main menu
            StartCoroutine(LoadLevelByName(eGameState.gamestate_main_menu));
        }
    }

    /// <summary>
    /// Opens the credits tab. Pressing it while already on credits turns its toggle back ON, so the
    /// active tab's button never shows as off.
    /// </summary>
    private void OnCreditOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
        // The tab changes only when the state differs, which avoids resetting the panel, title and
        // toggles without need.
        if (m_currentState != eExtraStat.credit)
        {
            SyncOptions(eExtraStat.credit);
        }
        else
        {
            m_creditBtn.SetToggleState("ON");
        }
    }

    private void OnPartnerOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
        if (m_currentState != eExtraStat.partner)
        {
            SyncOptions(eExtraStat.partner);
        }
        else
        {
            m_partnerBtn.SetToggleState("ON");
        }
    }

    private void OnSoundOption()
    {
        PlaySoundById(UISound.NAVIGATION_SOUND);
        if (m_currentState != eExtraStat.sound)
        {
            SyncOptions(eExtraStat.sound);
        }
        else
        {
            m_soundBtn.SetToggleState("ON");
        }
    }

    /// <summary>
    /// Confirm callback of the partner popups; it opens whichever link the last logo handler
    /// stored.
    /// </summary>
    private void OnCreditURL()
    {
        Application.OpenURL(m_selectedURL);
    }

    /// <summary>
    /// Does nothing when IsAndroidTV returns true. Otherwise it logs a soundtrack analytics event
    /// with the band name, plays a sound, stores the band link and shows a yes/no popup whose
    /// callback OpenAtBrowser opens it.
    /// </summary>
    private void OnBand1Click()
    {
        if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.BandName.ToString(), "Curbside");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SoundTrack.ToString(), parameter);

        PlaySoundById(UISound.EXTRA_SOUND);
        // The band link comes from the KEYS constants rather than a literal.
        m_selectedURL = KEYS.BANDURL_1;

        // The popup calls OpenAtBrowser by name when the user answers yes.
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"),Language.Get("text_leave_game"),this, "OpenAtBrowser", null);
    }

    /// <summary>
    /// Same flow as OnBand1Click for the second band and its link.
    /// </summary>
    private void OnBand2Click()
    {
		if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.BandName.ToString(), "Baliztic");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SoundTrack.ToString(), parameter);
		
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_2;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null);
    }

    /// <summary>
    /// Same flow as OnBand1Click for the third band and its link.
    /// </summary>
    private void OnBand3Click()
    {
		if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.BandName.ToString(), "Sample Artist");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SoundTrack.ToString(), parameter);
		
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_3;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null);
    }

    /// <summary>
    /// Same flow as OnBand1Click for the fourth band and its link.
    /// </summary>
    private void OnBand4Click()
    {
		if (RREtcetera.IsAndroidTV())
		{
			return;
		}

        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add(eLocalyticsKey.BandName.ToString(), "Samplebeat");
		RRPlugin.RRPlugins.GetInstance().Analytics.LogEventWithParameters(eLocalyticsEventTag.SoundTrack.ToString(), parameter);
		
        PlaySoundById(UISound.EXTRA_SOUND);
        m_selectedURL = KEYS.BANDURL_4;
        PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("pause_confirm"), Language.Get("text_leave_game"), this, "OpenAtBrowser", null);
    }

    /// <summary>
    /// Yes callback of the band popups; it opens the last stored link.
    /// </summary>
    private void OpenAtBrowser()
    {
        Application.OpenURL(m_selectedURL);
    }
    
    /// <summary>
    /// Switches to a tab: it sets exactly one tab toggle ON, shows the matching panel, hides the
    /// other two and sets the localized title. Any other enum value changes only m_currentState.
    /// </summary>
    private void SyncOptions(eExtraStat state)
    {
        // The state is stored first so Update and the tab handlers see the new tab at once.
        m_currentState = state;
        switch (state)
        {
            case eExtraStat.credit:
                m_creditBtn.SetToggleState("ON");
                m_partnerBtn.SetToggleState("OFF");
                m_soundBtn.SetToggleState("OFF");
                SwitchToCreditOptions();
                m_titleText.Text = Language.Get("text_credit");
                break;

            case eExtraStat.partner:
                m_creditBtn.SetToggleState("OFF");
                m_partnerBtn.SetToggleState("ON");
                m_soundBtn.SetToggleState("OFF");
                SwitchToPartnerOptions();
                m_titleText.Text = Language.Get("text_partners");
                break;

            case eExtraStat.sound:
                m_creditBtn.SetToggleState("OFF");
                m_partnerBtn.SetToggleState("OFF");
                m_soundBtn.SetToggleState("ON");
                SwitchToSoundOptions();
                m_titleText.Text = Language.Get("soundtrack_title");
                break;
        }
    }

    /// <summary>
    /// Shows the credits panel before InitCredits runs, since its placeholder rows must be active
    /// for GameObject.Find to reach them.
    /// </summary>
    private void SwitchToCreditOptions()
    {
        m_creditGO.SetActive(true);
        m_partnerGO.SetActive(false);
        m_soundFXGO.SetActive(false);
        InitCredits();
    }

    private void SwitchToPartnerOptions()
    {
        m_creditGO.SetActive(false);
        m_partnerGO.SetActive(true);
        m_soundFXGO.SetActive(false);
    }

    private void SwitchToSoundOptions()
    {
        m_creditGO.SetActive(false);
        m_partnerGO.SetActive(false);
        m_soundFXGO.SetActive(true);
    }

    /// <summary>
    /// Drives the credits scroll each frame, only while the credits tab is the current state.
    /// </summary>
    protected void Update()
    {
        switch (m_currentState)
        {
            case eExtraStat.credit:
                UpdateCredits();
                break;
        }
    }
}
