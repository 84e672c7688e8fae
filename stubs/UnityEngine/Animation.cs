// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip and their enums (nothing is animated;
// states keep their settings, Play/Stop set which states are playing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;

		public AnimationClip() { name = ""; }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Kept outside the component so that a copy made by Instantiate starts with its own states.
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Animation, List<AnimationState>> s_states =
			new System.Runtime.CompilerServices.ConditionalWeakTable<Animation, List<AnimationState>>();

		List<AnimationState> m_states { get { return s_states.GetOrCreateValue(this); } }

		public AnimationClip clip;
		WrapMode m_wrapMode;

		public WrapMode wrapMode
		{
			get { return m_wrapMode; }
			set { m_wrapMode = value; foreach (AnimationState s in m_states) s.wrapMode = value; }
		}

		// Clips come with the art, which is not here: a state is made on first use of its name.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.name == name) return s;
				AnimationState state = new AnimationState();
				state.name = name;
				state.clip = new AnimationClip();
				state.clip.name = name;
				state.wrapMode = m_wrapMode;
				m_states.Add(state);
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.enabled) return true;
				return false;
			}
		}

		public bool Play()
		{
			if (clip == null) return false;
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in m_states)
				if (s != target && s.layer == target.layer) { s.enabled = false; s.time = 0f; }
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.name == name) { s.enabled = false; s.time = 0f; }
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }
	}
}
