// Stand-in for the Unity engine: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and
// AsyncOperation, the values a coroutine yields; EngineHost's frame loop resumes a coroutine when its value is due.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal object m_wait;
		internal int m_yieldFrame;
		internal bool m_yieldedAtEnd;  // yielded during the end-of-frame pass
		internal float m_resumeTime;   // for WaitForSeconds, in game time
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}

	// Waits this many seconds of game time (scaled by Time.timeScale).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	// Waits until the end of the current frame, after LateUpdate.
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		internal AsyncOperation(bool done)
		{
			m_isDone = done;
		}

		public bool isDone { get { return m_isDone; } }
	}
}
