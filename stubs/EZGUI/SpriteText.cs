// Replacement for the EZGUI UI toolkit: a text label. It keeps its text, colour, anchor and size, passes the text
// on to a TextMesh on the same object (if any) and tells listeners through delOnTextEdit when the text changes.
//
// Nothing is drawn; widths are estimated as half the character size per character of the longest line.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public enum Alignment_Type
	{
		Left,
		Center,
		Right
	}

	public delegate void TextEditDelegate();

	// Estimated width of one character, as a share of the character size.
	private const float CHAR_WIDTH_RATIO = 0.5f;

	public string text = string.Empty;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public float characterSize = 1f;
	public float maxWidth = 0f;

	public TextEditDelegate delOnTextEdit;

	private bool m_hidden = false;
	private TextAsset m_font;
	private Material m_fontMaterial;

	public string Text
	{
		get { return text; }
		set
		{
			text = value == null ? string.Empty : value;
			TextMesh mesh = GetComponent<TextMesh>();
			if (mesh != null)
			{
				mesh.text = text;
			}
			if (delOnTextEdit != null)
			{
				delOnTextEdit();
			}
		}
	}

	public void Hide(bool tf)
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

	public void SetAnchor(Anchor_Pos a)
	{
		anchor = a;
	}

	public void SetAlignment(Alignment_Type a)
	{
		alignment = a;
	}

	public void SetFont(TextAsset font, Material fontMaterial)
	{
		m_font = font;
		m_fontMaterial = fontMaterial;
	}

	public float TotalWidth
	{
		get
		{
			int longest = 0;
			foreach (string line in text.Split('\n'))
			{
				if (line.Length > longest)
				{
					longest = line.Length;
				}
			}
			return longest * characterSize * CHAR_WIDTH_RATIO;
		}
	}
}
