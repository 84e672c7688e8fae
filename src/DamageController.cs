/*
 * Drives the HUD damage bar: Start looks up the UIProgressBar on HUD_DAMAGEBAR, and OnCollision
 * shows the given damage on it.
 */
using UnityEngine;

public class DamageController : MonoBehaviour {

	private UIProgressBar m_damageBar;

	void Start () 
	{
		GameObject damageGO = GameObject.Find("HUD_DAMAGEBAR");
		if (damageGO)
		{
			m_damageBar = damageGO.GetComponent<UIProgressBar>();
		}

		if (m_damageBar == null)
		{
			Debug.LogWarning("DamageController - Cannot find HUD_DAMAGEBAR in GameObject", gameObject);
		}
	}

	public void OnCollision (float carDamage)
	{		
		// Capped at 100. Lower values pass through unchanged.
		m_damageBar.Value = Mathf.Min(carDamage, 100f);
	}
}
