/*
 * Wires the close button to OnCloseAd at Start, which destroys this whole full-screen object.
 */
using UnityEngine;

public class AmazonFullScreenBG : MonoBehaviour
{
    public UIButton m_closeButton;

    private void Start()
    {
        m_closeButton.scriptWithMethodToInvoke = this;
        m_closeButton.methodToInvoke = "OnCloseAd";
    }   

    private void OnCloseAd()
    {
        Destroy(gameObject);
    }
}
