/*
 * Animates the object's vertical scale between 2 and 1 over actionTime seconds: DoWideIn shrinks
 * it from 2 to 1, and DoWideOut grows it from 1 to 2.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour
{
	private bool doAction = false;
	private float timeSum = 0;

	private float targetValue = 0;
	public float actionTime = 3;
    private bool wideIn = true;

    // Use this for initialization
	void Start () 
    {
        // SendMessage reaches DoWideIn on this object's components, so the wide-in starts on the
        // first frame.
        SendMessage("DoWideIn");
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (doAction)
        {
            timeSum += Time.deltaTime;

            float val = timeSum / actionTime;

            val = Mathf.Clamp01(val);

            if (wideIn)
                transform.localScale = new Vector3(1, 2 - (targetValue * val), 1);
            else
                transform.localScale = new Vector3(1, 1 + (targetValue * val), 1);

            // val is clamped, so it reaches exactly 1 once timeSum passes actionTime.
            if (val == 1)
                doAction = false;
        }
	}

    public void DoWideIn()
    {
        doAction = true;
        wideIn = true;
        targetValue = 1;
        timeSum = 0;

        transform.localScale = new Vector3(1, 2, 1);
    }

    public void DoWideOut()
    {
        if (doAction)
        {
            // Reversing mid-animation keeps the scale continuous: with actionTime 3 and 1 s into a
            // wide-in, the scale is 1.667; timeSum becomes 2, and the wide-out also gives 1.667.
            timeSum = actionTime - timeSum;
        }

        else
        {
            timeSum = 0;
            transform.localScale = new Vector3(1, 1, 1);
        }

        targetValue = 1;

        doAction = true;
        wideIn = false;
    }
}
