/*
 * Places stamp sprites on the canvas as SpriteRenderer objects. DrawBegin creates a stamp from
 * stampMother's UI sprite, sized to that UI element. DrawMove drags the stamp and shows the
 * wastebasket, and DrawEnd either deactivates a stamp dropped below the canvas or records it for
 * undo. DrawFromObject rebuilds a saved stamp by finding the UI object named after its sprite.
 * Every stamp is tagged StampObject and parented under the zoom container, which is how
 * ClearObjects finds them.
 */
using UnityEngine;
using UnityEngine.UI;

public class StampDrawer : MonoBehaviour, IDrawer {
	public GameObject stamp1;
	public GameObject stamp2;
	public GameObject stamp3;
	public GameObject stamp4;
	public GameObject stampMother;
	
	private GameObject currentStamp;
	
	private int currentSortingOrder;
	
	public GameObject StampPrefab;
	
	public StampWastebasket stampWasteBasket;
	
	private Vector3 startPosition;


	//***************************************
	public GameObject StampMother {
		set {
			stampMother = value;
		}
	}
	
	public int SortingLayer {
		get;
		set;
	}
	
	//***************************************
	
	public void AppStart () {
	}
	
	public void ActivateDrawer () {
	}
	
	/// <summary>
	/// Scale fits the sprite inside the mother's rect while keeping its aspect ratio: a 100 by 100
	/// rect and sprite bounds of 2 by 1 give ratios 50 and 100, so 50 is used. That is then
	/// multiplied by Screen.height/1000 (1.5 on a 1500-high screen) and by the mother's StampScale
	/// factor.
	/// </summary>
	public void InitObject () {
		GameObject currentStamp = Instantiate(StampPrefab) as GameObject;
    	currentStamp.GetComponent<SpriteRenderer>().sprite = stampMother.GetComponent<Image>().sprite;
		currentStamp.GetComponent<SpriteRenderer>().sortingLayerName = "Stamps";
		
		currentStamp.layer = 9;
		// ClearObjects relies on this tag to find stamps among the zoom container's children.
		currentStamp.tag = "StampObject";
    	
		float heightRatio = stampMother.GetComponent<RectTransform>().sizeDelta.y/currentStamp.GetComponent<SpriteRenderer>().bounds.size.y;
		float widthRatio = stampMother.GetComponent<RectTransform>().sizeDelta.x/currentStamp.GetComponent<SpriteRenderer>().bounds.size.x;
		
		float scaleFactor = Mathf.Min(widthRatio, heightRatio);
		
		float newScaleRelativeToLandscapeIndependence = 1f * Screen.height/1000;
		scaleFactor = scaleFactor * newScaleRelativeToLandscapeIndependence;
		
		scaleFactor = scaleFactor * stampMother.GetComponent<StampScale>().ScaleFactor;
		
		currentStamp.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
		
		currentStamp.AddComponent<BoxCollider2D>();
		
		// DrawerMain receives the new stamp as its drag target; the field assignment below lets
		// DrawMove and DrawEnd reach it.
		DrawerMain.instance.DragTarget = currentStamp;

		this.currentStamp = currentStamp;
  	}
  	
  	public void ClearObjects() {
  		// Binned stamps are inactive, so the zoom container's children are searched, not the tags.
  		foreach (Transform myObject in ZoomContainer.Instance.transform) {
  			if (myObject.gameObject.tag == "StampObject") {
  				Destroy(myObject.gameObject);
  			}
  		}
  	}
  	
  	public void ChangeColor() {
		// No color change for stamps
  	}
  	
  	public void DrawBegin (Vector3 touchPosition, int sortingOrder) {
  		
  		// When no mother has been assigned, the scene object named StampMid is used.
  		if (stampMother == null) {
			stampMother = GameObject.Find("StampMid");
		}
  		
  		startPosition = touchPosition;
    	
    	InitObject();		
    	currentSortingOrder = sortingOrder;
    	
    	// Uses 1002 only while dragging; DrawEnd swaps in the sorting order passed here.
    	currentStamp.GetComponent<SpriteRenderer>().sortingOrder = 1002;
    	
    	// Depth follows the sorting order: order 250 gives z -2.5, so higher orders sit nearer the
    	// camera.
    	currentStamp.transform.position = touchPosition + new Vector3(0, 0, sortingOrder/-100f);
    	
    	currentStamp.transform.parent = ZoomContainer.Instance.transform;
	}
	
	public void DrawMove (Vector3 touchPosition) {
		// Only x and y follow the touch; the depth set in DrawBegin is kept.
		currentStamp.transform.position = new Vector3(touchPosition.x, touchPosition.y, currentStamp.transform.position.z);
		
		stampWasteBasket.ShowWasteBasket(true);
		
		if (touchPosition.y < CanvasBackground.Instance.CanvasMinY) {
			stampWasteBasket.SetActive(true);
		}
		else {
			stampWasteBasket.SetActive(false);
		}
	}
	
	public void DrawEnd () {
		// A stamp dropped below the canvas is deactivated, not destroyed, and gets no undo entry;
		// ClearObjects still removes it later as a child of the zoom container.
		if (currentStamp.transform.position.y < CanvasBackground.Instance.CanvasMinY) { // below canvas, thus delete
			currentStamp.SetActive(false);
		}
		else {
			DrawerMain.instance.addToUndoStack(new UndoStackObject(currentStamp, UndoAction.create));		
			currentStamp.GetComponent<SpriteRenderer>().sortingOrder = currentSortingOrder;
		}
		stampWasteBasket.ShowWasteBasket(false);
	}
	
	public void CancelCurrentDrawingAction () {
		Destroy(currentStamp);
	}
	
	public void DrawFromObject (StampSaveObject stamp) {
		GameObject currentStamp = Instantiate(StampPrefab) as GameObject;
		GameObject stampMother = GameObject.Find(stamp.spriteName);
		
		// A saved stamp whose sprite object no longer exists is skipped, and the prefab copy is
		// destroyed.
		if (stampMother == null) { // Stamp not found, return without adding other stamp
			Destroy(currentStamp);
			return;
		}
		
    	currentStamp.GetComponent<SpriteRenderer>().sprite = stampMother.GetComponent<Image>().sprite;
    	currentStamp.GetComponent<SpriteRenderer>().sortingLayerName = "Stamps";
    	currentStamp.layer = 9;
    	currentStamp.tag = "StampObject";
		
		// Saved width and height are used directly as the scale, with height also used for z.
		currentStamp.transform.localScale = new Vector3(stamp.width, stamp.height, stamp.height);
    	
    	currentStamp.AddComponent<BoxCollider2D>();
    	
    	currentStamp.transform.localPosition = new Vector3 (stamp.posX, stamp.posY, stamp.sortingOrder/-100f);
    	
    	
    	currentStamp.GetComponent<SpriteRenderer>().sortingOrder = stamp.sortingOrder;
    	
    	currentStamp.transform.parent = ZoomContainer.Instance.transform;
    	
    	// Pushes DrawerMain's sorting counter for this layer past the loaded stamp: a counter of 5
    	// and a stamp order of 7 give 8, so new drawings come after it.
    	DrawerMain.instance.sortingOrder[SortingLayer] = Mathf.Max(DrawerMain.instance.sortingOrder[SortingLayer], stamp.sortingOrder+1);
	}
	
	/// <summary>
	/// Shows the chosen sprite in all four preview images.
	/// </summary>
	public void stampChosen (GameObject MotherObject) {
		stamp1.GetComponent<Image>().sprite = MotherObject.GetComponent<Image>().sprite;
		stamp2.GetComponent<Image>().sprite = MotherObject.GetComponent<Image>().sprite;
		stamp3.GetComponent<Image>().sprite = MotherObject.GetComponent<Image>().sprite;
		stamp4.GetComponent<Image>().sprite = MotherObject.GetComponent<Image>().sprite;
	}
}
