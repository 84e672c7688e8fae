/*
 * Inverts the renderer visibility of every object in m_Objects each time Toggle runs.
 */
using UnityEngine;

public class ToggleEnabled : MonoBehaviour {

	public GameObject[] m_Objects;

	private void Toggle()
	{
		foreach(GameObject go in m_Objects) 
		{
			go.renderer.enabled = !go.renderer.enabled;
		}
	}
}
