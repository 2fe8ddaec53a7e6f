// Stand-in for Vectrosity's VectorLine (line plug-in): written from the drawers' calls, not from the vendor's source.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {

public enum Joins { Fill, Weld }
public enum EndCap { Both, Mirror }
public enum LineType { Continuous }

public class VectorLine {
	static readonly Dictionary<string, EndCap> endCaps = new Dictionary<string, EndCap>();

	readonly GameObject go;
	readonly VectorLineRenderer rend;
	Vector3[] points;

	public float maxWeldDistance;
	public float textureScale;
	public bool smoothColor;
	public int minDrawIndex;
	public int maxDrawIndex;

	/// <summary>
	/// material, lineType and joins are ignored here, while Vectrosity draws the line with them.
	/// </summary>
	public VectorLine(string name, Vector3[] points, Color color, Material material, float width, LineType lineType, Joins joins) {
		this.points = points;
		maxDrawIndex = points.Length - 1;
		go = new GameObject("Vector " + name);
		rend = go.AddComponent<VectorLineRenderer>();
		rend.color = color;
		rend.width = width;
	}

	public string endCap {
		set {
			if (value != null && !endCaps.ContainsKey(value)) Debug.LogError("VectorLine: end cap \"" + value + "\" is not set up");
		}
	}
	public int sortingLayerID { set { rend.sortingLayerID = value; } }
	public int sortingOrder { get { return rend.sortingOrder; } set { rend.sortingOrder = value; } }

	// Takes the points minDrawIndex..maxDrawIndex as they are now; the renderer draws them until the next call.
	public void Draw3D() {
		int min = Mathf.Max(minDrawIndex, 0), max = Mathf.Min(maxDrawIndex, points.Length - 1);
		int n = Mathf.Max(max - min + 1, 0);
		rend.points = new Vector3[n];
		System.Array.Copy(points, min, rend.points, 0, n);
		rend.firstSegment = min;
	}

	public void Resize(Vector3[] newPoints) { points = newPoints; }

	public void SetColor(Color color) {
		rend.color = color;
		rend.colors = null;
	}

	public void SetColors(Color[] colors) { rend.colors = (Color[]) colors.Clone(); }

	/// <summary>
	/// Only the cap type is stored here. Vectrosity builds the cap from the material and textures.
	/// </summary>
	public static void SetEndCap(string name, EndCap capType, Material material, Texture2D[] textures) {
		endCaps[name] = capType;
	}

	public static void Destroy(ref VectorLine line) {
		if (line == null) return;
		if (line.go != null) Object.Destroy(line.go);
		line = null;
	}
}

// Draws the line's polyline: round-capped thick segments, each pixel coloured once by the last segment covering it.
class VectorLineRenderer : Renderer {
	public Vector3[] points;
	public int firstSegment;
	public Color color;
	public Color[] colors;
	public float width;

	public override void Draw(RenderTarget target) {
		if (points == null || points.Length < 2) return;
		float r = Mathf.Max(width * transform.lossyScale.x * target.pixelsPerUnit / 2f, 0.5f);
		Vector2[] px = new Vector2[points.Length];
		float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
		for (int i = 0; i < px.Length; i++) {
			px[i] = target.WorldToPixel(transform.TransformPoint(points[i]));
			x0 = Mathf.Min(x0, px[i].x); y0 = Mathf.Min(y0, px[i].y);
			x1 = Mathf.Max(x1, px[i].x); y1 = Mathf.Max(y1, px[i].y);
		}
		int bx = Mathf.Max(Mathf.FloorToInt(x0 - r), 0), by = Mathf.Max(Mathf.FloorToInt(y0 - r), 0);
		int bw = Mathf.Min(Mathf.FloorToInt(x1 + r) + 1, target.width) - bx, bh = Mathf.Min(Mathf.FloorToInt(y1 + r) + 1, target.height) - by;
		if (bw <= 0 || bh <= 0) return;
		Color[] cover = new Color[bw * bh];
		bool[] hit = new bool[bw * bh];
		for (int s = 0; s < px.Length - 1; s++) {
			int ci = firstSegment + s;
			Color c = colors != null && ci < colors.Length ? colors[ci] : color;
			Vector2 a = px[s], b = px[s + 1], ab = b - a;
			float len2 = ab.x * ab.x + ab.y * ab.y;
			int sx0 = Mathf.Max(Mathf.FloorToInt(Mathf.Min(a.x, b.x) - r), bx), sx1 = Mathf.Min(Mathf.FloorToInt(Mathf.Max(a.x, b.x) + r), bx + bw - 1);
			int sy0 = Mathf.Max(Mathf.FloorToInt(Mathf.Min(a.y, b.y) - r), by), sy1 = Mathf.Min(Mathf.FloorToInt(Mathf.Max(a.y, b.y) + r), by + bh - 1);
			for (int y = sy0; y <= sy1; y++) {
				for (int x = sx0; x <= sx1; x++) {
					float qx = x + 0.5f - a.x, qy = y + 0.5f - a.y;
					float t = len2 > 0 ? Mathf.Clamp01((qx * ab.x + qy * ab.y) / len2) : 0;
					float dx = qx - t * ab.x, dy = qy - t * ab.y;
					if (dx * dx + dy * dy > r * r) continue;
					int k = (y - by) * bw + (x - bx);
					cover[k] = c;
					hit[k] = true;
				}
			}
		}
		for (int k = 0; k < hit.Length; k++) {
			if (hit[k]) target.Blend(bx + k % bw, by + k / bw, cover[k]);
		}
	}
}

}
