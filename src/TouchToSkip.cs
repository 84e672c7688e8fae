/*
 * Waits for any key or touch, read through Unity Input or RRInput. It then sends targetMessage to
 * targetListener once and removes itself.
 */
using UnityEngine;

public class TouchToSkip : MonoBehaviour
{
    public GameObject targetListener;
    public string targetMessage;

	private bool hasSkiped = false;

    void Update()
    {
        if (Input.anyKey)
        {
            Skip();
        }
        else if ( RRInput.Instance.AnyKey())
        {
            Skip();
        }
    }

    public void Skip()
    {
		if (hasSkiped) 
		{
			//Work around for a weird Unity bug - do not delete this
			return;
		}
		
		hasSkiped = true;
        if (targetListener)
        {
            targetListener.SendMessage(targetMessage);
        }
        // Removes only this component, not its GameObject.
        Destroy(this);
    }
}
