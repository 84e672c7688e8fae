/*
 * Mirrors a parent TextMesh as a second mesh drawn with a glow material. Init reads the parent's
 * TextMesh and SpriteText, copies font and layout, and subscribes to the parent's text edits so
 * later text, anchor and alignment changes are copied across. SetColor tints the material's
 * initial _Color, and Hide toggles the renderer.
 */
using UnityEngine;

public class RRTextGlow : MonoBehaviour
{	
	private const float m_sizeRatio = 1.0f;
	
	private float m_baseOffset = 0f;
	
	private TextMesh m_parentTextMesh = null;
	
	private SpriteText m_parentSpriteText = null;
	
	private TextMesh m_textMesh = null;
	
	private MeshRenderer m_meshRenderer = null;
	
	/// <summary>
	/// Base glow color read from the material's _Color; SetColor multiplies tints into this instead
	/// of into the current color.
	/// </summary>
	public Color m_initColor = Color.white;
	
	public TextMesh textMesh { get { return m_textMesh; } }
	
	public void Init(Material glowMaterial)
	{
		m_parentTextMesh = transform.parent.gameObject.GetComponent<TextMesh>();
		m_parentSpriteText = transform.parent.gameObject.GetComponent<SpriteText>();
		// Unsubscribed in OnDestroy; the null check there covers a component that never had Init
		// called.
		m_parentSpriteText.delOnTextEdit += UpdateText;
		
		InitTextGlow(glowMaterial);	
		
		transform.localScale = Vector3.one;
	}
	
	public void OnDestroy()
	{
		if (m_parentSpriteText != null)
		{
			m_parentSpriteText.delOnTextEdit -= UpdateText;
		}
	}
	
	private void InitTextGlow(Material glowMaterial)
	{
		#region MeshRenderer
		
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		meshRenderer.material = glowMaterial;
		
		#endregion
		
		#region TextMesh
		
		m_textMesh = gameObject.AddComponent<TextMesh>();
		
		m_textMesh.font = m_parentTextMesh.font;
		m_textMesh.fontSize = Mathf.RoundToInt(m_parentTextMesh.fontSize / m_sizeRatio);
		// With the size ratio of 1 the font size is copied unchanged, so characterSize is
		// multiplied by 1; a font size of 0 keeps the parent's characterSize and avoids dividing
		// by zero.
		m_textMesh.characterSize = m_textMesh.fontSize == 0 ? m_parentTextMesh.characterSize : m_parentTextMesh.characterSize * ((float)m_parentTextMesh.fontSize / (float)m_textMesh.fontSize);
		m_textMesh.anchor = m_parentTextMesh.anchor;
		m_textMesh.alignment = m_parentTextMesh.alignment;
		m_textMesh.lineSpacing = m_parentTextMesh.lineSpacing;
		m_textMesh.text = m_parentTextMesh.text;
		// Draws the glow text half a unit along z from the transform's position.
		m_textMesh.offsetZ = 0.5f;
		
		#endregion
		
		if (glowMaterial.HasProperty("_Color"))
		{
			m_initColor = glowMaterial.GetColor("_Color");
		}
		
		if (glowMaterial.HasProperty("_Offset"))
		{
			m_baseOffset = glowMaterial.GetFloat("_Offset");
		}
		else
		{
			Debug.LogWarning("WARNING: Glow material should have _Offset property!");
		}
	}
	
	private void UpdateText()
	{
		if (m_textMesh != null && m_parentTextMesh != null)
		{
			m_textMesh.text = m_parentTextMesh.text;
			m_textMesh.anchor = m_parentTextMesh.anchor;
			m_textMesh.alignment = m_parentTextMesh.alignment;
		}
	}
	
	public void Hide(bool isHidden)
	{
		// Looked up lazily because Init never stores the renderer it adds.
		if(m_meshRenderer == null)
			m_meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer) );	
		
		m_meshRenderer.enabled = !isHidden;
	}
	
	public void SetColor(Color color)
	{
		if(m_meshRenderer == null)
			m_meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer) );	
		// Accessing material gives this renderer its own material instance, so the tint does not
		// affect other glow texts.
		m_meshRenderer.material.SetColor("_Color", m_initColor *color);
	}
}
