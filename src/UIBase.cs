/*
 * Abstract base for UI screens. On Start it hooks screen resizes and, for the ResLoader_BuildInfo
 * loader, builds a Resources path from the prefab name, resolution text and language suffix. It
 * then instantiates and scales that prefab and calls Initialize, which schedules loading-screen
 * removal and binds every PackedSprite to the "UICamera". It also keeps an ordered list of
 * UIButtonNavigation entries for pad input: currentNav is the highlighted entry, PushNavBy and
 * PopNav save and restore it, the first input activity opens navigation, and a touch closes it.
 * The static isLoading flag is shared by every screen, so only one level load starts until some
 * screen's Initialize clears it.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class UIBase : MonoBehaviour
{
    /// <summary>
    /// Base name that CreateFromResources joins with the resolution text and language suffix.
    /// Subclasses need to set it before base Start runs.
    /// </summary>
    protected string prefabName = string.Empty;
    protected string forcedPrefabName = string.Empty; // Use when there is no release or preRelease version of the prefab, only the universal one

    protected GameObject prefabGO;

    [HideInInspector]
    public bool isInit = false;

    /// <summary>
    /// When true, Initialize schedules HideLoadingScreen to run after loadingDelay seconds.
    /// </summary>
    protected bool autoDestoryLoading = true;

    protected Camera uiCamera;

    protected float loadingDelay;

    protected bool hasInitialized = false;


    /// <summary>
    /// Lower bound for the x scale on resize, so a tiny WIDTH_RATIO still leaves the prefab at
    /// least 0.01 wide.
    /// </summary>
    protected float minWidthRatio = 0.01f;

    /// <summary>
    /// Static, so it is shared by all UIBase screens. LoadLevelByName sets it and Initialize clears
    /// it; while it is set, both LoadLevelByName overloads do nothing.
    /// </summary>
    private static bool isLoading = false;

    protected int navIndex;
    /// <summary>
    /// Entries stay in the order AddNavButton added them. FindNextNav picks the first usable one,
    /// so this order sets the default focus.
    /// </summary>
    protected System.Collections.ArrayList navButtonList = new System.Collections.ArrayList();

    /// <summary>
    /// The entry whose owner is highlighted, or null when nothing is selected.
    /// </summary>
    protected UIButtonNavigation currentNav;

    /// <summary>
    /// The entry saved by PushNavBy so that PopNav can restore it.
    /// </summary>
    private UIButtonNavigation m_pushedNav;

    public Camera UICamera
    {
        get { return uiCamera; }
    }


    public virtual void Awake()
    {

    }

    public virtual void Start()
    {
        RRCore.Instance.onScreenResize += OnScreenResize;

		// Only this loader type builds the prefab here. With any other type, prefabGO stays null
		// and Initialize is not called from Start.
		switch (CONST.UI_LOADER_TYPE)
		{
	    case eUIResourceLoader.ResLoader_BuildInfo:
			{
				CreateFromResources();
				break;
			}
	    }

        UIManager.instance.isMultitouchEnabled = false;
    }

    public void OnDestroy()
    {
        RRCore.Instance.onScreenResize -= OnScreenResize;
    }

    public virtual void OnScreenResize()
    {
        CONST.RefreshScreenRatio();

        if (prefabGO != null && prefabGO.transform != null)
        {
            // The x ratio is clamped up to minWidthRatio, while y uses HEIGHT_RATIO as it is.
            prefabGO.transform.localScale = new Vector3(Mathf.Max(minWidthRatio, CONST.WIDTH_RATIO), CONST.HEIGHT_RATIO, 1);
        }
    }

    protected virtual void CreateFromResources()
    {
        string prefabNameComplete = string.Empty;

        // forcedPrefabName takes priority. Names containing INGAMEHUD use the in-game language
        // suffix; all others use the resolution text plus the general suffix. Example: prefabName
        // "MENU" becomes base path + "MENU_" + resolution text + suffix.
        if (forcedPrefabName != string.Empty)	// There is no release or prerelease so use universal prefab
        {
            prefabNameComplete = CONST.UI_PREFAB_BASE_RESOURCES_PATH + forcedPrefabName + GAME_SETTINGS.PrefabLanguageSuffix;
        }
        else if (prefabName.Contains("INGAMEHUD"))
        {
            prefabNameComplete = CONST.UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.IngamePrefabLanguageSuffix;
        }
        else
        {
            prefabNameComplete = CONST.UI_PREFAB_BASE_RESOURCES_PATH + prefabName + "_" + CONST.GetResolutionText(UIType.UIInvalid) + GAME_SETTINGS.PrefabLanguageSuffix;
        }

        try
        {
            // If loading or instantiating this path throws, the catch retries with the UIRetina
            // name from CONST.GetPrefabNameComplete. An exception on that retry is not caught.
            prefabGO = Instantiate(Resources.Load(prefabNameComplete)) as GameObject;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Exception when creating resource:[" + prefabNameComplete + "]\nException:" + e.Message + "\nTrying to load 960 asset...");
            prefabNameComplete = CONST.GetPrefabNameComplete(UIType.UIRetina, prefabName);
            Debug.Log(prefabNameComplete);
            prefabGO = Instantiate(Resources.Load(prefabNameComplete)) as GameObject;
        }

        // The ratios are applied directly because they are already current here.
        prefabGO.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);	// No need to call OnScreenResize

        // Initialize needs prefabGO, so it must run after the prefab exists.
        Initialize();
    }

    protected void HideLoadingScreen()
    {
        // Every loading-screen controller in the scene is destroyed. First, the main textures of
        // materials on its renderers whose object names contain UIBackground or UILoadingIcon are
        // unloaded.
        RRLoadingScreenController[] objs = FindObjectsOfType(typeof(RRLoadingScreenController)) as RRLoadingScreenController[];

        foreach (RRLoadingScreenController ctrl in objs)
        {
            Renderer[] items = ctrl.GetComponentsInChildren<Renderer>();

            foreach (Renderer item in items)
            {
                if (item.gameObject.name.Contains("UIBackground") || item.gameObject.name.Contains("UILoadingIcon"))
                {
                    foreach (Material mat in item.materials)
                    {
                        Debug.Log("Unloading: " + mat.name);
                        Resources.UnloadAsset(mat.mainTexture);
                    }
                }
            }

            GameObject.Destroy(ctrl.gameObject);
        }
    }

    /// <summary>
    /// This is virtual OnEnable so that you don't need to do 'base.OnEnable ()' in child classes
    /// </summary>
    protected virtual void OnEnable()
    {
        // Without an RRInput instance, no input callbacks are bound, but OnEnableImpl still runs.
        if(RRInput.Instance)
        {
	        RRInput.Instance.BindListenToActivity(OnActivity);			// Event will be call when the input data change from nothing -> something (no activity at all -> it may change the pad, rotation or touch)
	        RRInput.Instance.BindListenToTouch(OnTouch);				// Event will be call when user tap the screen
        }
        OnEnableImpl();
    }

    protected virtual void OnDisable()
    {
        if (RRInput.Instance)
        {
	        RRInput.Instance.UnbindListenToActivity(OnActivity);
	        RRInput.Instance.UnbindListenToTouch(OnTouch);
        }

        OnDisableImpl();
    }
    /// <summary>
    /// Only the first activity, when there has never been any, opens pad navigation. Later activity
    /// is ignored here.
    /// </summary>
    protected virtual void OnActivity(bool everHadActivity)
    {
        if (everHadActivity)
            return;

        OnGamePadOpen();

    }
    protected virtual void OnTouch()
    {
        OnGamePadClose();
    }

    protected virtual void OnGamePadOpen()
    {
        // Focus moves only if entries exist, CanBeActiveNav allows it, and the current entry can't
        // be used. A valid current highlight is kept.
        if (navButtonList.Count > 0 && CanBeActiveNav() && !CanUseCaurrentNav)
        {
            FindNextNav();
        }
    }

    public virtual void Initialize() // OnCreatedFromResources
    {
        // A very large drag threshold keeps presses from turning into drags.
        UIManager.instance.dragThreshold = 999999; // Set it a huge number to prevent unexpected touch

        if (autoDestoryLoading)
        {
            // Invoke calls the method by name, so HideLoadingScreen has to keep that exact name.
            Invoke("HideLoadingScreen", loadingDelay);
        }

        isInit = true;
        // Clears the shared load lock so that the next LoadLevelByName call on any screen can
        // proceed.
        isLoading = false;

        // The first camera named "UICamera" is used, including for inactive sprites in the prefab.
        // If none exists, uiCamera keeps its earlier value.
        foreach(Camera cam in Camera.allCameras)
        {
            if(cam.name == "UICamera")
            {
                uiCamera = cam;
                PackedSprite[] sprites = prefabGO.GetComponentsInChildren<PackedSprite>(true);

                foreach(PackedSprite sprite in sprites)
                {
                    sprite.RenderCamera = uiCamera;
                }
                
                break;
            }
        }
    }

    public virtual void Update()
    {

    }

	/// <summary>
	/// Play UI sound
	/// </summary>
	public void PlaySoundById(UISound id)
	{
        if (UISoundController.GetInstance())
        {
            UISoundController.GetInstance().PlaySoundById(id);
        }
	}

    /// <summary>
    /// Coroutine that saves player progress, sets the game state, then waits for LevelLoading to
    /// finish. A call made while another load is in progress yields nothing and returns.
    /// </summary>
    public IEnumerator LoadLevelByName(eGameState mode)
    {
        //  Make sure not to load when you load one level now
        if (!isLoading)
        {
            isLoading = true;
            UIManager.instance.LockInput();

            PlayerProfile player = GameManager.Instance.Player;
            PlayerPrefsExt.SetInt(CONST.KEY_GAME_PROGRESS, player.Progress);
            PlayerPrefsExt.Save();

            string levelName = GameManager.GetLevelName(mode);
            GameManager.Instance.GameState = mode;

            {
                yield return StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(levelName));
            }
        }
    }

    public IEnumerator LoadLevelByName(string levelName)
    {
        //  Make sure not to load when you load one level now
        if (!isLoading)
        {
            isLoading = true;
            UIManager.instance.blockInput = true;

            PlayerProfile player = GameManager.Instance.Player;
            PlayerPrefsExt.SetInt(CONST.KEY_GAME_PROGRESS, player.Progress);
            PlayerPrefsExt.Save();

            // For a level name with no known state, GameState is left unchanged and only a warning
            // is logged.
            if (GameManager.GetLevelState(levelName) != eGameState.gamestate_none)
            {
                GameManager.Instance.GameState = GameManager.GetLevelState(levelName);
            }
            else
            {
                Debug.LogWarning("Cannot find game state for level name [" + levelName + "]");
            }

            {
                yield return StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(levelName));
            }
        }
    }

    /// <summary>
    /// Appends a new entry without checking for duplicates, so lookups by owner return the first
    /// one added. dSction is the action used on deselection.
    /// </summary>
    public void AddNavButton(GameObject ownerB, GameObject[] leftB, GameObject[] rightB, GameObject[] upB, GameObject[] downB, string func, NavigationAction action = NavigationAction.HighLightItem, NavigationAction dSction = NavigationAction.HighLightItem)
    {
        UIButtonNavigation nav = new UIButtonNavigation(ownerB, leftB, rightB, upB, downB, func, action, dSction);
        navButtonList.Add(nav);
    }

    public void ChangeNavCallBack(GameObject navGo, string newMethod)
    {
        UIButtonNavigation nav = GetNavigationObject(navGo);
        if (nav != null)
        {
            nav.callBack = newMethod;
        }
    }

    public UIButtonNavigation GetNavigationObject(GameObject obj)
    {
        foreach (UIButtonNavigation buttonNav in navButtonList)
        {
            if (buttonNav.owner == obj)
            {
                return buttonNav;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the entry for obj, then tries that direction's targets in order and returns the first
    /// target that is active, not hidden and itself registered. Example: upNav [A, B] with A
    /// inactive returns B's entry. If no target fits, any later entry with the same owner is tried,
    /// then null is returned.
    /// </summary>
    public UIButtonNavigation GetNavigationObject(GameObject obj, RRInput.eInputNavigation direction)
    {
        foreach (UIButtonNavigation buttonNav in navButtonList)
        {
            if (buttonNav.owner == obj)
            {
                switch (direction)
                {
                    case RRInput.eInputNavigation.Up:
                        if (buttonNav.upNav != null)
                        {
                            foreach (GameObject targetObj in buttonNav.upNav)
                            {
                                UIButtonNavigation result = TryUseForNavigation(targetObj);
                                if (result != null)
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    case RRInput.eInputNavigation.Down:
                        if (buttonNav.downNav != null)
                        {
                            foreach (GameObject targetObj in buttonNav.downNav)
                            {
                                UIButtonNavigation result = TryUseForNavigation(targetObj);
                                if (result != null)
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    case RRInput.eInputNavigation.Left:
                        if (buttonNav.leftNav != null)
                        {
                            foreach (GameObject targetObj in buttonNav.leftNav)
                            {
                                UIButtonNavigation result = TryUseForNavigation(targetObj);
                                if (result != null)
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    case RRInput.eInputNavigation.Right:
                        if (buttonNav.rigthNav != null)
                        {
                            foreach (GameObject targetObj in buttonNav.rigthNav)
                            {
                                UIButtonNavigation result = TryUseForNavigation(targetObj);
                                if (result != null)
                                {
                                    return result;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
        }
        return null;
    }

    /// <summary>
    /// Checks every condition a target needs before it can take focus.
    /// </summary>
    private UIButtonNavigation TryUseForNavigation(GameObject target)
    {
        if (target != null && target.active)
        {
            SpriteRoot spriteRoot = target.GetComponent<SpriteRoot>();
            if (spriteRoot != null && !spriteRoot.IsHidden())
            {
                foreach (UIButtonNavigation buttonNavObj in navButtonList)
                {
                    if (target == buttonNavObj.owner)
                    {
                        return buttonNavObj;
                    }
                }
            }
        }
        return null;
    }

    protected bool CanUseCaurrentNav
    {
        get
        {
            // The current entry counts as usable only if it and its owner exist and the owner is
            // active. Visibility is not checked here.
            if (currentNav != null && (currentNav.owner != null) && currentNav.owner.active)
            {
                return true;
            }
            return false;
        }
    }

    protected bool CanUseNav(UIButtonNavigation navItem)
    {
        if (navItem != null && (navItem.owner != null) && navItem.owner.active)
        {
            return true;
        }
        return false;
    }

    protected void SetUIControlState(GameObject target, bool active)
    {
        // The component checks run in a fixed order: button first, then slider, then toggle. An
        // active state gives OVER or ON; an inactive state gives NORMAL or OFF.
        UIButton btnTarget = target.GetComponent<UIButton>();
        UISlider sliderTarget = target.GetComponent<UISlider>();
        UIStateToggleBtn toggleTarget = target.GetComponent<UIStateToggleBtn>();

        if (active)
        {
            if( btnTarget )
            {
    			btnTarget.SetControlState(UIButton.CONTROL_STATE.OVER);
			    // SetHover is broadcast to the target and its children, and no receiver is
			    // required.
			    target.BroadcastMessage("SetHover", SendMessageOptions.DontRequireReceiver);
            }
            else if (sliderTarget)
            {
                // A slider needs a child named "<slider name> - Knob" with a UIScrollKnob, or this
                // lookup fails.
                GameObject btnSliderKnob = target.transform.Find(target.name + " - Knob").gameObject;
                btnSliderKnob.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.OVER);
            }
            else if (toggleTarget)
            {
                toggleTarget.SetToggleState("ON");
            }
            else
            {
                Debug.LogWarning("UIButton, UISlider and UIStateToggleBtn are handled only!");
            }
        }
        else
        {
            if (btnTarget)
            {
    			btnTarget.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			    target.BroadcastMessage("SetNormal", SendMessageOptions.DontRequireReceiver);
            }
            else if (sliderTarget)
            {
                GameObject btnSliderKnob = target.transform.Find(target.name + " - Knob").gameObject;
                btnSliderKnob.GetComponent<UIScrollKnob>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else if (toggleTarget)
            {
                toggleTarget.SetToggleState("OFF");
            }
            else
            {
                Debug.LogWarning("UIButton, UISlider and UIStateToggleBtn are handled only!");
            }
        }
    }

    /// <summary>
    /// OnGamePad open, after press joy pad
    /// </summary>
    private void SelectNavItem(UIButtonNavigation navItem)
    {
        if (CanUseNav(navItem))
        {

            if (navItem.selectionAction == NavigationAction.HighLightItem)
            {
                SetUIControlState(navItem.owner, true);
            }
            else if (navItem.selectionAction == NavigationAction.SelectItem)	// Do same function
            {
                SetUIControlState(navItem.owner, true);
                // The callback name is sent to this GameObject with SendMessage, so a method with
                // that name must be on a component here.
                SendMessage(navItem.callBack);
            }
        }
    }

    private void DeSelectNavItem(UIButtonNavigation navItem)
    {
        if (CanUseNav(navItem))
        {
            if (navItem.deSelectionAction == NavigationAction.HighLightItem)
            {
                SetUIControlState(navItem.owner, true);
            }
            else if (navItem.deSelectionAction == NavigationAction.SelectItem)	// Do same function
            {
                SetUIControlState(navItem.owner, true);
                SendMessage(navItem.callBack);
            }
        }
    }

    /// <summary>
    /// Call when the input data status changed from no activity
    /// </summary>
    protected void OnXperiaUpdate()
    {
        // Highlights the current entry again whenever input is available and that entry is still
        // usable.
        if (RRInput.Instance.IsInputAvailable() && CanUseCaurrentNav)
        {
            SetUIControlState(currentNav.owner, true);
        }
    }

    protected virtual void OnGamePadClose()
    {
        ItemDeselect();
    }

    protected void ItemDeselect()
    {
        // Removes the highlight and clears currentNav, so the next pad activity searches again.
        if (CanUseCaurrentNav)
        {
            SetUIControlState(currentNav.owner, false);
            currentNav = null;
        }
    }

    protected void PushNavBy(GameObject newOwner)
    {
        // The current entry is saved only if it is usable; otherwise m_pushedNav keeps whatever it
        // held before. Focus then moves to newOwner.
        if (CanUseCaurrentNav)
        {
            m_pushedNav = currentNav;
            SetUIControlState(m_pushedNav.owner, false);
        }

        if (newOwner != null)
        {
            SetNavBy(newOwner);
        }
    }

    protected void PopNav()
    {
        // The saved entry is restored only if its owner is still active. Otherwise focus falls
        // back to the first usable entry.
        if (m_pushedNav != null && m_pushedNav.owner.active)
        {
            currentNav = m_pushedNav;
            SetUIControlState(m_pushedNav.owner, true);
            m_pushedNav = null;
        }
        else
        {
            FindNextNav();
        }
    }


    protected void SetNavBy(GameObject obj)
    {
        // The first entry owned by obj that is active and visible becomes current. If none
        // matches, currentNav is left unchanged.
        foreach (UIButtonNavigation item in navButtonList)
        {
            if (item.owner != null && item.owner.active && item.owner == obj)
            {
                SpriteRoot spriteRoot = item.owner.GetComponent<SpriteRoot>();
                if (spriteRoot != null && !spriteRoot.IsHidden())
                {
                    currentNav = item;
                    SetUIControlState(currentNav.owner, true);
                    break;
                }
            }
        }
    }
    protected virtual void FindNextNav()
    {
        // Highlights the first active, visible entry in list order. It does not reset any entry
        // highlighted before it.
        foreach (UIButtonNavigation item in navButtonList)
        {
            if (item.owner != null && item.owner.active)
            {
                SpriteRoot spriteRoot = item.owner.GetComponent<SpriteRoot>();
                if (spriteRoot != null && !spriteRoot.IsHidden())
                {
                    currentNav = item;
                    SetUIControlState(currentNav.owner, true);
                    break;
                }
            }
        }
    }

    protected virtual bool CanBeActiveNav()
    {
        // With no PopUpController present this returns false, so OnGamePadOpen never starts
        // navigation.
        if (PopUpController.INSTANCE != null)
        {
            return !PopUpController.INSTANCE.IsPopupActive(false);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Both hooks run at the end of OnEnable and OnDisable, after input listeners are bound or
    /// unbound.
    /// </summary>
    protected abstract void OnEnableImpl();

    protected abstract void OnDisableImpl();
}
