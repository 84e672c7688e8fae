// Stand-in for the Unity engine: AndroidJavaObject, AndroidJavaClass (there is no Java runtime here: every call
// is logged and answers the default value of the type asked; a Java object asked for is a stand-in object of its own,
// as the activity and the objects it hands out always exist on a device; hasWindowFocus answers the host's window focus).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string m_className;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_className = className;
			Debug.Log("AndroidJavaObject: no Java runtime for " + className);
		}

		public void Call(string methodName, params object[] args) { Log("Call", methodName); }
		public T Call<T>(string methodName, params object[] args) { Log("Call", methodName); return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Log("CallStatic", methodName); }
		public T CallStatic<T>(string methodName, params object[] args) { Log("CallStatic", methodName); return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { Log("Get", fieldName); return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { Log("GetStatic", fieldName); return Answer<T>(fieldName); }

		T Answer<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_className + "." + member);
			if (member == "hasWindowFocus") return (T)(object)EngineHost.WindowFocus;
			return default(T);
		}

		// Each member is logged once, as some are polled every frame.
		static readonly System.Collections.Generic.HashSet<string> s_logged = new System.Collections.Generic.HashSet<string>();

		void Log(string what, string member)
		{
			string line = "AndroidJavaObject." + what + " " + m_className + "." + member + ": no Java runtime";
			if (s_logged.Add(line)) Debug.Log(line);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
