/*
 * Subscribes to ShaderLightMapData's initialization event. When the sender's name matches
 * listenForGameObjectNamed, it pushes the lightmap texture, world position and world size into
 * every listed material. After that, while the renderer is visible, UpdateShader runs on a
 * repeating invoke and recomputes the light texture's offset and scale and a rotation matrix.
 * These come from this object's position, lossy scale and yaw, so the shared lightmap is projected
 * under the object. Data must arrive before updates can start; visibility callbacks start and stop
 * them, and OnDisable unsubscribes and cancels them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderLightMapProjection : MonoBehaviour
{
	/// <summary>
	/// Shader property names written by this component; every material in arMaterials is addressed
	/// through these names.
	/// </summary>
	private const string WORLD_POS	= "_WorldPos";
	private const string WORLD_SIZE	= "_WorldSize";
	private const string LIGHT_TEX	= "_LightTex";
	private const string ROTATION	= "_Rotation";
	
	/// <summary>
	/// Only events whose sender GameObject has exactly this name are applied.
	/// </summary>
	public string listenForGameObjectNamed 			= string.Empty;
	/// <summary>
	/// Footprint of the projected area in world units along X and Z, multiplied by the transform's
	/// lossy scale.
	/// </summary>
	public Vector2 lightmapProjectionSize			= new Vector2(1, 1);
	/// <summary>
	/// The repeat interval is 1/updateFrameRate, so 30 gives about 0.033 seconds between updates.
	/// </summary>
	public float updateFrameRate					= 30;
	public List<Material> arMaterials				= new List<Material>();
	
	/// <summary>
	/// OnBecameVisible refuses to start updates until this is set.
	/// </summary>
	private bool didGetInitialized					= false;
	/// <summary>
	/// lightmapPosition and lightmapSize keep the world X and Z of the received data in their x and
	/// y.
	/// </summary>
	private Vector2 lightmapPosition;
	private Vector2 lightmapSize;
	private Transform thisTransform;
	private Matrix4x4 matrix;
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void Awake(){
		// The handler is removed again in OnDisable.
		ShaderLightMapData.OnLightMapShaderInitialized += OnShaderDataReceived;
	}
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void OnShaderDataReceived(GameObject sender, ShaderLMDataStructure data){
		// Events from other senders are ignored, so several projectors can share the static event.
		if(sender.name != listenForGameObjectNamed){return;}
		foreach(Material material in arMaterials){
			// UpdateShader reads this cache, and it is set before any update because updates need
			// didGetInitialized.
			thisTransform						= transform;
			material.SetTexture(LIGHT_TEX, 		data.lightmapTexture);
			material.SetVector(WORLD_POS,		data.lmWorldPos);
			material.SetVector(WORLD_SIZE, 		data.lmWorldSize);
			// Values are read back from the material, so the last material decides; Y is dropped
			// because the projection works in the XZ plane.
			lightmapPosition					= new Vector2(material.GetVector(WORLD_POS).x, material.GetVector(WORLD_POS).z);
			lightmapSize						= new Vector2(material.GetVector(WORLD_SIZE).x, material.GetVector(WORLD_SIZE).z);
		}
		didGetInitialized						= true;
		Renderer tRenderer						= GetComponent<Renderer>();
		// A renderer that is already visible gets no new OnBecameVisible, so updates are started
		// here.
		if(tRenderer != null && tRenderer.isVisible){ OnBecameVisible(); }
	}
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void UpdateShader(){
		foreach(Material material in arMaterials){ 
			// Example: lightmap at x 0 with size 100, object at x 50 with scale 1 and projection
			// size 2 gives -(0 - 50 - 1) / 100 = 0.51.
			material.SetTextureOffset(LIGHT_TEX, 
				new Vector2(-(lightmapPosition.x - thisTransform.position.x - thisTransform.lossyScale.x * lightmapProjectionSize.x * 0.5f) / lightmapSize.x, 
							-(lightmapPosition.y - thisTransform.position.z - thisTransform.lossyScale.z * lightmapProjectionSize.y * 0.5f) / lightmapSize.y));
			// Both scales are negative; with the numbers above it is -1 * 2 / 100 = -0.02, the
			// fraction of the lightmap covered.
			material.SetTextureScale(LIGHT_TEX, 
				new Vector2(-thisTransform.lossyScale.x  * lightmapProjectionSize.x/lightmapSize.x, 
							-thisTransform.lossyScale.z  * lightmapProjectionSize.y/lightmapSize.y));
			matrix = GetProjectionMatrix(lightmapProjectionSize, lightmapPosition, lightmapSize, thisTransform);
			material.SetMatrix(ROTATION, matrix); 
		}
	}
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	public static Matrix4x4 GetProjectionMatrix(Vector2 lmProjSize, Vector2 lmPos, Vector2 lmSize, Transform tr){
		
		// Yaw becomes a rotation about Z because the UV space is the XY plane.
		Quaternion quaternionY 	= Quaternion.Euler(0, 0, -tr.eulerAngles.y);

		// tOffsetM and tOffsetP shift by half a unit so scaling and rotation happen around the UV
		// centre (0.5, 0.5).
		Matrix4x4 tOffsetM		= Matrix4x4.TRS(new Vector3(-0.5f, -0.5f, 0), Quaternion.identity, new Vector3(1,1,1));
		Matrix4x4 tOffsetP		= Matrix4x4.TRS(new Vector3(0.5f, 0.5f, 0), Quaternion.identity, new Vector3(1,1,1));
		
		// The object's offset within the lightmap in UV units, like the texture offset but without
		// the half-footprint term.
		Matrix4x4 tUv			= Matrix4x4.TRS(new Vector3(-(lmPos.x - tr.position.x)/lmSize.x,
															-(lmPos.y - tr.position.z)/lmSize.y, 0),
													Quaternion.identity, new Vector3(1, 1, 1));
		
		Matrix4x4 tScale		= Matrix4x4.TRS(new Vector3(0, 0, 0),
												Quaternion.identity,
												new Vector3(-tr.lossyScale.x * lmProjSize.x/lmSize.x,
															-tr.lossyScale.z  * lmProjSize.y/lmSize.y, 1));
		
		Matrix4x4 tRotaion		= Matrix4x4.TRS(new Vector3(0, 0, 0),
												quaternionY,
												new Vector3(1, 1, 1));
		
		// Applied to a point right to left: shift to centre, scale, rotate by yaw, shift back,
		// move to the object's place, shift again.
		Matrix4x4 tResult		= tOffsetM * tUv * tOffsetP * tRotaion * tScale * tOffsetM;
		
		return tResult;
	}
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void OnBecameInvisible(){ CancelInvoke("UpdateShader"); }
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void OnBecameVisible(){
		// Updating starts only while visible and after the data has been received.
		if(!didGetInitialized){return;}
		// Prevents a second repeating invoke when both the data handler and the visibility
		// callback try to start updates.
		if(IsInvoking("UpdateShader")){return;}
		// A random start delay of 0.01 to 1 second spreads many projectors' updates over different
		// frames.
		float tStaggerTime	= Random.Range(0.01f, 1.0f);
		InvokeRepeating("UpdateShader", tStaggerTime, 1.0f/updateFrameRate);
	}
	
	//**************************************************************************
	//**************************************************************************
    //**************************************************************************
	private void OnDisable(){
		// Unsubscribing stops the static event from keeping a reference to this component.
		ShaderLightMapData.OnLightMapShaderInitialized -= OnShaderDataReceived;
		CancelInvoke("UpdateShader");
	}
}
