/*
 * Fades the UIButton on this object from fully opaque to fully transparent over fadeDuration
 * seconds while keeping its RGB. Start forces the alpha to 1 and sends StartFading to arm the
 * timer. Update then lowers the alpha each frame.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour {
	public float fadeDuration = 1.0f;
	public bool doFading = true;
	private UIButton canvus;
	private float timeLeft;
	private Color c;
	private float alpha;
	
	void Awake(){
		this.gameObject.transform.localScale = new Vector3(1,1,1);
		canvus = this.gameObject.GetComponent<UIButton>();
	}
	
	// Use this for initialization
	void Start () {
		c = canvus.color;
		canvus.SetColor(new Color(c.r,c.g,c.b,1));
		SendMessage("StartFading");
	}

	void StartFading(){
		c = canvus.color;
		doFading = true;
		timeLeft = fadeDuration;
	}
	
	// Update is called once per frame	
	void Update () {
		if (doFading){
			timeLeft -= Time.deltaTime;
			if(timeLeft >= 0){
				// For example, with fadeDuration 2 and 0.5 s gone, timeLeft is 1.5 and alpha is
				// 0.75.
				alpha = (timeLeft)/fadeDuration;
				alpha = Mathf.Clamp01(alpha);
				// Alpha goes from 1 down to 0 over fadeDuration.
				canvus.SetColor(new Color(c.r,c.g,c.b,alpha));
			}else{
				// When the timer passes zero, the alpha is set to exactly 0 and fading stops. A
				// fadeDuration of 0 lands here on the first Update, before any division.
				canvus.SetColor(new Color(c.r,c.g,c.b,0));
				doFading = false;
			}
		}
	}
}
