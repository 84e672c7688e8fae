// Stand-in for the Unity engine's player loop: EngineHost is the host-facing side (setup, scene table, frames,
// quit, log) used by play/ and by the tests, and holds the engine's object model at work: the scene's objects,
// the behaviours' messages (found by name through reflection), coroutines, Invoke timers, destroys, level loads
// and Instantiate's copy. An exception from a script's message is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// ---------------------------------------------------------------- host API

		public static float FrameStep = 1f / 30f;
		public static bool QuitRequested;
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> LogLines = new List<string>();
		const int LOG_LINES_KEPT = 2000;

		// The last keyboard that TouchScreenKeyboard.Open gave; the host sets its text and done.
		public static TouchScreenKeyboard Keyboard;

		public static string DataFolder { get; private set; }
		public static string ResourcesFolder { get; private set; }
		public static string CurrentScene { get; private set; }
		// Whether the app's window has the focus (the Android activity's hasWindowFocus).
		public static bool WindowFocus { get; private set; }

		// Resets all engine state (objects, current scene, time, input, coroutines, timers, asset cache, log) and
		// reads PlayerPrefs from the data folder. The scene table is kept.
		public static void Setup(string dataFolder, string resourcesFolder, int screenWidth, int screenHeight)
		{
			// An earlier start's objects go as at a quit (OnDisable, OnDestroy), so that they leave the game's static events.
			foreach (GameObject go in s_objects.ToArray())
				if (go.m_inScene && go.transform.m_parent == null) DestroyNow(go);
			foreach (GameObject go in s_objects.ToArray()) MarkDestroyed(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingLoad = null;
			s_building = false;
			BuildingTemplate = false;
			s_fixedAccumulator = 0f;
			lock (LogLines) LogLines.Clear();
			QuitRequested = false;
			Keyboard = null;
			CurrentScene = "";
			WindowFocus = false;
			DataFolder = dataFolder;
			ResourcesFolder = resourcesFolder;
			Screen.s_width = screenWidth;
			Screen.s_height = screenHeight;
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Load();
		}

		public static void AddScene(string name, Action build)
		{
			Scenes[name] = build;
		}

		public static void LoadFirstScene()
		{
			foreach (string name in Scenes.Keys)
			{
				LoadScene(name, false);
				// The app's window gains focus once its first scene is there, as on the device.
				WindowFocus = true;
				return;
			}
			Debug.LogError("LoadFirstScene: the scene table is empty");
		}

		// One frame: time, input, a pending level load, Start, FixedUpdate, Update, coroutines, Invoke timers,
		// LateUpdate, end-of-frame coroutines, then the destroys queued by Destroy.
		public static void Frame()
		{
			Time.s_frameCount++;
			Time.s_unscaledTime += FrameStep;
			Time.s_deltaTime = FrameStep * Time.timeScale;
			Time.s_time += Time.s_deltaTime;
			Input.BeginFrame();

			if (s_pendingLoad != null)
			{
				string name = s_pendingLoad;
				s_pendingLoad = null;
				LoadScene(name, true);
			}

			RunStarts();

			s_fixedAccumulator += Time.s_deltaTime;
			while (s_fixedAccumulator >= Time.fixedDeltaTime)
			{
				s_fixedAccumulator -= Time.fixedDeltaTime;
				Time.s_inFixedUpdate = true;
				try { CallAll("FixedUpdate"); }
				finally { Time.s_inFixedUpdate = false; }
			}

			CallAll("Update");
			RunCoroutines(false);
			RunInvokes();
			CallAll("LateUpdate");
			RunCoroutines(true);
			FlushDestroys();
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_objects.RemoveAll(o => o.m_destroyed);
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		public static void RunSeconds(float s)
		{
			int n = (int)Math.Ceiling(s / FrameStep - 1e-4);
			RunFrames(Math.Max(n, 0));
		}

		// OnApplicationQuit to every behaviour, then PlayerPrefs are written.
		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		// OnApplicationPause(paused) and OnApplicationFocus(!paused) to every behaviour, as when the app goes to the
		// background and back.
		public static void Pause(bool paused)
		{
			WindowFocus = !paused;
			SendToAll("OnApplicationPause", new object[] { paused });
			SendToAll("OnApplicationFocus", new object[] { !paused });
		}

		// Every scene object, active or not (prefab templates are not in the scene).
		public static IEnumerable<GameObject> AllObjects()
		{
			return SceneObjects();
		}

		// "A/B/C" from any root named A; inactive objects are found too.
		public static GameObject FindByPath(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parent != null || go.name != parts[0]) continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null) return t.gameObject;
			}
			return null;
		}

		// Components of type T on active scene objects, in the scene's order (Camera.allCameras and the like).
		internal static List<T> FindComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (c is T && !c.m_destroyed) list.Add((T)c);
			}
			return list;
		}

		// ---------------------------------------------------------------- log

		// One line each: an exception as its type, message and innermost place in the game's code; line breaks
		// become " | ".
		internal static void WriteLog(string prefix, object message)
		{
			string text;
			Exception e = message as Exception;
			if (e != null)
			{
				string place = "";
				foreach (string frame in (e.StackTrace ?? "").Split('\n'))
				{
					string f = frame.Trim();
					if (place.Length == 0) place = f;
					if (!f.StartsWith("at UnityEngine.") && !f.StartsWith("at System.")) { place = f; break; }
				}
				text = e.GetType().FullName + ": " + e.Message + (place.Length > 0 ? " " + place : "");
			}
			else text = message == null ? "Null" : message.ToString();
			string line = prefix + text.Replace("\r\n", " | ").Replace("\n", " | ").Replace("\r", " | ");
			Console.Error.WriteLine(line);
			lock (LogLines)
			{
				LogLines.Add(line);
				if (LogLines.Count > LOG_LINES_KEPT) LogLines.RemoveRange(0, LogLines.Count - LOG_LINES_KEPT);
			}
		}

		static void LogCallbackException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogException(e);
		}

		// ---------------------------------------------------------------- scene objects

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static bool s_building;          // a scene's build action is running: messages wait until it ends
		internal static bool BuildingTemplate; // the prefab reader is making a template outside the scene
		static string s_pendingLoad;
		static float s_fixedAccumulator;

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> list = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed) list.Add(go);
			return list;
		}

		internal static void RequestLoad(string name)
		{
			if (!Scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the host's scene table");
				return;
			}
			s_pendingLoad = name;
		}

		// Destroys what DontDestroyOnLoad doesn't keep, builds the scene, wakes its objects, then (for LoadLevel,
		// not for the first scene) OnLevelWasLoaded(index) to every behaviour.
		static void LoadScene(string name, bool levelWasLoaded)
		{
			foreach (GameObject go in SceneObjects())
				if (go.transform.m_parent == null && !go.m_keepOnLoad) DestroyNow(go);

			CurrentScene = name;
			Time.s_levelLoadTime = Time.s_time;
			int index = 0;
			foreach (string key in Scenes.Keys)
			{
				if (key == name) break;
				index++;
			}

			s_objects.RemoveAll(o => o.m_destroyed);
			s_building = true;
			try { Scenes[name](); }
			catch (Exception e) { LogCallbackException(e); }
			finally { s_building = false; }

			// The scene's objects wake once it is all there, so that Awake finds the other objects.
			foreach (GameObject go in SceneObjects())
				if (go.transform.m_parent == null) Activate(go);

			if (levelWasLoaded) SendToAll("OnLevelWasLoaded", new object[] { index });
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<string, MethodInfo> s_methodCache = new Dictionary<string, MethodInfo>();

		// The most derived method of that name with that many parameters, public or not.
		static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (s_methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
			}
			s_methodCache[key] = found;
			return found;
		}

		// Calls a message if the behaviour has it; an IEnumerator result runs as a coroutine.
		static void Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				LogCallbackException(e);
			}
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_enabled && mb.m_gameObject.activeInHierarchy;
		}

		static void CallAll(string name)
		{
			MonoBehaviour[] list = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
				if (mb.m_started && Runs(mb)) Call(mb, name, null);
		}

		static void SendToAll(string name, object[] args)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) Call(mb, name, args);
		}

		static void RunStarts()
		{
			for (int round = 0; round < 100; round++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_behaviours.ToArray())
				{
					if (mb.m_started || !Runs(mb)) continue;
					mb.m_started = true;
					any = true;
					Call(mb, "Start", null);
				}
				if (!any) break;
			}
		}

		// SendMessage: the named method (0 or 1 parameter) on every script of an active object.
		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = Deliver(go, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void BroadcastMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = Broadcast(go.transform, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		static bool Broadcast(Transform t, string name, object value, bool hasValue)
		{
			bool received = Deliver(t.gameObject, name, value, hasValue);
			foreach (Transform child in t.m_children.ToArray())
				received |= Broadcast(child, name, value, hasValue);
			return received;
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go.m_destroyed || (go.m_inScene && !go.activeInHierarchy)) return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				MethodInfo m1 = FindMethod(mb.GetType(), name, 1);
				MethodInfo m0 = FindMethod(mb.GetType(), name, 0);
				Type pt = m1 != null ? m1.GetParameters()[0].ParameterType : null;
				object[] args = null;
				MethodInfo m = null;
				if (m1 != null && hasValue && (value == null || pt.IsInstanceOfType(value))) m = m1;
				else if (m0 != null) m = m0;
				else if (m1 != null && !hasValue) m = m1;
				else if (m1 != null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter doesn't fit");
					continue;
				}
				if (m == null) continue;
				if (m == m1) args = new object[] { value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value };
				received = true;
				try { m.Invoke(mb, args); }
				catch (Exception e) { LogCallbackException(e); }
			}
			return received;
		}

		// ---------------------------------------------------------------- components and activation

		static Dictionary<string, Type> s_componentTypes;

		// A Component type by simple name among the loaded assemblies.
		internal static Type FindComponentType(string name)
		{
			if (s_componentTypes == null)
			{
				Dictionary<string, Type> map = new Dictionary<string, Type>();
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
						if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !map.ContainsKey(t.Name))
							map[t.Name] = t;
				}
				s_componentTypes = map;
			}
			Type found;
			return s_componentTypes.TryGetValue(name, out found) ? found : null;
		}

		// The components that [RequireComponent] names come first, as in Unity.
		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && go.m_inScene && !s_building && go.activeInHierarchy) Wake(mb);
			return c;
		}

		// Awake once (registering the behaviour with the frame loop), then OnEnable when enabled.
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				s_behaviours.Add(mb);
				Call(mb, "Awake", null);
			}
			if (mb.m_enabled && !mb.m_onEnableCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_onEnableCalled = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Sleep(MonoBehaviour mb)
		{
			if (!mb.m_onEnableCalled) return;
			mb.m_onEnableCalled = false;
			Call(mb, "OnDisable", null);
		}

		// Wakes the scripts of an object and of its active children.
		static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || !go.m_inScene) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed) Wake(mb);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				Activate(child.gameObject);
		}

		// Sends OnDisable through a hierarchy that has just gone inactive and stops its coroutines.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				Sleep(mb);
				StopCoroutines(mb);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) Deactivate(child.gameObject);
		}

		internal static void ChangeActive(GameObject go, bool value)
		{
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			HierarchyActiveChanged(go, was);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.m_inScene || s_building) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (go == null || !go.m_inScene || s_building || !go.activeInHierarchy) return;
			if (mb.m_enabled) Wake(mb);
			else Sleep(mb);
		}

		// ---------------------------------------------------------------- destroy

		static readonly List<Object> s_destroyQueue = new List<Object>();

		internal static void QueueDestroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !obj.m_destroyed && !s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] list = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (!go.m_inScene)
				{
					Debug.LogError("Destroying assets is not permitted to avoid data loss: " + go.name);
					return;
				}
				if (go.activeInHierarchy) Deactivate(go);
				SendDestroy(go);
				Transform parent = go.transform.m_parent;
				if (parent != null) parent.m_children.Remove(go.transform);
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (!c.m_gameObject.m_inScene)
				{
					Debug.LogError("Destroying assets is not permitted to avoid data loss: " + c.name);
					return;
				}
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					if (mb.m_gameObject.activeInHierarchy) Sleep(mb);
					StopCoroutines(mb);
					if (mb.m_awoken) Call(mb, "OnDestroy", null);
				}
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				return;
			}
			obj.m_destroyed = true;
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb);
				if (mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy", null);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				SendDestroy(child.gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components) c.m_destroyed = true;
			foreach (Transform child in go.transform.m_children) MarkDestroyed(child.gameObject);
		}

		// ---------------------------------------------------------------- coroutines

		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			s_coroutines.Add(co);
			Step(co, false);
			return co;
		}

		static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == mb) co.m_done = true;
		}

		static void Step(Coroutine co, bool atEnd)
		{
			try
			{
				if (!co.m_routine.MoveNext())
				{
					Finish(co, atEnd);
					return;
				}
			}
			catch (Exception e)
			{
				LogCallbackException(e);
				Finish(co, atEnd);
				return;
			}
			co.m_wait = co.m_routine.Current;
			co.m_yieldFrame = Time.s_frameCount;
			co.m_yieldedAtEnd = atEnd;
			WaitForSeconds ws = co.m_wait as WaitForSeconds;
			if (ws != null) co.m_resumeTime = Time.s_time + ws.m_seconds;
		}

		// A finished coroutine resumes at once the ones that yielded it, as in Unity.
		static void Finish(Coroutine co, bool atEnd)
		{
			co.m_done = true;
			foreach (Coroutine waiter in s_coroutines.ToArray())
				if (!waiter.m_done && ReferenceEquals(waiter.m_wait, co)) Step(waiter, atEnd);
		}

		static bool Due(Coroutine co, bool atEnd)
		{
			object w = co.m_wait;
			if (w is WaitForEndOfFrame)
				return atEnd && (co.m_yieldFrame < Time.s_frameCount || !co.m_yieldedAtEnd);
			if (atEnd || co.m_yieldFrame >= Time.s_frameCount) return false;
			if (w is WaitForSeconds) return Time.s_time >= co.m_resumeTime;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).WaitFrame();
			if (w is Coroutine) return ((Coroutine)w).m_done;
			return true;
		}

		static void RunCoroutines(bool atEnd)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				MonoBehaviour owner = co.m_owner;
				GameObject go = owner.m_gameObject;
				if (owner.m_destroyed || (go != null && go.m_inScene && !go.activeInHierarchy))
				{
					co.m_done = true;
					continue;
				}
				if (Due(co, atEnd)) Step(co, atEnd);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---------------------------------------------------------------- Invoke

		sealed class InvokeTimer
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
			public bool cancelled;
		}

		static readonly List<InvokeTimer> s_invokes = new List<InvokeTimer>();

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			InvokeTimer t = new InvokeTimer();
			t.owner = mb;
			t.method = method;
			t.due = Time.s_time + time;
			t.rate = rate;
			s_invokes.Add(t);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			foreach (InvokeTimer t in s_invokes)
				if (t.owner == mb && t.method == method) t.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			foreach (InvokeTimer t in s_invokes)
				if (!t.cancelled && t.owner == mb && t.method == method) return true;
			return false;
		}

		// Timers run on game time; a repeating one fires again every `rate` seconds.
		static void RunInvokes()
		{
			foreach (InvokeTimer t in s_invokes.ToArray())
			{
				if (t.cancelled || t.owner.m_destroyed) { t.cancelled = true; continue; }
				if (Time.s_time < t.due) continue;
				if (t.rate > 0f) t.due += t.rate;
				else t.cancelled = true;
				MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
					continue;
				}
				try { m.Invoke(t.owner, null); }
				catch (Exception e) { LogCallbackException(e); }
			}
			s_invokes.RemoveAll(t => t.cancelled);
		}

		// ---------------------------------------------------------------- Instantiate

		// Copies a hierarchy into the scene: new objects and transforms, every component copied, references
		// into the copied hierarchy pointed at the copies. Scripts are copied as Unity does: a fresh instance (its
		// field initializers) that takes the original's values, arrays, lists, [Serializable] objects and engine
		// objects; other reference-typed fields (dictionaries, delegates, helpers) keep the fresh instance's own.
		// Engine components (renderers, colliders...) are copied field by field.
		internal static GameObject CloneHierarchy(GameObject original, Dictionary<Object, Object> map)
		{
			if (map == null) map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CloneObject(original, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			if (!s_building) Activate(copy);
			return copy;
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, true);
			dst.m_activeSelf = src.m_activeSelf;
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component n = c is MonoBehaviour
					? (Component)Activator.CreateInstance(c.GetType(), true)
					: (Component)CloneEngineObject(c);
				n.m_gameObject = dst;
				n.m_destroyed = false;
				Behaviour b = n as Behaviour;
				if (b != null) b.m_enabled = ((Behaviour)c).m_enabled;
				MonoBehaviour mb = n as MonoBehaviour;
				if (mb != null)
				{
					mb.m_awoken = false;
					mb.m_started = false;
					mb.m_onEnableCalled = false;
				}
				dst.m_components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.m_children)
			{
				if (child.m_destroyed) continue;
				GameObject cc = CloneObject(child.gameObject, map, pairs);
				cc.transform.m_parent = dst.transform;
				dst.transform.m_children.Add(cc.transform);
			}
			return dst;
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static Object CloneEngineObject(Object o)
		{
			Object copy = (Object)s_memberwiseClone.Invoke(o, null);
			copy.m_id = Object.NextId();
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool script = src is MonoBehaviour;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					object copied;
					if (CopyValue(v, f.FieldType, map, script, 0, out copied)) f.SetValue(dst, copied);
				}
			}
		}

		// Field types whose values a script's copy takes (the rest keep the fresh instance's own).
		static bool IsCopiedType(Type t)
		{
			return t.IsValueType || t == typeof(string) || t == typeof(object) || typeof(Object).IsAssignableFrom(t) || t.IsInterface
				|| t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || IsSerializableClass(t);
		}

		static bool IsSerializableClass(Type t)
		{
			// The game's own [Serializable] classes, as Unity serializes them (not the framework's collections).
			return t.IsClass && t.Assembly == typeof(EngineHost).Assembly && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		// The copy of one field value; false leaves the destination's own value.
		static bool CopyValue(object v, Type declared, Dictionary<Object, Object> map, bool script, int depth, out object copied)
		{
			copied = v;
			if (v == null) return !script || IsCopiedType(declared);
			Type t = v.GetType();
			if (t.IsValueType || t == typeof(string)) return true;
			Object uo = v as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object m;
				if (map.TryGetValue(uo, out m)) copied = m;
				return true;
			}
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (CopyValue(a.GetValue(i), t.GetElementType(), map, script, depth + 1, out e)) n.SetValue(e, i);
				}
				copied = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)v;
				IList n = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in l)
				{
					object e;
					n.Add(CopyValue(item, et, map, script, depth + 1, out e) ? e : null);
				}
				copied = n;
				return true;
			}
			if (!script) return true;
			if (IsSerializableClass(t) && depth < 7)
			{
				object n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object e;
						if (CopyValue(f.GetValue(v), f.FieldType, map, script, depth + 1, out e)) f.SetValue(n, e);
					}
				}
				copied = n;
				return true;
			}
			return false;
		}
	}
}
