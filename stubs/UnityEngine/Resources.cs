// Stand-in for the Unity engine: Resources, TextAsset, AssetBundle.
// Resources.Load(path) reads the Resources folder given to EngineHost.Setup: <path>.prefab is parsed by
// PrefabReader into a template GameObject outside the scene (Instantiate copies it into the scene);
// <path>.txt/.xml/.json/.bytes is a TextAsset. When a type is asked and there is no such file, an art type
// (texture, clip, material...) gets a blank placeholder named after the path's last part. Else null and a warning.
// Assets are cached per path. Local asset bundles can't be had here: AssetBundle.CreateFromFile gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		public string text
		{
			get
			{
				// A UTF-8 byte order mark is not part of the text.
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public byte[] bytes { get { return m_bytes; } }
	}

	public sealed class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }

		public static AssetBundle CreateFromFile(string path)
		{
			Debug.LogWarning("AssetBundle.CreateFromFile(" + path + "): local asset bundles can't be had here");
			return null;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public sealed class Resources
	{
		static readonly string[] TEXT_EXTENSIONS = { ".txt", ".xml", ".json", ".bytes" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void Reset()
		{
			s_cache.Clear();
		}

		public static Object Load(string path)
		{
			Object o = LoadFile(path);
			if (o == null) Debug.LogWarning("Resources.Load: nothing at '" + path + "'");
			return o;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = LoadFile(path);
			if (o != null && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (IsArtType(systemTypeInstance))
			{
				string key = path + "|" + systemTypeInstance.FullName;
				Object p;
				if (!s_cache.TryGetValue(key, out p) || p == null)
				{
					p = MakePlaceholder(systemTypeInstance, Path.GetFileName(path));
					s_cache[key] = p;
				}
				if (p != null) return p;
			}
			Debug.LogWarning("Resources.Load: no " + systemTypeInstance.Name + " at '" + path + "'");
			return null;
		}

		// Every prefab and text asset in that folder and below it.
		public static Object[] LoadAll(string path)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(EngineHost.ResourcesFolder ?? "", path);
			if (Directory.Exists(dir))
			{
				List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string f in files)
				{
					string rel = Path.GetRelativePath(EngineHost.ResourcesFolder, f).Replace('\\', '/');
					string ext = Path.GetExtension(rel);
					if (ext != ".prefab" && Array.IndexOf(TEXT_EXTENSIONS, ext) < 0) continue;
					Object o = LoadFile(rel.Substring(0, rel.Length - ext.Length));
					if (o != null && !list.Contains(o)) list.Add(o);
				}
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(true);
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		// A prefab or text file under the Resources folder, cached per path.
		static Object LoadFile(string path)
		{
			Object o;
			if (s_cache.TryGetValue(path, out o) && o != null) return o;
			string root = EngineHost.ResourcesFolder;
			if (string.IsNullOrEmpty(root)) return null;
			string basePath = Path.Combine(root, path);
			string name = Path.GetFileName(path);
			if (File.Exists(basePath + ".prefab"))
				o = PrefabReader.Read(basePath + ".prefab");
			else
			{
				foreach (string ext in TEXT_EXTENSIONS)
				{
					if (!File.Exists(basePath + ext)) continue;
					o = new TextAsset(name, File.ReadAllBytes(basePath + ext));
					break;
				}
			}
			if (o != null) s_cache[path] = o;
			return o;
		}

		static bool IsArtType(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && !typeof(GameObject).IsAssignableFrom(t)
				&& !typeof(Component).IsAssignableFrom(t) && !typeof(TextAsset).IsAssignableFrom(t)
				&& t != typeof(Object) && t != typeof(AssetBundle);
		}

		// A blank instance of an art type: Texture is made as a Texture2D; constructors that take sizes get 1.
		internal static Object MakePlaceholder(Type t, string name)
		{
			if (t == typeof(Texture)) t = typeof(Texture2D);
			if (t.IsAbstract) return null;
			ConstructorInfo[] ctors = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Array.Sort(ctors, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
			foreach (ConstructorInfo ci in ctors)
			{
				ParameterInfo[] ps = ci.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type pt = ps[i].ParameterType;
					if (pt == typeof(int)) args[i] = 1;
					else if (pt == typeof(string)) args[i] = name;
					else if (pt.IsValueType) args[i] = Activator.CreateInstance(pt);
					else if (pt == t) { args = null; break; }
					else args[i] = null;
				}
				if (args == null) continue;
				try
				{
					Object o = (Object)ci.Invoke(args);
					o.name = name;
					return o;
				}
				catch (TargetInvocationException)
				{
				}
			}
			return null;
		}
	}
}
