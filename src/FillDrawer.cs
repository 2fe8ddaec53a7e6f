using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flood fill: a tap fills the area of the canvas around it that Coloring.boolReadingColor leaves
/// open, as a canvas-size sprite under the zoom container. A tap on an existing fill recolours it.
/// </summary>
public class FillDrawer : MonoBehaviour, IDrawer {
	[SerializeField]
	private Coloring coloring;

	private Color curColor;
	private List<GameObject> fillObjects = new List<GameObject>();
	private Stack<FloodLine> floodLines = new Stack<FloodLine>();
	private Color32[] fillPixels;
	private int pendingPixel = -1;
	private int pendingSortingOrder;
	private static Color32 filled = new Color32(255, 255, 255, 255);

	public int SortingLayer {
		get;
		set;
	}

	public void AppStart () {
		ChangeColor();
	}

	public void ActivateDrawer () {
		ChangeColor();
	}

	public void ChangeColor () {
		curColor = DrawerMain.instance.CurColor;
	}

	public void ClearObjects () {
		foreach (GameObject fillObject in fillObjects) {
			Destroy(fillObject);
		}
		fillObjects.Clear();
	}

	// The touched canvas pixel waits for DrawEnd, so a touch that turns into a pan fills nothing.
	public void DrawBegin (Vector3 touchPosition, int sortingOrder) {
		int width = Screen.width;
		int height = CanvasBackground.Instance.CanvasHeight;
		Transform zoom = ZoomContainer.Instance.transform;
		float scale = zoom.lossyScale.x;
		// The zoom container's position is the canvas centre, so this undoes its pan and zoom.
		int x = Mathf.FloorToInt((touchPosition.x - zoom.position.x) / scale + width / 2f);
		int y = Mathf.FloorToInt((touchPosition.y - zoom.position.y) / scale + height / 2f);
		pendingSortingOrder = sortingOrder;
		pendingPixel = -1;
		if (x < 0 || y < 0 || x >= width || y >= height) {
			return;
		}
		if (!coloring.boolReadingColor[y * width + x]) {
			pendingPixel = y * width + x;
		}
	}

	public void DrawMove (Vector3 touchPosition) {
	}

	public void DrawEnd () {
		if (pendingPixel < 0) {
			return;
		}
		int width = Screen.width;
		int height = CanvasBackground.Instance.CanvasHeight;
		Transform zoom = ZoomContainer.Instance.transform;
		int pixel = pendingPixel;
		pendingPixel = -1;

		// The newest fill lies on top, so it is the one a tap recolours.
		for (int i = fillObjects.Count - 1; i >= 0; i--) {
			SpriteRenderer fillRenderer = fillObjects[i].GetComponent<SpriteRenderer>();
			if (fillObjects[i].activeSelf && fillRenderer.sprite.texture.GetPixel(pixel % width, pixel / width).a > 0) {
				DrawerMain.instance.addToUndoStack(new UndoStackObject(fillObjects[i], UndoAction.changecolor, fillRenderer.color));
				fillRenderer.color = curColor;
				return;
			}
		}

		// Scanline fill: each run between two border pixels is filled whole, then the rows above
		// and below it are searched for open runs.
		fillPixels = new Color32[width * height];
		pushLine(pixel, "start");
		while (floodLines.Count > 0) {
			FloodLine line = floodLines.Pop();
			for (int i = line.startPixel; i <= line.endPixel; i++) {
				pushOpenPixel(i - width, "up");
				pushOpenPixel(i + width, "down");
			}
		}

		Texture2D fillTexture = new Texture2D(width, height);
		fillTexture.SetPixels32(fillPixels);
		fillTexture.Apply();
		fillPixels = null;

		GameObject fillObject = new GameObject("FillObject-" + fillObjects.Count);
		fillObject.layer = gameObject.layer;
		SpriteRenderer renderer = fillObject.AddComponent<SpriteRenderer>();
		renderer.sprite = Sprite.Create(fillTexture, new Rect(0, 0, width, height), new Vector2(0, 0), 1);
		renderer.color = curColor;
		renderer.sortingLayerID = SortingLayer;
		renderer.sortingOrder = pendingSortingOrder;
		// Canvas pixel (0,0) lies half the canvas left of and below the zoom container's centre.
		fillObject.transform.SetParent(zoom, false);
		fillObject.transform.localPosition = new Vector3(-width / 2f, -height / 2f, 0);
		fillObjects.Add(fillObject);
		DrawerMain.instance.addToUndoStack(new UndoStackObject(fillObject, UndoAction.createfillobject));
	}

	public void CancelCurrentDrawingAction () {
		pendingPixel = -1;
	}

	private void pushOpenPixel (int pixel, string comeFrom) {
		if (pixel >= 0 && pixel < fillPixels.Length && !coloring.boolReadingColor[pixel] && fillPixels[pixel].a == 0) {
			pushLine(pixel, comeFrom);
		}
	}

	private void pushLine (int pixel, string comeFrom) {
		int width = Screen.width;
		int start = pixel;
		int end = pixel;
		while (start % width > 0 && !coloring.boolReadingColor[start - 1]) {
			start--;
		}
		while (end % width < width - 1 && !coloring.boolReadingColor[end + 1]) {
			end++;
		}
		for (int i = start; i <= end; i++) {
			fillPixels[i] = filled;
		}
		floodLines.Push(new FloodLine(start, end, comeFrom));
	}
}
