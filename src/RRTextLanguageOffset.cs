/*
 * On Awake, adds to the world position the offset paired with each entry matching the current
 * language; mismatched or null arrays only log an error.
 */
using UnityEngine;

public class RRTextLanguageOffset : MonoBehaviour
{
	public LanguageCode[] m_arLanguages;
	public Vector3[] m_offsets;
	
	public void Awake()
	{
		if (m_arLanguages == null || m_offsets == null || m_arLanguages.Length != m_offsets.Length)
		{
			Debug.LogError("Null or not equal lengths!");
			return;
		}
		
		for (int i=0; i<m_arLanguages.Length; i++)
		{
			if ( m_arLanguages[i] == GAME_SETTINGS.Language )
			{
				// If a language is listed more than once, each matching offset is added.
				transform.position += m_offsets[i];
			}
		}
	}
}
