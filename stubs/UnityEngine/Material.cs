// Stand-in for the Unity engine: Material and Shader (nothing is drawn; a material keeps its shader and the
// property values set on it; Shader.Find gives one Shader per name).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, object> m_props = new Dictionary<string, object>();

		public Shader shader;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_props = new Dictionary<string, object>(source.m_props);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { SetTexture("_MainTex", value); } }

		T Get<T>(string key, T fallback)
		{
			object v;
			if (m_props.TryGetValue(key, out v) && v is T) return (T)v;
			return fallback;
		}

		// No shader source here: a material has _MainTex and _Color, and every property set on it (or its source).
		public bool HasProperty(string propertyName)
		{
			return propertyName == "_MainTex" || propertyName == "_Color" || m_props.ContainsKey(propertyName);
		}

		public void SetColor(string propertyName, Color color) { m_props[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public void SetFloat(string propertyName, float value) { m_props[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetVector(string propertyName, Vector4 vector) { m_props[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_props[propertyName] = matrix; }
		public void SetTexture(string propertyName, Texture texture) { m_props[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_props[propertyName + "_ST.offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_props[propertyName + "_ST.scale"] = scale; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_byName = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!s_byName.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				s_byName[name] = s;
			}
			return s;
		}
	}
}
