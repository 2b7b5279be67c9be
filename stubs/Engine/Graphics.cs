// Stand-in for the game engine's graphics: textures with real pixels (PNG and JPEG through
// StbImageSharp and StbImageWriteSharp), sprites, materials, meshes, renderers, colliders,
// cameras and animators. Nothing is drawn: the screen that ReadPixels copies is a plain grey
// frame of Screen.width x Screen.height, or what the host puts in EngineHost.screen.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width
		{
			get { return 0; }
		}

		public virtual int height
		{
			get { return 0; }
		}
	}

	/// <summary>Pixels are kept as RGBA bytes, row 0 at the bottom as the engine has it.</summary>
	public class Texture2D : Texture
	{
		int m_Width;
		int m_Height;
		byte[] pixels;

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public override int width
		{
			get { return m_Width; }
		}

		public override int height
		{
			get { return m_Height; }
		}

		byte[] Pixels()
		{
			if (pixels == null)
			{
				pixels = new byte[m_Width * m_Height * 4];
			}
			return pixels;
		}

		/// <summary>Decodes a PNG or JPEG; the texture takes the image's size.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			m_Width = image.Width;
			m_Height = image.Height;
			pixels = Flip(image.Data, m_Width, m_Height);
			return true;
		}

		public byte[] EncodeToJPG()
		{
			var stream = new MemoryStream();
			new ImageWriter().WriteJpg(Flip(Pixels(), m_Width, m_Height), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
			return stream.ToArray();
		}

		static byte[] Flip(byte[] rows, int width, int height)
		{
			var flipped = new byte[rows.Length];
			int stride = width * 4;
			for (int y = 0; y < height; y++)
			{
				Buffer.BlockCopy(rows, y * stride, flipped, (height - 1 - y) * stride, stride);
			}
			return flipped;
		}

		public Color[] GetPixels()
		{
			return GetPixels(0, 0, m_Width, m_Height);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			byte[] p = Pixels();
			var colors = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					int at = ((y + j) * m_Width + x + i) * 4;
					colors[j * blockWidth + i] = new Color(p[at] / 255f, p[at + 1] / 255f, p[at + 2] / 255f, p[at + 3] / 255f);
				}
			}
			return colors;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			byte[] p = Pixels();
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					Color c = colors[j * blockWidth + i];
					int at = ((y + j) * m_Width + x + i) * 4;
					p[at] = ToByte(c.r);
					p[at + 1] = ToByte(c.g);
					p[at + 2] = ToByte(c.b);
					p[at + 3] = ToByte(c.a);
				}
			}
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255);
		}

		public void Apply()
		{
		}

		/// <summary>Gives the texture a new size; its pixels are undefined until set.</summary>
		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			pixels = null;
			return true;
		}

		/// <summary>Copies a block of the screen to the given place.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)Math.Min(source.width, Screen.width - source.x);
			int h = (int)Math.Min(source.height, Screen.height - source.y);
			var screen = new Color[w * h];
			for (int j = 0; j < h; j++)
			{
				for (int i = 0; i < w; i++)
				{
					screen[j * w + i] = EngineHost.screen != null ? EngineHost.screen[((int)source.y + j) * Screen.width + (int)source.x + i] : Color.gray;
				}
			}
			SetPixels(destX, destY, w, h, screen);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			mainTexture = source.mainTexture;
		}
	}

	public class Mesh : Object
	{
		Vector2[] m_Uv = new Vector2[0];
		Vector2[] m_Uv1 = new Vector2[0];

		/// <summary>Reading gives a copy, as the engine does.</summary>
		public Vector2[] uv
		{
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = (Vector2[])value.Clone(); }
		}

		public Vector2[] uv1
		{
			get { return (Vector2[])m_Uv1.Clone(); }
			set { m_Uv1 = (Vector2[])value.Clone(); }
		}
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[NonSerialized] bool instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; instanced = false; }
		}

		/// <summary>The object's own copy of the mesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (!instanced && m_Mesh != null)
				{
					m_Mesh = new Mesh { name = m_Mesh.name, uv = m_Mesh.uv, uv1 = m_Mesh.uv1 };
					instanced = true;
				}
				return m_Mesh;
			}
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		[NonSerialized] Material[] instances = new Material[0];

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { sharedMaterials = new[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); }
		}

		/// <summary>The renderer's own copy of its first material, made when it is not one already.</summary>
		public Material material
		{
			get { return materials.Length > 0 ? m_Materials[0] : null; }
		}

		public Material[] materials
		{
			get
			{
				if (instances.Length != m_Materials.Length)
				{
					Array.Resize(ref instances, m_Materials.Length);
				}
				for (int i = 0; i < m_Materials.Length; i++)
				{
					if (m_Materials[i] != null && !ReferenceEquals(m_Materials[i], instances[i]))
					{
						instances[i] = m_Materials[i] = new Material(m_Materials[i]);
					}
				}
				return (Material[])m_Materials.Clone();
			}
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
	}

	public sealed class Camera : Behaviour
	{
	}

	/// <summary>Plays nothing; keeps the last trigger it was given.</summary>
	public sealed class Animator : Behaviour
	{
		public string lastTrigger;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}
	}
}
