/*
 * Makes the UIButton on this object fade out and, unless destroyOnEnd is set, fade back in,
 * looping forever. iTween drives the alpha along an easeInOutSine curve over simulationTime
 * seconds. It reports each step through updateFromValueColor and signals the end of a tween
 * through oncompleteparams. oncompleteparams then either destroys the object or starts the
 * opposite fade, using fadeState to know which fade just ended.
 */
using UnityEngine;

public enum eFadeState{Out,In,None};

public class FadeInOut : MonoBehaviour {
	
	public bool destroyOnEnd = true;
	
	public float simulationTime = 3.0f;

	private UIButton canvus;

	private eFadeState fadeState;

	void Awake(){
		this.gameObject.transform.localScale = new Vector3(1,1,1);
		canvus = this.gameObject.GetComponent<UIButton>();

		// The material is switched to an alpha-blended shader so that the alpha SetColor writes
		// shows on screen.
		canvus.renderer.material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
	}
	
	// Use this for initialization
	void Start () {
		SetFadeOut();
	}
	
	void SetFadeOut(){
		
		fadeState = eFadeState.Out;
		canvus.SetColor(new Color(1, 1, 1, 1));		
		// iTween calls the methods named in the hash by name on the target object, so renaming
		// updateFromValueColor or oncompleteparams breaks the fade.
		iTween.ValueTo(this.gameObject, iTween.Hash(
            "from",      new Color(1,1,1,1),
            "to",        new Color(1,1,1,0),
            "onupdatetarget",this.gameObject, 
			"onupdate",  "updateFromValueColor",
            "oncompletetarget",this.gameObject, 
			"oncomplete",  "oncompleteparams",
            "time",      simulationTime,
            "easetype",  "easeInOutSine"));
	}

	void SetFadeIn(){
		fadeState = eFadeState.In;
		canvus.SetColor(new Color (1, 1, 1, 0));		
		iTween.ValueTo(this.gameObject, iTween.Hash(
            "from",      new Color(1,1,1,0),
            "to",        new Color(1,1,1,1),
            "onupdatetarget",this.gameObject, 
			"onupdate",  "updateFromValueColor",
            "oncompletetarget",this.gameObject, 
			"oncomplete",  "oncompleteparams",
            "time",      simulationTime,
            "easetype",  "easeInOutSine"));
	}
	
	void updateFromValueColor(Color color){
		canvus.SetColor(color);
	}
	
	/// <summary>
	/// fadeState still holds the fade that just finished, so an In that has ended starts an Out and
	/// the reverse.
	/// </summary>
	void oncompleteparams(){
		if (destroyOnEnd){
			Destroy(this.gameObject);
		}else{
			if (fadeState == eFadeState.In)
			{
				SetFadeOut();
			}
			else
			{
				SetFadeIn();
			}
		}
	}
	
}
