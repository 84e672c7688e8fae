/*
 * Swaps a SpriteText's font and material to match the current language. m_languages,
 * m_changedFonts and m_changedFontMats are parallel arrays read by index, and the check runs on
 * Start and after every text edit.
 */
using UnityEngine;

/// <summary>
/// Auto change given labels font gradient based on language
/// </summary>
public class AutoFont : MonoBehaviour
{
	public LanguageCode[] m_languages;
	public TextAsset[] m_changedFonts;
	public Material[] m_changedFontMats;
	private SpriteText m_label;

	void Awake()
	{
		m_label = gameObject.GetComponent<SpriteText>();
		m_label.delOnTextEdit += RefreshFont;
	}

	void Start()
	{
		RefreshFont();
	}

	void OnDestroy()
	{
		m_label.delOnTextEdit -= RefreshFont;
	}

	public void RefreshFont()
	{
		for(int i=0; i<m_languages.Length; i++)
		{
			// The first matching language wins. If nothing matches, the font the label already has
			// is kept.
			if(m_languages[i] == Language.CurrentLanguage())
			{
				m_label.SetFont(m_changedFonts[i], m_changedFontMats[i]);
				break;
			}
		}
	}
}
