/*
 * Caches the LensFlare in Start, and UpdateFlareColor, which needs that first, fades the flare by
 * its depth in front of the main camera.
 */
using UnityEngine;

public class FlareFade : MonoBehaviour
{
	private LensFlare m_lensFlare;

	private float strength = 10.0f;

	public void Start ()
	{
		m_lensFlare = ((Component)this).gameObject.GetComponent<LensFlare>();
	}

	public void UpdateFlareColor ()
	{
	    // When object and camera face opposite ways, brightness is strength over depth: depth 20
	    // gives 0.5 and any depth up to 10 gives 1; otherwise the flare goes black.
	    if (Vector3.Dot(((Component)Camera.main).transform.forward, ((Component)this).transform.forward) < 0f)
	    {
	        Vector3 dir = ((Component)this).gameObject.transform.position - ((Component)Camera.main).transform.position;
	        float num = Vector3.Dot(dir, ((Component)Camera.main).transform.forward);
	        float colorAlpha = Mathf.Clamp01(this.strength / num);
	        this.m_lensFlare.color = new Color(colorAlpha, colorAlpha, colorAlpha, 1f);
	    }
	    else
	    {
	        m_lensFlare.color = Color.black;
	    }
	}
}
