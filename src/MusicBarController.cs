/*
 * This shows a music text bar. ShowText slides it from local y -5 up to 0 over one second and
 * schedules HideText after HIDE_TIMER seconds. HideText slides it back down to -5. On the listed
 * slower device classes, both jump straight to the end position without a tween.
 */
using UnityEngine;

public class MusicBarController : MonoBehaviour
{
	public static float HIDE_TIMER = 10f;

	//texts
    SpriteText m_musicText;
    public bool m_destroyOnComplete = false;

    private void Awake()
    {
        m_musicText = transform.FindChild("MUSICTEXT").GetComponent<SpriteText>();
    }

    public void UpdateMusicText(string text)
    {
        m_musicText.Text = text;
    }

    public void ShowText()
    {
        // Cancelling any pending hide first restarts the countdown, so repeated ShowText calls
        // keep the bar visible.
        CancelInvoke("HideText");
        Invoke("HideText", HIDE_TIMER);
        if (CONST.DEVICE_CLASS != eDeviceClass.WP8LowDevice
         && CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowDevice
         && CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowLargeDevice
         && CONST.DEVICE_CLASS != eDeviceClass.AndroidMediDevice
         && CONST.DEVICE_CLASS != eDeviceClass.AndroidMediLargeDevice)
        {
            // The bar is reset to the hidden position first, so the tween always starts at -5 even
            // if a hide was still animating.
            transform.localPosition = new Vector3(transform.localPosition.x, -5.0f, transform.localPosition.z);
            iTween.MoveTo(gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1.0f, "easeType", "linear"));
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
    }

    public void HideText()
    {
        if (CONST.DEVICE_CLASS != eDeviceClass.WP8LowDevice
        && CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowDevice
        && CONST.DEVICE_CLASS != eDeviceClass.AndroidSlowLargeDevice
        && CONST.DEVICE_CLASS != eDeviceClass.AndroidMediDevice
        && CONST.DEVICE_CLASS != eDeviceClass.AndroidMediLargeDevice)
        {
            // The bar starts from the shown position, so the slide down always covers the full
            // distance.
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            iTween.MoveTo(gameObject, iTween.Hash("y", -5, "islocal", true,  "time", 1.0f, "easeType", "linear", "oncomplete", "AnimComplete", "oncompleteTarget", gameObject));
        }
        else
        {
            transform.localPosition = new Vector3(transform.localPosition.x, -5.0f, transform.localPosition.z);
        }
    }

    void TweenComplete()
    {
        Debug.Log("AnimComplete");
    }
}
