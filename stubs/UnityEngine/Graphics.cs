// Stand-in for Unity's graphics (UnityEngine): textures, sprites, renderers and an orthographic camera that draws sprites into pixels. Written from the scripts' calls, not from Unity's source.
using System;
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4 }
	public enum FilterMode { Point, Bilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
	}

	/// <summary>Pixels are kept row by row from the bottom, as Unity's GetPixels32 gives them.</summary>
	public class Texture2D : Texture
	{
		internal Color32[] pixels;
		TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color32[w * h];
			if (format == TextureFormat.RGB24) for (int i = 0; i < pixels.Length; i++) pixels[i].a = 255;
		}

		Color32 Stored(Color32 c)
		{
			if (format == TextureFormat.RGB24) c.a = 255;
			return c;
		}

		public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }

		public Color GetPixel(int x, int y)
		{
			x = Math.Clamp(x, 0, width - 1);
			y = Math.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be width by height");
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Stored(colors[i]);
		}

		public void Apply() { }

		/// <summary>Reads a PNG; the texture takes the image's size (and RGBA32, as Unity loads PNGs).</summary>
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			format = TextureFormat.RGBA32;
			Resize(png.Width, png.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// Always 8-bit RGBA: BigGustave's palette form of a few-colour image loses bytes on odd widths.
			bool alpha = format != TextureFormat.RGB24;
			PngBuilder builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					builder.SetPixel(new Pixel(c.r, c.g, c.b, alpha ? c.a : (byte)255, false), x, height - 1 - y);
				}
			return builder.Save();
		}

		/// <summary>Copies the source rectangle (from the bottom) of RenderTexture.active to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = false)
		{
			RenderTexture from = RenderTexture.active;
			if (from == null) return;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int fx = sx + x, fy = sy + y, tx = destX + x, ty = destY + y;
					if (fx < 0 || fy < 0 || fx >= from.width || fy >= from.height || tx < 0 || ty < 0 || tx >= width || ty >= height) continue;
					pixels[ty * width + tx] = Stored(from.pixels[fy * from.width + fx]);
				}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public Color32[] pixels;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}
	}

	public class Material : Object { }

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rect's bottom left, as in Unity.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// <summary>pivot is given as a fraction of the rect (0..1).</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
		}

		/// <summary>Local bounds in world units.</summary>
		public Bounds bounds
		{
			get
			{
				return new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
					new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
			}
		}
	}

	/// <summary>What a renderer draws into: the camera's view, row by row from the bottom.</summary>
	public sealed class RenderTarget
	{
		public int width, height;
		public Color32[] pixels;
		public float pixelsPerUnit;
		readonly Vector2 center;

		public RenderTarget(int width, int height, Color32[] pixels, Vector2 center, float pixelsPerUnit)
		{
			this.width = width;
			this.height = height;
			this.pixels = pixels;
			this.center = center;
			this.pixelsPerUnit = pixelsPerUnit;
		}

		/// <summary>Pixel (i, j) covers [i, i+1) x [j, j+1) of the result.</summary>
		public Vector2 WorldToPixel(Vector3 world)
		{
			return new Vector2((world.x - center.x) * pixelsPerUnit + width / 2f, (world.y - center.y) * pixelsPerUnit + height / 2f);
		}

		public void Blend(int x, int y, Color c)
		{
			float a = Mathf.Clamp01(c.a);
			if (x < 0 || y < 0 || x >= width || y >= height || a <= 0f) return;
			int i = y * width + x;
			Color32 d = pixels[i];
			float k = 1f - a;
			pixels[i] = new Color32(Mix(c.r, a, d.r, k), Mix(c.g, a, d.g, k), Mix(c.b, a, d.b, k), Mix(1f, a, d.a, k));
		}

		static byte Mix(float src, float a, byte dst, float k) { return (byte)(Mathf.Clamp01(src) * 255f * a + dst * k + 0.5f); }
	}

	public class Renderer : Component
	{
		public int sortingLayerID;
		public int sortingOrder;

		public string sortingLayerName
		{
			set { sortingLayerID = value == "Stamps" ? 3 : 0; }
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public virtual void Draw(RenderTarget target) { }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Bounds local = sprite.bounds;
				Vector3 scale = transform.lossyScale;
				return new Bounds(transform.TransformPoint(local.center), new Vector3(Math.Abs(local.size.x * scale.x), Math.Abs(local.size.y * scale.y), 0));
			}
		}

		/// <summary>Each target pixel whose centre lies on the sprite takes the nearest texel, tinted and alpha-blended.</summary>
		public override void Draw(RenderTarget target)
		{
			if (sprite == null || sprite.texture == null) return;
			Texture2D tex = sprite.texture;
			Rect r = sprite.rect;
			float ppu = sprite.pixelsPerUnit;
			Vector2 p0 = target.WorldToPixel(transform.TransformPoint(new Vector3(-sprite.pivot.x / ppu, -sprite.pivot.y / ppu, 0)));
			Vector2 p1 = target.WorldToPixel(transform.TransformPoint(new Vector3((r.width - sprite.pivot.x) / ppu, (r.height - sprite.pivot.y) / ppu, 0)));
			int w = (int)r.width, h = (int)r.height;
			if (w <= 0 || h <= 0 || p0.x == p1.x || p0.y == p1.y) return;
			int x0 = Math.Max(0, (int)Math.Ceiling(Math.Min(p0.x, p1.x) - 0.5f)), x1 = Math.Min(target.width, (int)Math.Ceiling(Math.Max(p0.x, p1.x) - 0.5f));
			int y0 = Math.Max(0, (int)Math.Ceiling(Math.Min(p0.y, p1.y) - 0.5f)), y1 = Math.Min(target.height, (int)Math.Ceiling(Math.Max(p0.y, p1.y) - 0.5f));
			if (x0 >= x1 || y0 >= y1) return;
			var column = new int[x1 - x0];
			for (int x = x0; x < x1; x++)
				column[x - x0] = (int)r.x + Math.Clamp((int)Math.Floor((x + 0.5f - p0.x) / (p1.x - p0.x) * w), 0, w - 1);
			for (int y = y0; y < y1; y++)
			{
				int row = (int)r.y + Math.Clamp((int)Math.Floor((y + 0.5f - p0.y) / (p1.y - p0.y) * h), 0, h - 1);
				if (row < 0 || row >= tex.height) continue;
				for (int x = x0; x < x1; x++)
				{
					int col = column[x - x0];
					if (col < 0 || col >= tex.width) continue;
					Color32 t = tex.pixels[row * tex.width + col];
					if (t.a == 0) continue;
					target.Blend(x, y, new Color(t.r / 255f * color.r, t.g / 255f * color.g, t.b / 255f * color.b, t.a / 255f * color.a));
				}
			}
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>Unity's default clear colour.</summary>
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
		public int cullingMask = -1;
		public RenderTexture targetTexture;

		/// <summary>The active camera tagged "MainCamera", else the first active camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = GameObject.Live.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray();
				return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
			}
		}

		/// <summary>Clears targetTexture to backgroundColor, then draws the scene's active renderers of the culled layers by sorting layer, order and creation.</summary>
		public void Render()
		{
			RenderTexture rt = targetTexture;
			if (rt == null) return;
			Color32 clear = backgroundColor;
			Array.Fill(rt.pixels, clear);
			var target = new RenderTarget(rt.width, rt.height, rt.pixels, transform.position, rt.height / (2f * orthographicSize));
			List<Renderer> renderers = GameObject.Live.Where(g => (cullingMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Renderer>()).ToList();
			foreach (Renderer r in renderers.OrderBy(r => r.sortingLayerID).ThenBy(r => r.sortingOrder))
				r.Draw(target);
		}
	}
}
