// Stand-in for the Unity engine: MonoBehaviour, the base of the game's scripts. Its messages (Awake, OnEnable,
// Start, Update, ...) are found by name through reflection and called by EngineHost's frame loop; coroutines and
// Invoke timers run there too.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;
		internal bool m_onEnableCalled;

		// Runs the routine now up to its first yield; the frame loop resumes it when the yielded value says so.
		// An inactive object can't run coroutines, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_gameObject != null && m_gameObject.m_inScene && !m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineHost.StartCoroutine(this, routine);
		}

		// Calls the named method after `time` seconds of game time.
		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineHost.IsInvoking(this, methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
