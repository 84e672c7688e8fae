/*
 * Swaps between a HOVER and a NORMAL child to show a button's pressed look, and fills both with
 * localized text. Awake finds the two children, either directly or under BTN_STATE, applies the
 * localized text and sets up the optional collider. OnEnable and Start put the button into Normal.
 * Unless IsToggle is set, the input delegate moves it to Hover on press and back to Normal on
 * release or leave. UpdateGraphics makes exactly the child matching the state active.
 */
using UnityEngine;

public class UIButtonExtention : MonoBehaviour {
	
	private eButtonState state = eButtonState.None;
	private UIButton button;
	private GameObject hoverGO;
	private GameObject normalGO;
	
	public bool IsToggle;
	
	public bool useChildBLCollider;
	public Transform bottomLeft;
	public Vector2 size;
	
	public string localizedText = string.Empty;
	
	public void UpdateLocalizedText()
	{
		if ((normalGO != null)&&( localizedText!=string.Empty))
		{
			// An empty localizedText leaves whatever text the children already have.
			normalGO.GetComponent<SpriteText>().Text = Language.Get(localizedText); 
		}
		if ((hoverGO != null)&&( localizedText!=string.Empty))
		{
			hoverGO.GetComponent<SpriteText>().Text = Language.Get(localizedText); 
		}
	}
	
	void Awake () {
		
		button = gameObject.GetComponent<UIButton>();
		// Both layouts need HOVER and NORMAL to exist. A missing child makes the .gameObject
		// access fail.
		Transform state = transform.FindChild("BTN_STATE");
		if (state == null){
			hoverGO  = transform.FindChild("HOVER").gameObject;
			normalGO = transform.FindChild("NORMAL").gameObject;
		}else{
			hoverGO  = transform.FindChild("BTN_STATE/HOVER").gameObject;
			normalGO = transform.FindChild("BTN_STATE/NORMAL").gameObject;
		}
        UpdateLocalizedText();

		if (useChildBLCollider){
			button.customCollider = true;
		}else
		if (bottomLeft != null)
		{
			// The two coordinates are stored crosswise and then passed crosswise again, so the
			// Rect starts at bottomLeft's local x and y and spans size.
			float x = bottomLeft.localPosition.y;
			float y = bottomLeft.localPosition.x;
			button.overridenRect = new Rect(y, x, size.x, size.y);
			button.overrideCollider = true;
		}
	}
	
	
	void OnDrawGizmos()
	{
		if (bottomLeft == null)
		{
			return;
		}
		
		Gizmos.color = Color.green;
		// The four rays trace the bottom, left, top and right edges of the collider rectangle in
		// the editor.
		Gizmos.DrawRay(bottomLeft.localPosition, Vector3.right * size.x);
		Gizmos.DrawRay(bottomLeft.localPosition, Vector3.up * size.y);
		Gizmos.DrawRay(bottomLeft.localPosition + Vector3.up * size.y, Vector3.right * size.x);
		Gizmos.DrawRay(bottomLeft.localPosition + Vector3.right * size.x, Vector3.up * size.y);
	}
	
	// Use this for initialization
	void Start () {
		// OnEnable has normally already set Normal by now, so this only matters if it did not.
		if (state==eButtonState.None)
		SetNormal();
		
		if (!IsToggle)
		{
			// Toggle buttons get no input delegate, so their look is left to other code.
			button.AddInputDelegate(OnInputChange);
		}	
	}
	
	void OnEnable()
	{
		// When state is None, OnEnable switches to Normal. Otherwise it re-applies the current
		// state, because the children may have been changed while disabled.
		if (hoverGO !=null && normalGO!=null && state == eButtonState.None){
			SetNormal();
		}
		else
		{
			UpdateGraphics();
		}
	}
	
	public void SetNormal()
	{
		state = eButtonState.Normal;
		UpdateGraphics();
	}
	
	public void SetHover()
	{
		state = eButtonState.Hover;
		UpdateGraphics();
	}
	
	private void OnInputChange(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE ||
			ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			// Hover is entered from None or Normal, so a press switches to hover.
			if (state != eButtonState.Hover)
			{
				SetHover();
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (state == eButtonState.Hover)
			{
				SetNormal();
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
				 ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			if (ptr.targetObj.Equals(button))
			{
				if (state == eButtonState.Hover)
				{
					SetNormal();
				}
			}
		}
	}
	
	private void UpdateGraphics()
	{
		// In state None both children are inactive.
		hoverGO.SetActive(state == eButtonState.Hover);
		normalGO.SetActive(state == eButtonState.Normal);
	}
	
	void SetLocalizeTextByKey(string textKey)
	{
		// An empty key is ignored, which leaves the current text and key unchanged.
		if (textKey!=string.Empty){	
			localizedText = textKey;
			normalGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
			hoverGO.GetComponent<SpriteText>().Text = Language.Get(textKey);
		}		
	}
	public void SetTextByForce(string text){
		// Clearing the key stops a later UpdateLocalizedText from overwriting the forced text.
		localizedText =string.Empty;
		normalGO.GetComponent<SpriteText>().Text = text;
		hoverGO.GetComponent<SpriteText>().Text = text;
	}
}
