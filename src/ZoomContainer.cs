/*
 * Pinch-zooms and drags a canvas container. Callers first record start values with
 * SetStartMultitouchValues or SetStartDragingPosition, then pass finger positions to Zoom or
 * HandleSingleFingerDraging each frame. Scale is held between 1 and 4, and KeepWithinScreenBorders
 * pushes the container back so it covers the screen width and canvas height.
 */
using UnityEngine;

public class ZoomContainer : Singleton<ZoomContainer> {

	public Vector3 StartPosition {
		get {
			return startPosition;
		}
	}

	/// <summary>
	/// Distance from the position recorded in Start.
	/// </summary>
	public Vector3 OffsetToStartPosition {
		get {
			return transform.position - startPosition;
		}
	}

	/// <summary>
	/// Zoom does nothing unless this is true.
	/// </summary>
	public bool Zooming {
		get {
			return zooming;
		}
		set {
			zooming = value;
		}
	}

	private Vector3 startPosition;
	private Vector3 startZoomContainerScale;
	private Vector3 startAverageFingerPosition;
	private Vector3 startVectorFingersToZoomContainerPosition;
	private Vector3 startVectorSingleFingerToZoomContainerPosition;
	private float startDistanceBetweenFingers;
	private bool zooming = false;

	// Use this for initialization
	void Start () {
		// ResetZoom runs first, so the recorded start position is the centered, unscaled one.
		ResetZoom();
		startPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetStartMultitouchValues(Vector3 Finger1, Vector3 Finger2) {
		startZoomContainerScale = transform.localScale;
		startDistanceBetweenFingers = Vector3.Distance(Finger1, Finger2);
		// The finger midpoint is shifted by CanvasMinY; the stored offset from it lets Zoom keep
		// the same content under the fingers.
		startAverageFingerPosition = Vector3.Lerp(Finger1, Finger2, 0.5f) - new Vector3(0f, CanvasBackground.Instance.CanvasMinY, 0f);
		startVectorFingersToZoomContainerPosition = transform.localPosition - startAverageFingerPosition;
	}

	public void Zoom(Vector3 Finger1, Vector3 Finger2) {
		if(zooming) {
			// Ratio of the current to the starting finger distance; fingers moving from 100 to 150
			// apart at start scale 1 give scale 1.5.
			float distance = Vector3.Distance(Finger1, Finger2) / startDistanceBetweenFingers;
			transform.localScale = startZoomContainerScale * distance;
			if(transform.localScale.x < 1f) {
				transform.localScale = new Vector3(1f, 1f, 1f);
			}
			if(transform.localScale.x > 4f) {
				transform.localScale = new Vector3(4f, 4f, 4f);
				// At the 4x cap the start values are reset, so pinching in scales down from 4 at
				// once instead of first undoing the extra spread.
				SetStartMultitouchValues(Finger1, Finger2);
			}
			// Recomputed from the clamped scale so the offset grows by the factor actually
			// applied.
			distance = transform.localScale.x / startZoomContainerScale.x;
			transform.localPosition = Vector3.Lerp(Finger1, Finger2, 0.5f) - new Vector3(0f, CanvasBackground.Instance.CanvasMinY, 0f) + startVectorFingersToZoomContainerPosition * distance;
			KeepWithinScreenBorders();
		}
	}

	public void ResetZoom() {
		transform.localPosition = new Vector3(Screen.width/2f, CanvasBackground.Instance.CanvasHeight/2f ,0f);
		transform.localScale = new Vector3(1f, 1f, 1f);
	}

	public void SetStartDragingPosition(Vector3 FingerPosition) {
		startVectorSingleFingerToZoomContainerPosition = FingerPosition - transform.localPosition;
	}

	public void HandleSingleFingerDraging(Vector3 FingerPosition) {
		transform.localPosition = FingerPosition - startVectorSingleFingerToZoomContainerPosition;
		KeepWithinScreenBorders();
	}

	/// <summary>
	/// Both axes use localScale.x. At scale 2 on a 1000-wide screen, minX = x - 1000 and maxX = x +
	/// 1000, so x is held between 0 and 1000. The Y corrections also reset z to startPosition.z.
	/// </summary>
	public void KeepWithinScreenBorders() {
		//center or try to keep whitespace from bottom off screen
		if(zoomContainerMinX() > 0) {
			transform.localPosition = new Vector3(transform.localScale.x*Screen.width/2f, transform.localPosition.y, transform.localPosition.z);
		}
		if(zoomContainerMinY() > 0) {
			transform.localPosition = new Vector3(transform.localPosition.x, CanvasBackground.Instance.CanvasHeight * transform.localScale.x/2f, startPosition.z);
		}
		//fore bottom and right border if it overlaps the whitepace
		if(zoomContainerMaxX() < Screen.width) {
			transform.localPosition = new Vector3(Screen.width-transform.localScale.x*Screen.width/2f, transform.localPosition.y, transform.localPosition.z);
		}
		if(zoomContainerMaxY() < CanvasBackground.Instance.CanvasHeight) {
			transform.localPosition = new Vector3(transform.localPosition.x, CanvasBackground.Instance.CanvasHeight-CanvasBackground.Instance.CanvasHeight * transform.localScale.x/2f, startPosition.z);
		}
	}

	public float zoomContainerMinX() {
		return transform.localPosition.x - Screen.width/2f * transform.localScale.x;
	}
	public float zoomContainerMinY() {
		return transform.localPosition.y - CanvasBackground.Instance.CanvasHeight * transform.localScale.x/2f;
	}
	public float zoomContainerMaxX() {
		return transform.localPosition.x + Screen.width/2f * transform.localScale.x;
	}
	public float zoomContainerMaxY() {
		return transform.localPosition.y + CanvasBackground.Instance.CanvasHeight * transform.localScale.x/2f;
	}

}
