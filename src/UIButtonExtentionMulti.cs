/*
 * Shows one entry of LocalizedStrings, translated through Language.Get, on a button with HOVER and
 * NORMAL text children. The UILeftButton and UIRightButton children step backward and forward,
 * wrapping at both ends. A tap on the main button also steps forward. currentIndex is the single
 * position shared by all three buttons. The main button's input delegate also swaps HOVER and
 * NORMAL to show the pressed look.
 */
using UnityEngine;

public class UIButtonExtentionMulti : MonoBehaviour
{
    public	string[]	LocalizedStrings;

    private	UIButton	button;
    private	UIButton	leftButton;
    private	UIButton	rightButton;
    private	SpriteText	hoverText;
    private	SpriteText	normalText;

    private int currentIndex = 0;

    void	Awake()
    {
        button = gameObject.GetComponent<UIButton>();

        hoverText = transform.FindChild("HOVER").gameObject.GetComponent<SpriteText>();
        normalText = transform.FindChild("NORMAL").gameObject.GetComponent<SpriteText>();
        leftButton = transform.FindChild("UILeftButton").gameObject.GetComponent<UIButton>();
        rightButton = transform.FindChild("UIRightButton").gameObject.GetComponent<UIButton>();

        // This runs in Awake, so the normal text is showing before the first frame.
        SetNormal();

    }
    void	Start()
    {
        // With an empty list the children keep their existing text.
        if (LocalizedStrings.Length > 0)
            SetText(0);    
    
    	button.AddInputDelegate(OnInputChange);

    	leftButton.AddInputDelegate(OnLeft);
    	rightButton.AddInputDelegate(OnRight);
    }   

	private void	SetNormal()
	{
		hoverText.Hide(true);
		normalText.Hide(false);
	}
    private	void	SetHover()
    {
        hoverText.Hide(false);
        normalText.Hide(true);
    }
    private	void	OnInputChange(ref POINTER_INFO ptr)
    {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The tap is forwarded with the same pointer, so OnRight's TAP check passes and the
			// text advances before the hover look is set.
			OnRight(ref ptr);
		}

        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ||
            ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE)
        {
            SetHover();
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.NO_CHANGE && (UIButton)ptr.targetObj == button)
        {
            SetHover();
        }
        else
        {
            SetNormal();
        }
    }

    private	void	OnLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
        
        currentIndex--;
        // Going back from index 0 wraps to the last entry. With 3 strings, 0 becomes 2.
        if (currentIndex < 0)
          currentIndex =   LocalizedStrings.Length-1;
        
        SetText(currentIndex);
    }
    private	void	OnRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
            return;
	
  		currentIndex ++;
        // Going past the last entry wraps to 0. With 3 strings, 2 becomes 0.
        if (currentIndex >= LocalizedStrings.Length )
           currentIndex = 0;
        
                
        SetText(currentIndex);
    }

    private	void	SetText(int index)
    {
        // Both children get the same text, so switching between hover and normal never changes the
        // wording.
        hoverText.Text = Language.Get(LocalizedStrings[index]);
        normalText.Text = Language.Get(LocalizedStrings[index]);
    }
}
