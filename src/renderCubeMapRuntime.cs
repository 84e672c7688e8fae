/*
 * Renders the surroundings into a cube RenderTexture from this object's position with a hidden,
 * disabled camera and gives it to the renderer's material as "_Cube". Start renders every face;
 * LateUpdate re-renders all six each frame or one face per frame in turn.
 */
using UnityEngine;



[ExecuteInEditMode]
public class renderCubeMapRuntime : MonoBehaviour 
{
    public int m_CubeMapSize = 128;
    public bool m_oneFacePerFrame = false;
    private Camera m_cam;
    private RenderTexture m_rtex;
	

    //********************************************
    //********************************************
    //********************************************
    void Start()
    {
        // 63 sets all six face bits.
        UpdateCubemap(63);
    }

    //********************************************
    //********************************************
    //********************************************
    void LateUpdate()
	{
        if (m_oneFacePerFrame)
        {
             // Frame count modulo 6 cycles the faces, so each face is refreshed every sixth frame.
             int faceToRender = Time.frameCount % 6 ;
             int faceMask = 1<<faceToRender;
             UpdateCubemap(faceMask);
        }
        else
        {
             UpdateCubemap(63);
        }
    }

    //********************************************
    //********************************************
    //********************************************
    void UpdateCubemap(int faceMask = 63)
    { 
		
        // Camera and texture are created lazily, so they are rebuilt after OnDisable destroys
        // them.
        if(!m_cam)
		{	
			GameObject go = new GameObject( "CubemapCamera", typeof( Camera ) );
            go.hideFlags = HideFlags.DontSave;
            go.transform.position = transform.position;
            go.transform.rotation = Quaternion.identity;
            m_cam 				  = go.camera;
			m_cam.farClipPlane 	  = 2000;
            m_cam.enabled 		  = false;
        }
		
        if(!m_rtex)
        {
            // m_CubeMapSize is read only here, when the texture is created.
            m_rtex = new RenderTexture(m_CubeMapSize, m_CubeMapSize, 16);
            m_rtex.isCubemap		= true;
            m_rtex.hideFlags 		= HideFlags.HideAndDontSave;
            renderer.material.SetTexture("_Cube", m_rtex);
        }

        m_cam.transform.position = transform.position;       
        m_cam.RenderToCubemap(m_rtex, faceMask);
    }

    //********************************************
    //********************************************
    //********************************************
    void OnDisable()
    {
        // Both objects are destroyed so disabling, also in the editor, leaves no hidden camera or
        // texture behind.
        if (m_cam)
            DestroyImmediate(m_cam.gameObject);
        DestroyImmediate(m_rtex);
    }
}
