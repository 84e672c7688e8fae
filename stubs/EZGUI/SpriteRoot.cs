// Replacement for the EZGUI UI toolkit: the base of every sprite and control (size, anchor, colour, hidden state).
//
// Nothing is drawn: the sprite keeps its values; Hide also switches the object's renderer, if it has one.
// renderCamera defaults to the camera named "UICamera", else the main camera.
// Corners (TopLeft, BottomRight) are in the sprite's local space and follow its anchor; GetCenterPoint is the
// centre in world space.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
		UPPER_LEFT,
		UPPER_CENTER,
		UPPER_RIGHT,
		MIDDLE_LEFT,
		MIDDLE_CENTER,
		MIDDLE_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_CENTER,
		BOTTOM_RIGHT
	}

	public float width = 1f;
	public float height = 1f;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.UPPER_LEFT;
	public Color color = Color.white;
	public Vector3 offset = Vector3.zero;
	public bool useNormalizedUVs2 = false;
	// Share of the width still shown after TruncateRight (1 = whole).
	public float truncateRight = 1f;

	// The camera the sprite is drawn through; unset, it is the UI camera at Start.
	public Camera renderCamera;

	protected bool m_hidden = false;

	public Camera RenderCamera
	{
		get { return renderCamera; }
		set { renderCamera = value; }
	}

	protected virtual void Start()
	{
		if (renderCamera == null)
		{
			renderCamera = UIManager.FindUICamera();
		}
	}

	public SpriteMesh spriteMesh
	{
		get { return new SpriteMesh(this); }
	}

	public virtual void Hide(bool tf)
	{
		m_hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
		{
			r.enabled = !tf;
		}
	}

	public bool IsHidden()
	{
		return m_hidden;
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	// Size comes from the width and height set on the sprite; there is no texture to measure.
	public void CalcSize()
	{
	}

	public void UpdateUVs()
	{
	}

	public void SetOffset(Vector3 o)
	{
		offset = o;
	}

	public void TruncateRight(float pct)
	{
		truncateRight = Mathf.Clamp01(pct);
	}

	public Vector3 TopLeft
	{
		get { return offset + new Vector3(AnchorLeft(), AnchorTop(), 0f); }
	}

	public Vector3 BottomRight
	{
		get { return offset + new Vector3(AnchorLeft() + width, AnchorTop() - height, 0f); }
	}

	public Vector3 GetCenterPoint()
	{
		Vector3 local = offset + new Vector3(AnchorLeft() + width * 0.5f, AnchorTop() - height * 0.5f, 0f);
		return transform.TransformPoint(local);
	}

	private float AnchorLeft()
	{
		switch (anchor)
		{
			case ANCHOR_METHOD.UPPER_CENTER:
			case ANCHOR_METHOD.MIDDLE_CENTER:
			case ANCHOR_METHOD.BOTTOM_CENTER:
				return -width * 0.5f;
			case ANCHOR_METHOD.UPPER_RIGHT:
			case ANCHOR_METHOD.MIDDLE_RIGHT:
			case ANCHOR_METHOD.BOTTOM_RIGHT:
				return -width;
			default:
				return 0f;
		}
	}

	private float AnchorTop()
	{
		switch (anchor)
		{
			case ANCHOR_METHOD.MIDDLE_LEFT:
			case ANCHOR_METHOD.MIDDLE_CENTER:
			case ANCHOR_METHOD.MIDDLE_RIGHT:
				return height * 0.5f;
			case ANCHOR_METHOD.BOTTOM_LEFT:
			case ANCHOR_METHOD.BOTTOM_CENTER:
			case ANCHOR_METHOD.BOTTOM_RIGHT:
				return height;
			default:
				return 0f;
		}
	}
}
