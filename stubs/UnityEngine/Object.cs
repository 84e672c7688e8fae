// Stand-in for the Unity engine: Object, the base of everything the engine owns (name, hideFlags, the null
// comparison that is true for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad, FindObject(s)OfType).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;

		string m_name = "";
		internal bool m_destroyed;
		internal int m_id = NextId();

		internal static int NextId() { return ++s_nextId; }

		public HideFlags hideFlags;

		// A component's name is its GameObject's name, as in Unity.
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && c.m_gameObject != null) return c.m_gameObject.name;
				return m_name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && c.m_gameObject != null) c.m_gameObject.name = value;
				else m_name = value ?? "";
			}
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			return Same(this, other as Object);
		}

		public override int GetHashCode()
		{
			return m_id;
		}

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.m_destroyed;
		}

		static bool Same(Object a, Object b)
		{
			bool aAlive = Alive(a), bAlive = Alive(b);
			if (!aAlive && !bAlive)
			{
				// Two dead objects are equal only to null or to themselves.
				return ReferenceEquals(a, null) || ReferenceEquals(b, null) || ReferenceEquals(a, b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		// Deep copy of a GameObject hierarchy (or of a component's hierarchy, or a plain copy of an asset);
		// the copy joins the scene and its behaviours wake up. Throws for null, as Unity does.
		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go != null)
				return EngineHost.CloneHierarchy(go, null);
			Component c = original as Component;
			if (c != null)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
				EngineHost.CloneHierarchy(c.gameObject, map);
				return map[c];
			}
			Object copy = (Object)original.MemberwiseClone();
			copy.m_id = NextId();
			copy.m_destroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Destroyed at the end of the frame.
		public static void Destroy(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			EngineHost.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		// The object's whole hierarchy (its root) survives LoadLevel.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			go.transform.root.gameObject.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Scene objects of that type on active GameObjects (the array's element type is the type asked, so
		// `as T[]` works). Assets are not tracked, so asset types find nothing.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
	}

	// Identity comparison for maps keyed by engine objects (their Equals treats dead objects as null).
	internal sealed class ReferenceComparer : IEqualityComparer<Object>
	{
		public static readonly ReferenceComparer Instance = new ReferenceComparer();
		public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
		public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
	}
}
