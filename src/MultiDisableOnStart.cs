/*
 * On Start, deactivates each listed object found by name on this object or its descendants through
 * GameUtil.FindChildByName; names with no match are skipped.
 */
using UnityEngine;

public class MultiDisableOnStart : MonoBehaviour 
{
    public string[] m_disabledGameObjects = {"car_col", "headlights", "headbeams", "brakelights", "reverselights"};
	
	// Use this for initialization
	void Start ()
    {
		foreach(string goName in m_disabledGameObjects)
		{
			GameObject child = GameUtil.FindChildByName(gameObject, goName);
	        if (child)
	        {
	            child.SetActive(false);
	        } 
		}
	}
}
