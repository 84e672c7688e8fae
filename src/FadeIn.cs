/*
 * Fades the UIButton on this object from fully transparent to fully opaque over fadeDuration
 * seconds while keeping its RGB. Start zeroes the alpha and sends StartFading, which captures the
 * color and arms the timer. Update then raises the alpha each frame until the timer runs out.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
	public float fadeDuration = 1.0f;
	public bool doFading = true;
	private UIButton canvus;
	private float timeLeft;
	private Color c;
	private float alpha;
	
	void Awake(){
		// The scale is reset to one so that an inherited scale does not change the faded button's
		// size.
		this.gameObject.transform.localScale = new Vector3(1,1,1);
		canvus = this.gameObject.GetComponent<UIButton>();
	}
	
	// Use this for initialization
	void Start () {
		c = canvus.color;
		canvus.SetColor(new Color(c.r,c.g,c.b,0));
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
				// alpha falls from 1 to 0 as time passes, so the applied 1-alpha rises. For
				// example, with fadeDuration 1 and 0.25 s gone, timeLeft is 0.75 and the button
				// shows alpha 0.25.
				alpha = (timeLeft)/fadeDuration;
				alpha = Mathf.Clamp01(alpha);
				canvus.SetColor(new Color(c.r,c.g,c.b,1-alpha));
			}else{
				// The final frame pins alpha to exactly 1 and stops the fade. A fadeDuration of 0
				// reaches this branch on the first Update, so no division by zero happens.
				canvus.SetColor(new Color(c.r,c.g,c.b,1));
				doFading = false;
			}
		}
	}
}
