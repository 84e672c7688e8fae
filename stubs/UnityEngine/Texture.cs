// Stand-in for the Unity engine: Texture, Texture2D, RenderTexture, Cubemap and their enums (nothing is drawn;
// a Texture2D keeps a pixel array so that SetPixel/GetPixel work; its PNG holds only its size).
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		public FilterMode filterMode = FilterMode.Bilinear;

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;

		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, 0, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			m_pixels = new Color[Math.Max(0, width * height)];
			name = "";
		}

		// Coordinates outside the texture are clamped to its edge.
		public Color GetPixel(int x, int y)
		{
			if (width <= 0 || height <= 0) return Color.white;
			return m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			if (format == TextureFormat.RGB24) color.a = 1f;
			m_pixels[y * width + x] = color;
		}

		// Uploading and compressing mean nothing here: the pixel array is the texture.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }

		// Nothing is drawn, so the PNG holds only what its reader (EtceteraAndroid.textureFromFileAtPath) takes: the
		// signature and the start of the IHDR chunk with the width and height (big-endian).
		public byte[] EncodeToPNG()
		{
			byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0 };
			for (int i = 0; i < 4; i++)
			{
				png[19 - i] = (byte)(width >> (8 * i));
				png[23 - i] = (byte)(height >> (8 * i));
			}
			return png;
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public bool isCubemap;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			name = "";
		}
	}

	public class Cubemap : Texture
	{
		public TextureFormat format;

		public Cubemap(int size, TextureFormat format, bool mipmap)
		{
			width = size;
			height = size;
			this.format = format;
			name = "";
		}
	}
}
