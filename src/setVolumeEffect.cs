using UnityEngine;

public class setVolumeEffect : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Sound effects on this object play at 60% of the user's effects volume.
		this.audio.volume = GAME_SETTINGS.SoundFxVolume*0.6f;
	}
}
