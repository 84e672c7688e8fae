/*
 * Wraps the SpriteText's text into a TextMesh so that it fits SpriteText.maxWidth scaled by
 * CONST.WIDTH_RATIO, either by breaking lines between words or by keeping only the tail that fits.
 * Widths are measured by writing probe strings into the TextMesh and reading its renderer bounds,
 * so the mesh text is overwritten until UpdateText writes the result. UpdateText runs in Awake, on
 * SpriteText edits through delOnTextEdit, and from LateUpdate when the width limit changes or the
 * text overflows. In play mode Awake may also build a child glow object, and the gradient colors
 * are read from the material.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(TextMesh))]
[RequireComponent(typeof(SpriteText))]
[System.Serializable]
public class RRTextController : MonoBehaviour
{
	public enum eWrapMode
	{
		newline = 0,
		cutbeginning	= 1
	};
	
	public eWrapMode m_wrapMode;
	
	/// <summary>
	/// When true, line breaks in the source become spaces before wrapping.
	/// </summary>
	public bool m_overwriteLineBreaks = false;
	
	/// <summary>
	/// Indent written at the start of each line that wrapping creates; lines started by an explicit
	/// '\n' are not indented.
	/// </summary>
	public int m_newLineSpaces = 0;
	
	private TextMesh m_textMesh = null;
	
	private SpriteText m_spriteText = null;
	
	/// <summary>
	/// MaxWidth at the last UpdateText; LateUpdate compares against it to detect a changed limit.
	/// </summary>
	private float m_lastMaxWidth = 0.0f;
	
	private RRTextGlow m_textGlow = null;
	
	/// <summary>
	/// Cleared in play mode when the quality level has no in-game glow; a non-null value also gates
	/// the glow call in SetColor.
	/// </summary>
	[SerializeField]
	public Material m_glowMaterial = null;
	
	private bool m_hasGradient = false;
	
	private Color m_topGradientColor = Color.white;
	
	private Color m_bottomGradientColor = Color.white;
	
	/// <summary>
	/// Assigned to the mesh once in VerifyMembers and then replaced by the original text.
	/// </summary>
	public string m_cachedCharacters = string.Empty;
	
	public string[] m_cachedLocalizedKeys = null;
	
	/// <summary>
	/// Set once the language offset is applied, so the size scaling and position shift happen once
	/// per object.
	/// </summary>
	private bool m_didOffset = false;
	
	/// <summary>
	/// The fields from here down are scratch state shared by the wrapping helpers during one
	/// UpdateText pass, which resets them first.
	/// </summary>
	private string m_wrappedText = string.Empty;
	
	private float m_spaceWidth = 0.0f;
	
	/// <summary>
	/// Spaces seen after the last word but not yet written; they are written only before the next
	/// word on the same line.
	/// </summary>
	private int m_spaceCount = 0;
	
	/// <summary>
	/// Width already committed to the current line, including any indent.
	/// </summary>
	private float m_lineWidthSum = 0.0f;
	
	private float m_wordWidthSum = 0.0f;
	
	private char m_curChar = ' ';
	
	private string m_curWord = string.Empty;
	
	public float TextWidth
	{
		get
		{
			// Bounds of whatever the mesh holds right now, so during measuring this is the width
			// of a probe string.
			return m_textMesh.renderer.bounds.extents.x * 2;
		}
	}
	
	public float TextHeight
	{
		get
		{
			// 1.5 times the half-extent, i.e. three quarters of the full rendered height.
			return m_textMesh.renderer.bounds.extents.y * 1.5f;
		}
	}

	public float MaxWidth
	{
		get
		{
			return m_spriteText.maxWidth * CONST.WIDTH_RATIO;
		}
	}
	
	public void Awake()
	{
		// Must run first, because UpdateText and the glow setup use m_textMesh and m_spriteText.
		VerifyMembers();
		
		UpdateText();
		
		if (Application.isPlaying)
		{
			if (!QUALITY_SPECS.HasIngameGlow()) // low quality
			{
				m_glowMaterial = null;
			}
			
			if (m_glowMaterial != null && m_textGlow == null)
			{
				// Removes one leftover child named TextGlow, found by name, before a fresh one is
				// added.
				if( transform.gameObject.transform.FindChild("TextGlow") != null)
					Object.Destroy(transform.gameObject.transform.FindChild("TextGlow").gameObject);
				
				GameObject textGlowObj = new GameObject("TextGlow");
				textGlowObj.transform.parent = transform;
				textGlowObj.transform.localPosition = Vector3.zero;
				textGlowObj.transform.localRotation = Quaternion.identity;
				textGlowObj.tag = gameObject.tag;
				textGlowObj.layer = gameObject.layer;
				m_textGlow = textGlowObj.AddComponent<RRTextGlow>();	
				m_textGlow.Init(m_glowMaterial);

				// copy language font handlers
				LanguageFontHandler[] langFontHandlers = gameObject.GetComponents<LanguageFontHandler>();
				if (langFontHandlers != null && langFontHandlers.Length > 0)
				{
					foreach (LanguageFontHandler langFontHandler in langFontHandlers)
					{
						LanguageFontHandler langFontHandlerClone = textGlowObj.AddComponent<LanguageFontHandler>();
						System.Type type = langFontHandler.GetType();
						// Copies every public field of the handler onto the clone; Refresh then
						// applies the copied settings to the glow object.
						System.Reflection.FieldInfo[] fields = type.GetFields();
						foreach (System.Reflection.FieldInfo fi in fields)
						{
							fi.SetValue(langFontHandlerClone, fi.GetValue(langFontHandler));
						}
						langFontHandlerClone.Refresh();
					}
				}
			}
		}
		
		
		if (renderer.sharedMaterial != null)
		{
			// Gradient shading is detected only by "Gradient" in the shader name; the base top and
			// bottom colors are kept so SetColor can tint them.
			m_hasGradient = renderer.sharedMaterial.shader.name.Contains("Gradient");
			
			if (m_hasGradient)
			{
				m_topGradientColor = renderer.sharedMaterial.GetColor("_TopColor");
				m_bottomGradientColor = renderer.sharedMaterial.GetColor("_BottomColor");
			}
			
			UpdateGradient();
		}
	}
	
	public void OnDestroy()
	{
		m_spriteText.delOnTextEdit -= SpriteTextUpdateText;
	}
	
	public void OnDrawGizmos()
	{
		if(transform.gameObject.activeInHierarchy == false)
			return;

		Gizmos.color = Color.blue;
		// Blue ray shows the actual text width from the estimated left edge; the red ray below
		// shows the allowed width placed according to the alignment.
		Gizmos.DrawRay(GetInitPosition() + transform.up * 0.05f, transform.right * TextWidth);
		
		Gizmos.color = Color.red;
		switch (m_textMesh.alignment)
		{
			case TextAlignment.Left:
				Gizmos.DrawRay(transform.position, transform.right * MaxWidth);
				break;
			case TextAlignment.Right:
				Gizmos.DrawRay(transform.position, -transform.right * MaxWidth);
				break;
			case TextAlignment.Center:
				Gizmos.DrawRay(transform.position - transform.right * MaxWidth / 2, transform.right * MaxWidth);
				break;
		}
	}
	
	private void UpdateGradient()
	{
		if (Application.isPlaying && m_hasGradient)
		{
			// Middle anchors use TextHeight * 0.025, lower anchors +TextHeight / 2.5, and all
			// others -TextHeight / 2.5; e.g. TextHeight 1.0 gives 0.025, 0.4 or -0.4.
			switch (m_textMesh.anchor)
			{
				case TextAnchor.MiddleLeft:
				case TextAnchor.MiddleCenter:
				case TextAnchor.MiddleRight:
					renderer.material.SetFloat("_Magic", TextHeight * 0.025f);
					break;
				case TextAnchor.LowerLeft:
				case TextAnchor.LowerCenter:
				case TextAnchor.LowerRight:
					renderer.material.SetFloat("_Magic", TextHeight / 2.5f);
					break;
				default:
					renderer.material.SetFloat("_Magic", -TextHeight / 2.5f);
					break;
			}
		}
	}
	
	public void LateUpdate()
	{
		// Rewraps when MaxWidth moved by more than 0.1 since the last pass, e.g. 10.0 to 10.2 but
		// not to 10.05, or when the text is wider than a positive MaxWidth.
		if (Mathf.Abs(MaxWidth - m_lastMaxWidth) > 0.1f ||
			(TextWidth > MaxWidth && MaxWidth > 0.0f))
		{
			UpdateText();
		}
	}
	
	public void SpriteTextUpdateText()
	{
		UpdateText();
	}
	
	public void SetColor(Color color)
	{
		if (m_hasGradient)
		{
			// Multiplies the stored base colors rather than the current ones, so repeated calls do
			// not compound the tint.
			renderer.material.SetColor("_TopColor", m_topGradientColor * color);
			renderer.material.SetColor("_BottomColor", m_bottomGradientColor * color);
		}
		else
		{
			renderer.material.SetColor("_Color", color);
		}
		
		if (m_glowMaterial != null)
		{
			m_textGlow.SetColor(color);
		}
	}
	
	private void AddSpaces()
	{
		// Writes the pending separators and counts their width toward the current line, then
		// clears the count.
		for (int i = 0; i < m_spaceCount; ++i)
		{
			m_wrappedText += ' ';
			m_lineWidthSum += m_spaceWidth;
		}
		
		m_spaceCount = 0;
	}
	
	private void AddNewWord()
	{
		// Pending spaces are written only if the line already has content, so a fresh line without
		// indent does not start with separators.
		if (m_lineWidthSum > 0.0f)
		{
			AddSpaces();
		}
		
		// Whitespace-only words are not written, but their width is still added to the line.
		if (m_curWord.Trim() != string.Empty)
		{
			m_wrappedText += m_curWord;
		}
		
		m_lineWidthSum += m_wordWidthSum;
		m_wordWidthSum = 0.0f;
		
		m_curWord = string.Empty;
	}
	
	private void CutNewWord()
	{
		// Breaks a word wider than MaxWidth: the part collected so far ends the line, and the new
		// word width starts at the current character's width. With MaxWidth 1.0 and 0.3 per
		// character, "abcd" becomes "abc\n" followed by "d".
		m_wrappedText += m_curWord + '\n';
		m_spaceCount = 0;
		m_lineWidthSum = 0.0f;
		m_wordWidthSum = GetWordWidth(m_curChar.ToString());
		m_curWord = string.Empty;
	}
	
	private void NewLine()
	{
		m_wrappedText += '\n';
		m_spaceCount = 0;
		m_lineWidthSum = 0.0f;
	}
	
	private void UpdateNewLine(string baseText)
	{
		// Text between '<' and '>' is copied verbatim with no width, and any pending word is
		// flushed before it.
		bool isSkipping = false;
		
		for (int i = 0; i < baseText.Length; ++i)
		{
			m_curChar = baseText[i];
			
			if (m_curChar == '<')
			{
				AddNewWord();
				isSkipping = true;
			}
			
			if (isSkipping)
			{
				m_wrappedText += m_curChar;
				
				if (m_curChar == '>')
				{
					isSkipping = false;
				}
				
				continue;				
			}
			
			if (m_curChar != ' ' && m_curChar != '\n')
			{
				// Widths are summed per character, so spacing between letters within a word is not
				// measured.
				m_wordWidthSum += GetWordWidth(m_curChar.ToString());
			}
			
			if (m_wordWidthSum > MaxWidth)
			{
				CutNewWord();
			}
			else if (m_wordWidthSum > 0.0f && m_lineWidthSum + m_wordWidthSum + m_spaceCount * m_spaceWidth > MaxWidth)
			{
				NewLine();
				
				for (int j = 0; j < m_newLineSpaces; ++j)
				{
					m_wrappedText += ' ';
				}
				
				// Indent spaces are already written, so no separators stay pending for the next
				// word.
				m_spaceCount = 0;
				
				// Indent width counts as used line width.
				m_lineWidthSum = GetSpaceWidth() * m_newLineSpaces;
			}
			
			if (m_curChar == '\n')
			{
				AddNewWord();
				NewLine();
			}
			else if (m_curChar == ' ')
			{
				AddNewWord();
				++m_spaceCount;
			}
			else
			{
				// Pending spaces are flushed only when the next word's first character arrives,
				// after the overflow check above has had the chance to drop them with a line
				// break.
				AddSpaces();
				m_curWord += m_curChar;
			}
		}
		
		// With an unterminated tag, everything after '<' has already been copied verbatim.
		if (isSkipping)
		{
			Debug.LogError("End of tag not found in text:" + m_spriteText.text, gameObject);
		}
		
		// Flushes the last word, which has no trailing separator.
		AddNewWord();
	}
	
	private void UpdateCutBeginning(string baseText)
	{
		// Prepends characters from the end while the whole result still measures within MaxWidth
		// and stops at the first that would overflow, keeping the longest fitting tail; tags and
		// line breaks get no special handling.
		for (int i = baseText.Length - 1; i >= 0; --i)
		{
			m_curChar = baseText[i];
			
			if (GetWordWidth(m_curChar + m_wrappedText) > MaxWidth)
			{
				return;
			}
			
			m_wrappedText = m_curChar + m_wrappedText;
		}
	}
	
	private void UpdateLanguageSettings()
	{
		// Applies once per object in play mode, and only to text with non-ASCII characters when the language
		// has an offset.
		if (Application.isPlaying && !m_didOffset && GAME_SETTINGS.GetLanguageOffset() != 0f  && !GameUtil.ContainsOnlyASCIICharacter(m_textMesh.text))
		{
			m_textMesh.characterSize *= GAME_SETTINGS.GetLanguageCharacterSizeRatio();
			
			if (m_textGlow)
			{
				m_textGlow.textMesh.characterSize = m_textMesh.characterSize;
			}

			transform.position += Vector3.down * GAME_SETTINGS.GetLanguageOffset() * GetFirstCharacterHeight();
			// Setting the flag before UpdateText matters, because UpdateText calls back into this
			// method and the flag ends that recursion; the rewrap then uses the scaled size.
			m_didOffset = true;
			UpdateText();
		}
	}
	
	public void UpdateText()
	{
		// render text  
		if (MaxWidth > 0.0f)
		{	
			string baseText = m_spriteText.Text;
			m_curChar = ' ';
			m_curWord = string.Empty;
			// Measured once per pass, before wrapping, because every later measurement overwrites
			// the mesh text.
			m_spaceWidth = GetSpaceWidth();
			m_spaceCount = 0;
			m_lineWidthSum = 0.0f;
			m_wordWidthSum = 0.0f;
			
			if (m_overwriteLineBreaks)
			{
				baseText = baseText.Replace('\n', ' ');
				// A single pass halves runs of spaces rather than collapsing them: four spaces
				// become two.
				baseText = baseText.Replace("  ", " ");
			}
			
			m_wrappedText = string.Empty;
			switch (m_wrapMode)
			{
				case eWrapMode.newline:
				{
					UpdateNewLine(baseText);
					break;
				}
				case eWrapMode.cutbeginning:
				{
					UpdateCutBeginning(baseText);
					break;
				}
			}

			// The final write replaces the probe strings left by measuring; when MaxWidth is not
			// positive, the mesh text is left as it was.
			m_textMesh.text = m_wrappedText;
		}
		
		m_lastMaxWidth = MaxWidth;
		
		UpdateLanguageSettings();
	}
	
	private float GetSpaceWidth()
	{
		// The width of "x x" minus that of "xx" isolates one space; the mesh is left holding "xx".
		m_textMesh.text = "x x";
		float width = m_textMesh.renderer.bounds.extents.x * 2;
		width -= GetWordWidth("xx");
		return width;
	}
	
	private float GetFirstCharacterHeight()
	{
		// Returns 0 for empty text; otherwise it measures the first character alone and then
		// restores the text.
		if (m_textMesh.text.Length == 0)
		{
			return 0f;
		}
		
		string tempText = m_textMesh.text;
		m_textMesh.text = tempText[0].ToString();
		float characterMaxHeight = TextHeight;
		m_textMesh.text = tempText;
		
		return characterMaxHeight;
	}
	
	private float GetWordWidth(string word)
	{
		// A whole tag string measures as minus two space widths, and this path also overwrites the
		// mesh text through GetSpaceWidth.
		if (word.StartsWith("<") && word.EndsWith(">"))
		{
			return -GetSpaceWidth() * 2;
		}
		
		m_textMesh.text = word;
		return m_textMesh.renderer.bounds.extents.x * 2;
	}
	
	private Vector3 GetInitPosition()
	{
		// Estimates the text's left and top edges from the anchor; the only caller is
		// OnDrawGizmos.
		float xPos = 0f;
		switch (m_textMesh.anchor)
		{
			case TextAnchor.LowerLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.UpperLeft:
				xPos = transform.position.x;
				break;
			case TextAnchor.LowerRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.UpperRight:
				xPos = transform.position.x - TextWidth;
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.UpperCenter:
				xPos = transform.position.x - TextWidth / 2;
				break;
		}
		
		float yPos = 0f;
		switch (m_textMesh.anchor)
		{
			case TextAnchor.LowerLeft:
			case TextAnchor.LowerCenter:
			case TextAnchor.LowerRight:
				yPos = transform.position.y - TextHeight / 2;
				break;
			case TextAnchor.MiddleLeft:
			case TextAnchor.MiddleCenter:
			case TextAnchor.MiddleRight:
				yPos = transform.position.y + TextHeight / 2;
				break;
			case TextAnchor.UpperLeft:
			case TextAnchor.UpperCenter:
			case TextAnchor.UpperRight:
				yPos = transform.position.y;
				break;
		}
		
		return new Vector3(xPos, yPos, transform.position.z);
	}
	
	private void VerifyMembers()
	{
		#region SpriteText
		
		if (m_spriteText == null)
		{
			m_spriteText = GetComponent<SpriteText>();
			m_spriteText.delOnTextEdit += SpriteTextUpdateText;
		}
		
		#endregion
		
		#region TextMesh
		
		if (m_textMesh == null)
		{
			m_textMesh = GetComponent<TextMesh>();
			
			// Sets the font texture's filter mode to the quality setting; the material is shared,
			// so every text using it changes too.
			if (m_textMesh.renderer.sharedMaterial != null && m_textMesh.renderer.sharedMaterial.mainTexture != null && m_textMesh.renderer.sharedMaterial.mainTexture.filterMode != QUALITY_SPECS.GetFontFilterMode())
			{
				m_textMesh.renderer.sharedMaterial.mainTexture.filterMode = QUALITY_SPECS.GetFontFilterMode();
			}
			
			// Any non-default line spacing is replaced by the language's spacing, while a spacing
			// of exactly 1 is kept.
			if (m_textMesh.lineSpacing != 1f)
			{
				m_textMesh.lineSpacing = GAME_SETTINGS.GetLanguageLineSpacing();
			}
			
			if (m_cachedCharacters != string.Empty)
			{
				string tempText = m_textMesh.text;
				m_textMesh.text = m_cachedCharacters;
				m_textMesh.text = tempText;
			}
			
			if (m_cachedLocalizedKeys != null)
			{
				// Each localized string is assigned in turn, and the original text is restored
				// after each one.
				foreach (string cachedKey in m_cachedLocalizedKeys)
				{
					string tempText = m_textMesh.text;
					m_textMesh.text = Language.Get(cachedKey);
					m_textMesh.text = tempText;
				}
			}
		}
		
		#endregion
	}
}
