/*
 * Groups a material type, name and texture names, all set together by the constructor.
 */
using UnityEngine;

public class MaterialQuality
{
	public string[] m_texNames;
	public eMaterialType m_materialType = eMaterialType.none;
	public string m_materialName = string.Empty;

	public MaterialQuality(eMaterialType materialType, string materialName, string[] texNames)
	{
		m_materialType = materialType;
		m_materialName = materialName;
		// Keeps the caller's array, not a copy.
		m_texNames = texNames;
	}
}
