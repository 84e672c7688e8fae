/*
 * On Awake, sets the sibling TextMesh's fontSize from the entry matching the current language; if
 * either array is null or their lengths differ, it logs an error and changes nothing.
 */
using UnityEngine;

public class RRTextLanguageSize : MonoBehaviour
{
	public LanguageCode[] m_arLanguages;
	public int[] m_sizes;
	
	public void Awake()
	{
		if (m_arLanguages == null || m_sizes == null || m_arLanguages.Length != m_sizes.Length)
		{
			Debug.LogError("Null or not equal lengths!");
			return;
		}
		
		for (int i=0; i<m_arLanguages.Length; i++)
		{
			if ( m_arLanguages[i] == GAME_SETTINGS.Language )
			{
				TextMesh txtMesh = GetComponent<TextMesh>();
				// If a language is listed more than once, the last matching size wins.
				txtMesh.fontSize = m_sizes[i];
			}
		}
	}
}
