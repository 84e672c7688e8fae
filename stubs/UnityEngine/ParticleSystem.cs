// Stand-in for the Unity engine: ParticleSystem (nothing is simulated or drawn; it keeps its settings, and
// Play/Pause/Stop set isPlaying).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_playing;
		bool m_paused;

		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public float startLifetime = 5f;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public bool loop = true;
		public bool playOnAwake = true;
		public float time;

		public bool isPlaying { get { return m_playing && !m_paused; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { m_playing = true; m_paused = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (m_playing) m_paused = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_playing = false; m_paused = false; time = 0f; }
		/// <summary>
		/// Clear and Emit do nothing here, unlike Unity's, which remove or emit particles.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Emit(int count) { }
	}
}
