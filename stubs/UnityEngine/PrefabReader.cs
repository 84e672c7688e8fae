// Stand-in for the Unity engine's prefab assets: reads the plain text prefab format of Resources/**/*.prefab into
// a template GameObject hierarchy that is not part of the scene.
//   One object a line; indentation (tabs, or 2 spaces a level) gives the parent; '#' starts a comment line.
//   Name  |  -Name (inactive)  |  Name : Component1, Component2(field=value, field2="a, b")
// Component names are simple type names of Component types; Transform is implicit. Fields: public fields and
// properties, and non-public [SerializeField] fields; values string (quotes optional), int, float, bool, enums, and a
// Material by its name (a blank material of that name with the plain "Diffuse" shader: the art is not written).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		public static GameObject Read(string file)
		{
			GameObject root = null;
			List<GameObject> stack = new List<GameObject>();
			bool wasBuilding = EngineHost.BuildingTemplate;
			EngineHost.BuildingTemplate = true;
			try
			{
				string[] lines = File.ReadAllLines(file);
				for (int n = 0; n < lines.Length; n++)
				{
					string line = lines[n];
					string trimmed = line.Trim();
					if (trimmed.Length == 0 || trimmed.StartsWith("#")) continue;
					int depth = Depth(line);
					if (root != null && (depth < 1 || depth > stack.Count))
					{
						Debug.LogError(file + ":" + (n + 1) + ": bad indentation");
						continue;
					}
					if (root == null && depth != 0)
					{
						Debug.LogError(file + ":" + (n + 1) + ": the first object must not be indented");
						depth = 0;
					}
					GameObject go = ReadObject(trimmed, file + ":" + (n + 1));
					if (root == null) root = go;
					else go.transform.SetParent(stack[depth - 1].transform, false);
					if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(go);
				}
			}
			finally
			{
				EngineHost.BuildingTemplate = wasBuilding;
			}
			return root;
		}

		static int Depth(string line)
		{
			int tabs = 0, spaces = 0;
			foreach (char c in line)
			{
				if (c == '\t') tabs++;
				else if (c == ' ') spaces++;
				else break;
			}
			return tabs + spaces / 2;
		}

		static GameObject ReadObject(string text, string where)
		{
			string head = text, comps = null;
			int colon = text.IndexOf(':');
			if (colon >= 0)
			{
				head = text.Substring(0, colon).Trim();
				comps = text.Substring(colon + 1).Trim();
			}
			bool inactive = head.StartsWith("-");
			if (inactive) head = head.Substring(1).Trim();
			GameObject go = new GameObject(head, false);
			go.m_activeSelf = !inactive;
			if (comps == null) return go;
			foreach (string part in Split(comps, ','))
			{
				string spec = part.Trim();
				if (spec.Length == 0) continue;
				string typeName = spec, args = null;
				int open = spec.IndexOf('(');
				if (open >= 0)
				{
					typeName = spec.Substring(0, open).Trim();
					int close = spec.LastIndexOf(')');
					args = spec.Substring(open + 1, (close > open ? close : spec.Length) - open - 1);
				}
				if (typeName == "Transform") continue;
				Type t = EngineHost.FindComponentType(typeName);
				if (t == null)
				{
					Debug.LogWarning(where + ": unknown component " + typeName);
					continue;
				}
				Component c = go.GetComponent(t);
				if (c == null || c.GetType() != t) c = go.AddComponent(t);
				if (args == null) continue;
				foreach (string a in Split(args, ','))
				{
					int eq = a.IndexOf('=');
					if (eq < 0) continue;
					SetMember(c, a.Substring(0, eq).Trim(), Unquote(a.Substring(eq + 1).Trim()), where);
				}
			}
			return go;
		}

		// Splits at separators outside quotes and parentheses.
		static List<string> Split(string s, char sep)
		{
			List<string> parts = new List<string>();
			StringBuilder cur = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && quoted && i + 1 < s.Length) { cur.Append(c).Append(s[++i]); continue; }
				if (c == '"') quoted = !quoted;
				else if (!quoted && c == '(') depth++;
				else if (!quoted && c == ')') depth--;
				else if (!quoted && depth == 0 && c == sep) { parts.Add(cur.ToString()); cur.Length = 0; continue; }
				cur.Append(c);
			}
			parts.Add(cur.ToString());
			return parts;
		}

		static string Unquote(string v)
		{
			if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"')
			{
				v = v.Substring(1, v.Length - 2);
				return v.Replace("\\n", "\n").Replace("\\\"", "\"").Replace("\\\\", "\\");
			}
			return v;
		}

		static void SetMember(Component c, string member, string value, string where)
		{
			const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, ALL);
				PropertyInfo p = f == null ? t.GetProperty(member, ALL) : null;
				// Public writable properties can be set here as well as fields, though Unity's
				// serializer stores only fields.
				bool canSet = f != null ? (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
					: p != null && p.CanWrite && p.GetSetMethod() != null;
				if (!canSet) continue;
				Type mt = f != null ? f.FieldType : p.PropertyType;
				object v;
				if (!TryConvert(value, mt, out v))
				{
					Debug.LogWarning(where + ": can't read '" + value + "' as " + mt.Name + " for " + member);
					return;
				}
				if (f != null) f.SetValue(c, v);
				else p.SetValue(c, v);
				return;
			}
			Debug.LogWarning(where + ": " + c.GetType().Name + " has no settable member " + member);
		}

		static bool TryConvert(string s, Type t, out object v)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			v = null;
			if (t == typeof(string)) { v = s; return true; }
			if (t == typeof(int)) { int i; if (!int.TryParse(s, NumberStyles.Integer, inv, out i)) return false; v = i; return true; }
			if (t == typeof(float)) { float f; if (!float.TryParse(s.TrimEnd('f', 'F'), NumberStyles.Float, inv, out f)) return false; v = f; return true; }
			if (t == typeof(double)) { double d; if (!double.TryParse(s, NumberStyles.Float, inv, out d)) return false; v = d; return true; }
			if (t == typeof(bool)) { bool b; if (!bool.TryParse(s, out b)) return false; v = b; return true; }
			// Each Material value makes a new blank material, so two components naming the same
			// material do not share one object, unlike a Unity prefab that refers to one material
			// asset.
			if (t == typeof(Material)) { Material m = new Material(Shader.Find("Diffuse")); m.name = s; v = m; return true; }
			if (t.IsEnum)
			{
				try { v = Enum.Parse(t, s.Replace("|", ","), true); return true; }
				catch (ArgumentException) { return false; }
			}
			// Any other member type, such as a vector, a colour or an object reference, cannot be
			// set from this format, though a Unity prefab stores such fields.
			return false;
		}
	}
}
