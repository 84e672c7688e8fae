/*
 * Finds two scene locators, turns them into a horizontal origin and size for the track lightmap,
 * loads the lightmap texture and broadcasts all three through the static
 * OnLightMapShaderInitialized event. Awake fills any blank setting with a default, the texture
 * path being built from the quality folder and the current track, so Start sees final values.
 * Start then sends the event at once or, if eventSendDelay is positive, that many seconds later.
 */
using UnityEngine;

public class ShaderLightMapData : MonoBehaviour
{
    public string       locatorStartName    = string.Empty;
    public string       locatorEndName      = string.Empty;
    public string       texturePath         = string.Empty;
    public float        eventSendDelay      = 0f;

    private Vector4     lmShaderWorldPosition;
    private Vector4     lmShaderWorldSize;
    private Texture2D   texture;

    public static event LightMapShaderEventHandler  OnLightMapShaderInitialized; // Define Events

    private void Awake()
    {
        if (locatorStartName == string.Empty)
        {
            locatorStartName    = "Loc_LMw_Start"; // By default, the script should look for a locator called "Loc_LMw_Start"
        }
        if (locatorEndName == string.Empty)
        {
            locatorEndName      = "Loc_LMw_End"; // By default, the script should look for a locator called "Loc_LMw_End"
        }
        if (texturePath == string.Empty)
        {
            texturePath = "Textures/Tracks/" + QUALITY_SPECS.GetCarTextureQualityFolder(QUALITY_SPECS.eCarTextureType.lightmap, true) + "/" + TRACKS.GetCarLightMapName(eTrack.current);
        }
    }

    private void Start()
    {
        // Resources.Load returns null for a missing path and the as-cast keeps it null, so
        // listeners can receive a null texture.
        texture = Resources.Load(texturePath, typeof(Texture2D)) as Texture2D;

        // A missing start locator ends Start here, so no event is raised for this object.
        if (GameObject.Find(locatorStartName) == null)
        {
            Debug.LogWarning("Cannot find Loc_LMw_Start !", ((Component)this).gameObject);
            return;
        }

        Vector3 lmMinPositionTemp = GameObject.Find(locatorStartName).transform.position;
        Vector3 lmMaxPositionTemp = GameObject.Find(locatorEndName).transform.position;

        // Height is dropped: y and w stay zero, so only the x and z footprint is passed on.
        lmShaderWorldPosition       = new Vector4(lmMinPositionTemp.x, 0f, lmMinPositionTemp.z, 0f);
        // Size is the distance between the two locators on each axis, e.g. x from -50 to 30 gives 80.
        lmShaderWorldSize           = new Vector4(Mathf.Abs(lmMaxPositionTemp.x - lmMinPositionTemp.x), 0f, Mathf.Abs(lmMaxPositionTemp.z - lmMinPositionTemp.z), 0f);

        // Invoke finds the method by its name string, so renaming NotifyGameObjectListeners breaks
        // the delayed path.
        if (eventSendDelay > 0f) Invoke("NotifyGameObjectListeners", eventSendDelay);
        else NotifyGameObjectListeners();
    }

    public void NotifyGameObjectListeners()
    {
        // With no subscribers the event is null and nothing is sent.
        if (OnLightMapShaderInitialized != null)
        {
            OnLightMapShaderInitialized(((Component)this).gameObject, new ShaderLMDataStructure(lmShaderWorldPosition, lmShaderWorldSize, texture));
        }
    }
}

// A struct to store the two Vector4 Shaders of the LightMap Shader
public struct ShaderLMDataStructure
{
    /// <summary>
    /// lmWorldPos carries the start locator's x and z; lmWorldSize the extents between the two
    /// locators on those axes.
    /// </summary>
    public Vector4   lmWorldPos;
    public Vector4   lmWorldSize;
    public Texture2D lightmapTexture;

    public ShaderLMDataStructure(Vector4 lmWorldPos, Vector4 lmWorldSize, Texture2D lightmapTexture)
    {
        this.lmWorldPos      = lmWorldPos;
        this.lmWorldSize     = lmWorldSize;
        this.lightmapTexture = lightmapTexture;
    }
}
