// Stand-in for the Unity engine: Texture, Texture2D, RenderTexture, Cubemap and their enums (nothing is drawn;
// a Texture2D keeps a pixel array so that SetPixel/GetPixel work).
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }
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

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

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
			if (format == TextureFormat.RGB24 || format == TextureFormat.RGB565) color.a = 1f;
			m_pixels[y * width + x] = color;
		}

		// Uploading and compressing mean nothing here: the pixel array is the texture.
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }

		// A real PNG of the pixel array (8-bit RGBA rows, top row first, zlib-compressed).
		public byte[] EncodeToPNG()
		{
			using (System.IO.MemoryStream raw = new System.IO.MemoryStream())
			{
				for (int y = height - 1; y >= 0; y--)
				{
					raw.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = m_pixels[y * width + x];
						raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
					}
				}
				byte[] idat;
				using (System.IO.MemoryStream z = new System.IO.MemoryStream())
				{
					using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
						zs.Write(raw.ToArray(), 0, (int)raw.Length);
					idat = z.ToArray();
				}
				using (System.IO.MemoryStream png = new System.IO.MemoryStream())
				{
					png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
					byte[] ihdr = new byte[13];
					WriteBE(ihdr, 0, (uint)width); WriteBE(ihdr, 4, (uint)height);
					ihdr[8] = 8; ihdr[9] = 6;
					WriteChunk(png, "IHDR", ihdr);
					WriteChunk(png, "IDAT", idat);
					WriteChunk(png, "IEND", new byte[0]);
					return png.ToArray();
				}
			}
		}

		static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

		static void WriteBE(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void WriteChunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			WriteBE(len, 0, (uint)data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte bt in body)
			{
				crc ^= bt;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteBE(len, 0, crc ^ 0xFFFFFFFF);
			s.Write(len, 0, 4);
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
