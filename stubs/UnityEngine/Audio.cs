// Stand-in for the Unity engine: AudioSource, AudioClip, AudioListener, AudioReverbZone, AudioRolloffMode
// (no sound is played; they keep their settings, and Play/Pause/Stop set isPlaying).
namespace UnityEngine
{
	/// <summary>
	/// Settings are kept as plain fields, and PlayOneShot ignores its clip and volume scale here,
	/// unlike Unity, which plays the clip alongside whatever the source is already playing.
	/// </summary>
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class AudioClip : Object
	{
		// A placeholder clip holds no samples.
		public float length { get { return 0f; } }
		public int samples { get { return 0; } }

		public AudioClip() { name = ""; }
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float dopplerLevel = 1f;
		public bool bypassEffects;
		public bool bypassListenerEffects;
		public bool bypassReverbZones;

		public bool isPlaying { get { return m_playing && !m_paused; } }

		public void Play()
		{
			if (m_paused) { m_paused = false; return; }
			m_playing = true;
			time = 0f;
		}
		public void Pause() { if (m_playing) m_paused = true; }
		public void Stop() { m_playing = false; m_paused = false; time = 0f; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioReverbZone : Behaviour
	{
		public float minDistance = 10f;
		public float maxDistance = 15f;
	}
}
