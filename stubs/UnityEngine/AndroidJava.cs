// Stand-in for the Unity engine: AndroidJavaObject, AndroidJavaClass (there is no Java runtime here: every call
// is logged and answers the default value of the type asked; a Java object asked for is a blank one, as a device
// always has its activity and services).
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

		static T Answer<T>(string member)
		{
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member) : default(T);
		}

		void Log(string what, string member) { Debug.Log("AndroidJavaObject." + what + " " + m_className + "." + member + ": no Java runtime"); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
