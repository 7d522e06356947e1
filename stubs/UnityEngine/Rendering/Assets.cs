// Stand-in for Unity (UnityEngine): the art assets (Texture, Texture2D, Sprite, Material, Shader, Font); without art files they are blank, named placeholders.
namespace UnityEngine
{
	/// <summary>
	/// TextureFormat has only RGB24 and RGBA32, which LoadImage picks for JPEG and PNG data;
	/// Texture2D ignores mipChain, where Unity builds mip levels from it.
	/// </summary>
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			format = textureFormat;
		}

		public TextureFormat format { get; private set; }

		// Reads the size of a PNG or JPEG image (no pixels are kept, nothing draws them); false when the data is neither.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (ImageSize.Png(data, out w, out h))
				format = TextureFormat.RGBA32;
			else if (ImageSize.Jpeg(data, out w, out h))
				format = TextureFormat.RGB24;
			else
				return false;
			width = w;
			height = h;
			return true;
		}

		/// <summary>
		/// This has an empty body, while Unity's Apply uploads changed pixels to the GPU; no pixels
		/// are kept here.
		/// </summary>
		public void Apply() { }
	}

	internal static class ImageSize
	{
		internal static bool Png(byte[] d, out int w, out int h)
		{
			w = h = 0;
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (d == null || d.Length < 24)
				return false;
			for (int i = 0; i < sig.Length; i++)
				if (d[i] != sig[i])
					return false;
			w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
			h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
			return w > 0 && h > 0;
		}

		// Walks the JPEG segments to the first start-of-frame marker, which holds the size.
		internal static bool Jpeg(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int p = 2;
			while (p + 9 < d.Length)
			{
				if (d[p] != 0xFF)
					return false;
				byte marker = d[p + 1];
				int length = (d[p + 2] << 8) | d[p + 3];
				bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (sof)
				{
					h = (d[p + 5] << 8) | d[p + 6];
					w = (d[p + 7] << 8) | d[p + 8];
					return w > 0 && h > 0;
				}
				p += 2 + length;
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		public Sprite() { }

		public Rect rect { get; private set; }

		internal static Sprite Blank(string name) { return new Sprite { name = name }; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			if (rect.x < 0f || rect.y < 0f || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
				throw new System.ArgumentException(string.Format("Could not create sprite ({0}, {1}, {2}, {3}) from a {4}x{5} texture.",
					rect.x, rect.y, rect.width, rect.height, texture.width, texture.height));
			return new Sprite { rect = rect };
		}
	}

	/// <summary>
	/// Find never returns null here, while Unity returns null for a shader name it cannot find.
	/// </summary>
	public class Shader : Object
	{
		// Every shader is there: a blank one of that name.
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Color> m_Colors = new System.Collections.Generic.Dictionary<string, Color>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = 3000;

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
	}

	public class Font : Object
	{
		Material m_Material;

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material { name = "Font Material" };
				return m_Material;
			}
		}

		internal static Font Blank(string name) { return new Font { name = name }; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}
