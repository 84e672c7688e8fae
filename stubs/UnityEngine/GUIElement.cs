// Stand-in for the Unity engine: GUIElement, GUIText, GUITexture (nothing is drawn; they keep their settings).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material;
		public Font font;
		public int fontSize;
		public Color color = Color.white;
		public Vector2 pixelOffset;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public float lineSpacing = 1f;

		public GUIText() { material = new Material((Shader)null); }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
