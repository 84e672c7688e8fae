/*
 * Adds a reverb zone prefab instance as a child, starting disabled, and switches it when this
 * object's trigger touches layer-19 colliders named "rev_on" or "rev_off". Reset, which OnGameEnd
 * calls, disables it again.
 */
using UnityEngine;

public class ReverbController : MonoBehaviour 
{
	private AudioReverbZone 	m_reverbZone;
	
	protected void Awake()
	{
		GameObject go = Instantiate(Resources.Load("_SHARED/Prefabs/ReverbEffect")) as GameObject;
		m_reverbZone = go.GetComponent<AudioReverbZone>();
		m_reverbZone.enabled = false;
		go.transform.parent = this.transform;
	}

	public void OnTriggerEnter(Collider other)
	{
		// Other names on layer 19, and any other layer, leave the zone as it is.
		if (other.gameObject.layer == 19)
		{
			if (other.name.Equals("rev_on"))
			{
				m_reverbZone.enabled = true;
			}
			else if (other.name.Equals("rev_off"))
			{
				m_reverbZone.enabled = false;
			}
		}
	}
	
	public void Reset()
	{
		m_reverbZone.enabled = false;
	}

	void OnGameEnd(DMEvent evt)
	{
		Reset();
	}
}
