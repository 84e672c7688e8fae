// Stand-in for the Unity engine: TextMesh, Font, TextAnchor, TextAlignment (nothing is drawn; a text
// mesh keeps its settings and gives an estimate of its text's size, used for its renderer's bounds; as in Unity, a
// text mesh comes with its MeshRenderer).
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public class Font : Object
	{
		public Material material;

		public Font() { name = ""; }
		public Font(string name) { this.name = name; }
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float offsetZ;
		public bool richText = true;

		// No glyphs here: every character is taken as half a line high wide, a line as fontSize / 10 units
		// (fontSize 0 means the font's own size, taken as 16), both times characterSize.
		internal Vector3 EstimatedSize()
		{
			string t = text ?? "";
			if (richText) t = Regex.Replace(t, "<[^>]*>", "");
			string[] lines = t.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float lineHeight = (fontSize > 0 ? fontSize : 16) * 0.1f * characterSize;
			if (t.Length == 0) return Vector3.zero;
			return new Vector3(longest * lineHeight * 0.5f, lineHeight * (1f + (lines.Length - 1) * lineSpacing), 0f);
		}
	}
}
