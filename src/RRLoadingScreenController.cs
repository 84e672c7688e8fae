/*
 * Builds a loading screen that survives scene loads. On wake it picks the next of five prefab
 * variants after the one stored in player prefs. It loads that variant from Resources, a streamed
 * asset bundle or a local asset bundle, depending on the configured loader type, then parents it
 * under this object and scales it to the screen ratio. Each loader saves the chosen index and
 * calls Initialize, which sets a random tip, the title text and the render camera. Screen resize
 * events from the core rescale the prefab for as long as this object exists.
 */
using System.Collections;
using UnityEngine;

public class RRLoadingScreenController : MonoBehaviour
{
    private SpriteText m_titleText;
    private SpriteText m_tipsText;
    private GameObject loadingPrefab;

    WWW www;

    /// <summary>
    /// Number of variants. The stored index cycles from 0 to 4, so a stored 4 gives (4+1)%5 = 0.
    /// </summary>
    private static int TOTAL_LOADER = 5;
    /// <summary>
    /// Tip keys run from tips_text0 to tips_text11, because the int overload of Random.Range
    /// excludes its upper bound.
    /// </summary>
    private static int TOTAL_TIPS = 12;

    /// <summary>
    /// Makes Initialize run once, so the texts and the camera are set a single time.
    /// </summary>
    private bool isInit;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);


        // The index is saved only after a loader has built the prefab, so each launch shows the
        // next variant in turn.
        int index = PlayerPrefsExt.GetInt(CONST.KEY_LOADING_INDEX, 0);
        index = (index + 1) % TOTAL_LOADER;

        switch (CONST.UI_LOADER_TYPE)
        {
            case eUIResourceLoader.ResourcesDirectory:
                CreateFromResources(index);
                break;
            case eUIResourceLoader.StreamingDirectory:
                // With this loader the prefab exists only in a later frame, so m_tipsText and
                // loadingPrefab stay null until the download completes.
                StartCoroutine(CreateFromStreaming(index));
                break;
            case eUIResourceLoader.LocalAssetBundleDirectory:
                CreateFromLocalAssetBundle(index);
                break;
        }
    }

    private void Start()
    {
		RRCore.Instance.onScreenResize +=  OnScreenResize;
    }

    public void OnDestroy()
    {
		// Removes the handler added in Start, so the core no longer calls into a destroyed object.
		RRCore.Instance.onScreenResize -=  OnScreenResize;
    }

    private void OnScreenResize()
    {
        // The ratios are refreshed first so that the scale reflects the new screen size.
        CONST.RefreshScreenRatio();
        if (loadingPrefab != null && loadingPrefab.transform != null)
        {
            loadingPrefab.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
        }
    }

    protected void CreateFromResources(int index)
    {
        // The name joins the variant, the resolution text and the language suffix, e.g. index 2
        // gives LOADING_SCREEN_2_ followed by those two parts.
        string file = CONST.UI_PREFAB_BASE_RESOURCES_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText(UIType.UIInvalid)+GAME_SETTINGS.PrefabLanguageSuffix;
        loadingPrefab = Instantiate(Resources.Load(file)) as GameObject;
        loadingPrefab.transform.parent = this.transform;

        m_titleText = loadingPrefab.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
        m_tipsText = loadingPrefab.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();

        PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);

        //Resize loader
        loadingPrefab.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
        Initialize();
    }

    protected void CreateFromLocalAssetBundle(int index)
    {
        string path = CONST.UI_PREFAB_BASE_LOCAL_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText(UIType.UIInvalid)+GAME_SETTINGS.PrefabLanguageSuffix;
     
        string file = path + ".unity3d";

        AssetBundle bundle = AssetBundle.CreateFromFile(file);
        loadingPrefab = Instantiate(bundle.mainAsset) as GameObject;
        // Passing false frees the bundle's data but keeps the instantiated prefab and the assets
        // it already loaded.
        bundle.Unload(false);
        loadingPrefab.transform.parent = this.transform;

        m_titleText = loadingPrefab.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
        m_tipsText = loadingPrefab.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();

        PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);

        //Resize loader
        loadingPrefab.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
        Initialize();
    }

    protected IEnumerator CreateFromStreaming(int index)
    {
        var assetPath = CONST.UI_PREFAB_BASE_STREAMING_PATH + "LOADING_SCREEN_" + index + "_" + CONST.GetResolutionText(UIType.UIInvalid)+GAME_SETTINGS.PrefabLanguageSuffix;
       
        var file = assetPath + ".unity3d";
        www = new WWW(file);
        // Waits until the download finishes; the code below runs in a later frame.
        yield return www;

        loadingPrefab = Instantiate(www.assetBundle.mainAsset) as GameObject;
        loadingPrefab.transform.parent = this.transform;
        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;

        m_titleText = loadingPrefab.transform.FindChild("UIDecorationLayer/UITopBar/UITitle").gameObject.GetComponent<SpriteText>();
        m_tipsText = loadingPrefab.transform.FindChild("UIDecorationLayer/UIBotBar/UITipsVALUE").gameObject.GetComponent<SpriteText>();

        PlayerPrefsExt.SetInt(CONST.KEY_LOADING_INDEX, index);

        //Resize loader
        loadingPrefab.transform.localScale = new Vector3(CONST.WIDTH_RATIO, CONST.HEIGHT_RATIO, 1);
        Initialize();
    }

    public void Initialize()
    {
        if (isInit) return;

        // Seeding with the frame count makes the tip depend on the frame in which loading
        // finished.
        Random.seed = Time.frameCount;
        int index = UnityEngine.Random.Range(0, TOTAL_TIPS);
        m_tipsText.Text = Language.Get("tips_text" + index).ToUpper();
        m_titleText.Text = Language.Get("loading_loading").ToUpper();
        isInit = true;
        // Needs a scene object named LOADER_CAM. A depth of 99 draws it over cameras with a lower
        // depth.
        Camera cam = GameObject.Find("LOADER_CAM").camera;
        foreach (PackedSprite packedSprite in loadingPrefab.GetComponentsInChildren<PackedSprite>())
        {
            packedSprite.RenderCamera = cam;
        }
        cam.depth = 99;
    }
}
