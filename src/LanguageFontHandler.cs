using UnityEngine;

/// <summary>
/// Put on a text that needs another font in one language: while that language is the current
/// one, the text's TextMesh uses m_font and its renderer m_fontMaterial. A text can carry one
/// handler per language.
/// </summary>
public class LanguageFontHandler : MonoBehaviour
{
	public LanguageCode m_language;
	public Font m_font;
	public Material m_fontMaterial;

	void Start()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (Language.CurrentLanguage() != m_language)
		{
			return;
		}

		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null && m_font != null)
		{
			textMesh.font = m_font;
		}

		if (renderer != null && m_fontMaterial != null)
		{
			renderer.sharedMaterial = m_fontMaterial;
		}
	}
}
