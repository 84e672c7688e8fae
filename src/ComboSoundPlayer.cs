/*
 * Loads two crowd clips from Resources on Start, with paths ending in 1 and 2, and gives this
 * object its own AudioSource. PlayComboSound plays one of them at random when a probability roll
 * succeeds and the crowd sound setting is on, at 40% of effect volume.
 */
using UnityEngine;

public class ComboSoundPlayer : MonoBehaviour
{
	private const int nbSounds = 2;
	private const string ASSET_PATH = "Audio/InGame/ingame_crowd0";
	
	#region Fields
	private AudioSource m_audioSource;
	private AudioClip[] m_arSounds;
	#endregion
	
	#region MonoBehaviour
	void Start()
	{
		m_arSounds = new AudioClip[nbSounds];
		for (int i = 0; i < nbSounds; i++)
		{
			m_arSounds[i] = Resources.Load(ASSET_PATH + (i+1).ToString(), typeof(AudioClip)) as AudioClip;
		}
		m_audioSource = gameObject.AddComponent<AudioSource>();
	}
	#endregion
	
	#region Public Methods
	public void PlayComboSound()
	{
		// The roll lies in [0, 100); a probability of 0.25 plays only when it falls below 25,
		// about one call in four.
		if (Random.Range(0.0f, 100.0f) >= CONST.COMBO_SOUND_PLAY_PROBABILITY * 100
			|| GAME_SETTINGS.CrowSound == 0)
		{
			return;
		}
		
		// The integer Range excludes its maximum, so the index is 0 or 1.
		m_audioSource.clip = m_arSounds[Random.Range(0, nbSounds)];
		m_audioSource.volume = GAME_SETTINGS.SoundFxVolume * 0.4f;
		m_audioSource.Play();
	}
	#endregion
}
