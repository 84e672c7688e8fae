using UnityEngine;

/// <summary>
/// Listener of ShaderLightMapData.OnLightMapShaderInitialized: the object that sent the lightmap
/// data, and the data.
/// </summary>
public delegate void LightMapShaderEventHandler(GameObject sender, ShaderLMDataStructure data);
