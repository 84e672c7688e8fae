using UnityEngine;

public class HUDFPS : MonoBehaviour 
{
    public float updateInterval = 0.5f;
	
	private float accum 	= 0; // FPS accumulated over the interval
	private int  frames 	= 0; // Frames drawn over the interval
	private float  timeleft = 0; // Left time for current interval 
	
	void  Start()
	{
		timeleft = updateInterval;  
	}
		
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Sums instantaneous FPS values scaled by timeScale; the display shows their mean over the
		// interval.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 ) {
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			guiText.material.color = Color.yellow;
			string format = System.String.Format(" FPS {0:F2}",fps);
			guiText.text = format;
			
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
