/*
 * Routes each frame's touch and mouse input on the drawing canvas to one of three places: the
 * active drawing tool, stamp dragging, or ZoomContainer for pinch zoom and one-finger panning.
 * Update sorts the gesture into the handling flags and passes single-touch drawing to
 * handleDrawingAction, which runs the begin/move/end cycle on the active IDrawer and moves stamps.
 * handleEndTouch resets the gesture once no finger or button is down. The four drawers are looked
 * up in Awake and started in Start. Per-layer sortingOrder counters order new strokes and stamps,
 * and an undo stack records what UndoLastDraw reverts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; //needed for List
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DrawerMain : MonoBehaviour
{


	/// <summary>
	/// Cached on first access to instance by a scene search, so callers such as EraserDrawer can
	/// reach this component without a reference.
	/// </summary>
	private static DrawerMain _instance=null;
	private IDrawer activeDrawer;
	private IDrawer prevDrawer;
	private IDrawer drawerSolidLine;
	private IDrawer drawerStampLine;
	private IDrawer drawerFloodfill;
	private IDrawer drawerEraserLine;
	[SerializeField]
	private GameObject loadedDrawingGameObject;
	private Vector3 touchPosition;
	private int undoCounter;
	/// <summary>
	/// Filled through addToUndoStack by this class and by drawers; UndoLastDraw pops one entry per
	/// call.
	/// </summary>
	private Stack<UndoStackObject> undoStack=new Stack<UndoStackObject>();
	/// <summary>
	/// Indexed by a drawer's SortingLayer: line, fill and eraser use 1 and share one counter,
	/// stamps use 4. Each DrawBegin takes the current value, then the slot is incremented, so later
	/// strokes sort above earlier ones.
	/// </summary>
	public  int[] sortingOrder=new int[5];
	private Color curColor;
	public bool drawingEnabled;
	private bool boolCanvasClear=true;
	private bool boolSaveNecessary;
	private bool eraserEnabled;
	private Color realCurColor;
	public bool alreadyVibrated;
	public bool boolDrawing;
	public bool boolDragging;
	public bool boolBeginFired;
	public bool boolBeginDrawn;
	public bool boolBeginOverGui;
	public bool boolWiggleShown;

	/// <summary>
	/// At most one of these three gesture modes is set by Update's branches; handleEndTouch clears
	/// all three.
	/// </summary>
	public bool handlingSingleFingerDrawing;
	public bool handlingMultipleFingerInput;
	public bool handlingSingleFingerDrag;
	
	

	public UnityEngine.UI.Image[] coloredImages=new Image[12];
	public GameObject selectBar;
	public GameObject floodfillButton;
	public GameObject extendedBar;
	private GameObject dragTarget;
	public bool stampMotherTouched;
	private Vector3 touchBeganPosition;
	private Vector3 dragBeginPosition;
	public EventSystem eventSystem;
	public StampWastebasket stampWasteBasket;

	public GameObject bottomBar;

	private float timeStartTouch;
	private float timeSinceStartTouch;
	private float distance;
	private float momentFirstTouch;
	
	public static DrawerMain instance{ 
		get{
			if(_instance==null)
			{
				_instance = GameObject.FindObjectOfType<DrawerMain>();
			}
			return _instance; 
		}
		 
	}



	public Color CurColor{
		get{
			return curColor;
		}
	}
	public bool DrawingEnabled {
	
		set {		
			drawingEnabled = value;
		}

	}


	public bool BoolCanvasClear {
	
		get{
			return boolCanvasClear;
		}
	
		set {
			boolCanvasClear = value;
		}
	}

	public bool BoolSaveNecessary {

		get{
			return boolSaveNecessary;
		}

		set {
			boolSaveNecessary = value;
		}
	}

	
	public GameObject DragTarget {
		get{
			return dragTarget;
		}
		set {
			dragTarget=value;
		}
	
	}
	public bool StampMotherTouched {
	
		set {
			stampMotherTouched=value;
		}
	}
	private void Awake ()
	{		
		drawerSolidLine= GameObject.Find ("lineDrawerObject").GetComponent<LineDrawer> ();
		drawerSolidLine.SortingLayer = 1;
		drawerStampLine = GameObject.Find ("stampDrawerObject").GetComponent<StampDrawer> ();
		drawerStampLine.SortingLayer = 4;
		drawerFloodfill = GameObject.Find ("fillDrawerObject").GetComponent<FillDrawer> ();
		drawerFloodfill.SortingLayer = 1;
		drawerEraserLine=GameObject.Find ("eraserDrawerObject").GetComponent<EraserDrawer> ();
		drawerEraserLine.SortingLayer= 1;
	}	

	private void Start ()
	{
		activeDrawer = drawerSolidLine;
		drawerFloodfill.AppStart ();
		drawerStampLine.AppStart ();
		drawerSolidLine.AppStart ();
		drawerEraserLine.AppStart ();
	}
	
	/// <summary>
	/// Seconds after the first touch during which a second finger still turns the gesture into a
	/// zoom and cancels the stroke; the stamp tool also ignores moves during this time.
	/// </summary>
	private float tresholdMultiTouch=0.3f;


	private void Update ()
	{				
		// While panning, input below the canvas is ignored except to notice the release.
		if(Input.mousePosition.y<CanvasBackground.Instance.CanvasMinY && handlingSingleFingerDrag){
			if(Input.touchCount==0 && !Input.GetMouseButton(0)){
				handleEndTouch ();
			}
			return;
		}
		//handle Input
		if (!drawingEnabled || ( Input.mousePosition.y < CanvasBackground.Instance.CanvasMinY && !handlingSingleFingerDrawing && !handlingMultipleFingerInput)) {
			return;
		}
		
				
		// Two fingers with no single-finger gesture running: the first frame stores the start
		// positions, later frames zoom from them.
		if (Input.touchCount > 1 && !handlingSingleFingerDrawing && !handlingSingleFingerDrag) {
			if(!handlingMultipleFingerInput){
				ZoomContainer.Instance.Zooming=true;
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches [0].position,Input.touches [1].position);

			}else{
				ZoomContainer.Instance.Zoom(Input.touches [0].position,Input.touches [1].position);
			}
			handlingMultipleFingerInput=true;
		}else {

			// A second finger arriving within tresholdMultiTouch of the first turns a started
			// stroke or drag into a zoom; the stroke is cancelled so it leaves nothing behind.
			if(Input.touchCount>1 && (handlingSingleFingerDrawing || handlingSingleFingerDrag) && Time.realtimeSinceStartup-momentFirstTouch<tresholdMultiTouch){		

				ZoomContainer.Instance.Zooming=true;				
				ZoomContainer.Instance.SetStartMultitouchValues(Input.touches [0].position,Input.touches [1].position);
				ZoomContainer.Instance.Zoom(Input.touches [0].position,Input.touches [1].position);
				if(handlingSingleFingerDrawing){
					if(boolBeginDrawn){
						cancelCurrentDrawingAction ();
					}else if(boolDragging){
						cancelCurrentDraggingAction ();
					}
				}
				handlingMultipleFingerInput=true;
				handlingSingleFingerDrawing=false;
				handlingSingleFingerDrag=false;
			} else if ((Input.touchCount == 1 || Input.GetMouseButton (0)) && (!handlingMultipleFingerInput && activeDrawer==drawerFloodfill && distance > Screen.height / 80) || ((activeDrawer==drawerSolidLine && distance < Screen.height / 80 && timeSinceStartTouch > 0.3f) || (activeDrawer==drawerStampLine && distance > Screen.height / 80 && !boolDragging && !stampMotherTouched))) {

				// By operator precedence this branch runs when fill moved more than
				// Screen.height/80 (integer division, 24 px on a 1920 px screen), when the line
				// tool stayed within that for over 0.3 s, or when stamps moved that far with no
				// drag or stamp mother. distance and timeSinceStartTouch come from the previous
				// handleDrawingAction call. Only the first pan frame sets the start position.
				if(!handlingSingleFingerDrag){
					if(Input.touchCount>=1){
						ZoomContainer.Instance.SetStartDragingPosition(Input.touches [0].position);
					}else{
						ZoomContainer.Instance.SetStartDragingPosition(Input.mousePosition);					
					}				
				}

				if(Input.touchCount>=1){
					ZoomContainer.Instance.HandleSingleFingerDraging(Input.touches [0].position);
				}else{
					ZoomContainer.Instance.HandleSingleFingerDraging(Input.mousePosition);
				}

				// A stroke already begun is discarded before panning takes over.
				if(handlingSingleFingerDrawing){
					if(boolBeginDrawn){
						cancelCurrentDrawingAction ();
					}else if(boolDragging){
						cancelCurrentDraggingAction ();
					}
					handlingSingleFingerDrawing=false;
				}			
				handlingMultipleFingerInput=false;
				handlingSingleFingerDrawing=false;
				handlingSingleFingerDrag=true;
				momentFirstTouch=Time.realtimeSinceStartup;
			} else if (Input.touchCount == 1 || Input.GetMouseButton (0) || Input.GetMouseButtonUp (0)) {
				// Drawing input is passed on only while no zoom or pan owns the gesture.
				if (!handlingMultipleFingerInput && !handlingSingleFingerDrag) {
					if(Input.touchCount>=1){
						handleDrawingAction (Input.touches [0].position,Input.GetMouseButtonDown (0), Input.GetMouseButton (0), Input.GetMouseButtonUp (0));
					}else{
						handleDrawingAction (Input.mousePosition,Input.GetMouseButtonDown (0), Input.GetMouseButton (0), Input.GetMouseButtonUp (0));
					}
					// Stamped only on the first drawing frame, so tresholdMultiTouch counts from
					// when the finger went down.
					if(!handlingSingleFingerDrawing){
						momentFirstTouch=Time.realtimeSinceStartup;
					}
					handlingSingleFingerDrawing = true;
					handlingMultipleFingerInput = false;										
				}
			}
		}
		// A release ends whichever gesture mode is active.
		if(handlingSingleFingerDrag || handlingSingleFingerDrawing || handlingMultipleFingerInput){
			if(Input.touchCount==0 && !Input.GetMouseButton(0)){
				handleEndTouch();
			}
		}
	}

	/// <summary>
	/// Clears the gesture modes and the distance and timing values so the next touch starts from
	/// zero. boolDragging and boolBeginDrawn are left to the MouseUp branch or the cancel methods.
	/// </summary>
	private void handleEndTouch(){
		Debug.Log ("Handle touchend");
		handlingSingleFingerDrawing = false;
		handlingMultipleFingerInput=false;
		handlingSingleFingerDrag = false;

		boolDrawing = false;
		boolBeginFired = false;
		distance=0;
		timeSinceStartTouch=0;
		timeStartTouch=0;
		ZoomContainer.Instance.Zooming=false;
	}
	/// <summary>
	/// The position is the first touch or the mouse; the three flags always come from mouse button
	/// 0.
	/// </summary>
	private void handleDrawingAction (Vector3 touchPosition, bool mouseDown, bool mouseMoved, bool MouseUp)
	{
		if (!mouseDown && !mouseMoved && !MouseUp) {
			return;
		}
		// After a begin and before a gesture is chosen, distance and time since the press decide
		// between dragging a stamp, stamping, drawing, or nothing yet.
		if (boolBeginFired && !boolDrawing && !boolDragging) {
			distance = (touchBeganPosition - touchPosition).magnitude;
			timeSinceStartTouch = Time.realtimeSinceStartup - timeStartTouch;
			// Sorting order 1002 keeps the dragged stamp on top while dragging. z is set from the
			// stamp counter, for example 37 gives -0.37, and UndoLastDraw gets 37 back with
			// round(z * -100).
			if (dragTarget != null && !boolBeginOverGui && activeDrawer == drawerStampLine && distance > Screen.height / 80) {
					boolDragging = true;
					stampWasteBasket.ShowWasteBasket(true);				
					dragTarget.GetComponent<SpriteRenderer> ().sortingOrder = 1002;
					dragBeginPosition = dragTarget.GetComponent<Transform> ().localPosition;
					dragTarget.GetComponent<Transform> ().localPosition = new Vector3 (dragTarget.GetComponent<Transform> ().localPosition.x, dragTarget.GetComponent<Transform> ().localPosition.y, (float)sortingOrder [drawerStampLine.SortingLayer] / -100 );

			} else if (stampMotherTouched && activeDrawer == drawerStampLine && distance > Screen.height/30) {
				// From the stamp mother a stamp is placed only after moving more than
				// Screen.height/30, 64 px on a 1920 px screen.
				activeDrawer.DrawBegin (touchPosition, sortingOrder [activeDrawer.SortingLayer]);
				sortingOrder [activeDrawer.SortingLayer]++;
				boolBeginDrawn = true;
				boolDrawing = true;
				boolBeginOverGui=false;
			} else if (distance > Screen.height / 80 && !boolBeginOverGui) {
				// Other tools begin drawing past Screen.height/80, unless the press started over a
				// UI element.
				boolDrawing = true;
				boolBeginOverGui=false;
			}

		}
		// A press counts only above the canvas bottom. The GUI test checks both the mouse pointer
		// and touch pointer 0.
		if (mouseDown && touchPosition.y > CanvasBackground.Instance.CanvasMinY) {
				timeStartTouch=Time.realtimeSinceStartup;
				boolBeginFired = true;
				touchBeganPosition = touchPosition;						
				boolBeginOverGui = eventSystem.IsPointerOverGameObject () || eventSystem.IsPointerOverGameObject (0);
				
				if(!boolBeginOverGui){
						extendedBar.GetComponent<ShowExtendBar> ().SetShown (false);
				}
		}


		//handle Input				
		if (mouseMoved) {
			// Early moves are dropped for stamps so a quick second finger can still start a zoom.
			if(activeDrawer==drawerStampLine && Time.realtimeSinceStartup - timeStartTouch<tresholdMultiTouch){
				return;
			}	
			if (boolDragging) {
				if (!boolWiggleShown) {
					dragTarget.GetComponent<Animator> ().SetBool ("wiggle", true);
					boolWiggleShown = true;
				}
				// Follows the finger in x and y but keeps the z set at drag start.
				dragTarget.GetComponent<Transform> ().position = new Vector3 (touchPosition.x, touchPosition.y, dragTarget.transform.localPosition.z);
				// The waste basket is highlighted while the stamp is below the canvas.
				if(touchPosition.y<CanvasBackground.Instance.CanvasMinY){
					stampWasteBasket.SetActive(true);
				}else{					
					stampWasteBasket.SetActive(false);				
				}
									
			}			
			if (boolDrawing) {				
				// The stroke begins lazily at touchBeganPosition, so it starts where the finger
				// went down and not where the move threshold was crossed.
				if (!boolBeginDrawn) {
					activeDrawer.DrawBegin (touchBeganPosition, sortingOrder [activeDrawer.SortingLayer]);
					sortingOrder [activeDrawer.SortingLayer]++;
					boolBeginDrawn = true;
				}
				activeDrawer.DrawMove (touchPosition);
			}
			
		}
		//dragging ended ?
		if (MouseUp) {			
			// On drop below the canvas the stamp is hidden and recorded as removestamp; otherwise
			// it is recorded as move. Both entries store the position from drag start, and a kept
			// stamp gets a new top sorting order.
			if(boolDragging){
				if(dragTarget.GetComponent<Transform>().position.y<CanvasBackground.Instance.CanvasMinY){											
						dragTarget.SetActive(false);
						addToUndoStack(new UndoStackObject(dragTarget,UndoAction.removestamp,dragBeginPosition));
				}else{
					addToUndoStack(new UndoStackObject(dragTarget,UndoAction.move,dragBeginPosition));				
					dragTarget.GetComponent<SpriteRenderer> ().sortingOrder = sortingOrder [drawerStampLine.SortingLayer];
					sortingOrder [drawerStampLine.SortingLayer]++;	
				}
				stampWasteBasket.ShowWasteBasket (false);

			}

			//drawing ended ?
			else if (boolBeginFired && !boolBeginOverGui) {
					// A tap with no move still gets DrawBegin and DrawEnd, so a tap draws or fills
					// at the pressed point.
					if(!boolBeginDrawn){
						activeDrawer.DrawBegin (touchBeganPosition, sortingOrder [activeDrawer.SortingLayer]);
						sortingOrder [activeDrawer.SortingLayer]++;
					}
					activeDrawer.DrawEnd ();
					boolCanvasClear = false;
					boolSaveNecessary = true;
			}
			// Per-gesture state is reset on every release, whatever the branch above did.
			boolDrawing = false;
			boolBeginFired = false;
			boolDragging = false;
			boolBeginDrawn = false;
			stampMotherTouched = false;
			boolWiggleShown = false;
			dragTarget = null;																			
			stampWasteBasket.SetActive(false);
			stampWasteBasket.ShowWasteBasket (false);
		}

	}

	/// <summary>
	/// The drawer discards its stroke; EraserDrawer also pops the undo entry it added.
	/// </summary>
	private void cancelCurrentDrawingAction(){
		activeDrawer.CancelCurrentDrawingAction ();
		boolDrawing = false;
		boolBeginFired = false;
		boolDragging = false;
		boolBeginDrawn = false;
		stampMotherTouched = false;
		dragTarget = null; 
		stampWasteBasket.SetActive (false);
		stampWasteBasket.ShowWasteBasket (false);
	}


	/// <summary>
	/// Only the drag flags are reset; the drawer is not called.
	/// </summary>
	private void cancelCurrentDraggingAction(){
		boolBeginFired = false;
		boolDragging = false;				
		stampMotherTouched = false;
		dragTarget = null; 
		stampWasteBasket.SetActive (false);
		stampWasteBasket.ShowWasteBasket (false);
	}

	public void SetDragTarget (GameObject target)
	{
		dragTarget = target;
	}	
	/// <summary>
	/// Asks for confirmation only when something has been drawn.
	/// </summary>
	public void askClear ()
	{
		if (!boolCanvasClear) {
			PopupManager.instance.ShowClearPopup (true);
		}
	}


	public void ClearCanvas ()
	{
		ClearObjects ();
		loadedDrawingGameObject.SetActive (false);
		ZoomContainer.Instance.ResetZoom ();
	}
	/// <summary>
	/// Removes all drawer objects, empties undo history and restarts every sorting counter at 0.
	/// </summary>
	public void ClearObjects ()
	{
		drawerFloodfill.ClearObjects ();
		drawerSolidLine.ClearObjects ();
		drawerStampLine.ClearObjects ();
		drawerEraserLine.ClearObjects ();
		undoCounter = 0;
		undoStack.Clear ();
		sortingOrder [0] = 0;
		sortingOrder [1] = 0;
		sortingOrder [2] = 0;
		sortingOrder [3] = 0;
		sortingOrder [4] = 0;
		boolCanvasClear = true;
		boolSaveNecessary = false;
		StartCoroutine (GarbageCollectOnNextFrame ());
	}

	/// <summary>
	/// Waits one frame so objects destroyed this frame are gone before unused assets are unloaded.
	/// </summary>
	private IEnumerator GarbageCollectOnNextFrame ()
	{
		yield return 1;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

	/// <summary>
	/// Turning fill off while it is the active tool switches to the Line tool through
	/// WindowManager.
	/// </summary>
	public void SetFloodfillEnabled (bool status)
	{
		if (status) {
			floodfillButton.SetActive (true);
		} else {
			floodfillButton.SetActive (false);
			if (activeDrawer == drawerFloodfill) {
				WindowManager.instance.ActivateDrawingToolButton ("Line", false);
			}
			
			extendedBar.GetComponent<ShowExtendBar> ().SetShown (false);
		}
	}



	/// <summary>
	/// prevDrawer remembers fill or line so that ChangeCurColor can leave the eraser for the tool
	/// used before it.
	/// </summary>
	public void ChangeDrawingModeToFill (bool on)
	{
		if (on) {
			activeDrawer = drawerFloodfill;
			activeDrawer.ActivateDrawer ();

			prevDrawer = drawerFloodfill;
			WindowManager.instance.ActivateRainbowTool (false);
			System.GC.Collect ();
		}
	}

	public void ChangeDrawingModeToStamp (bool on)
	{
		if (on) {
			activeDrawer = drawerStampLine;
			activeDrawer.ActivateDrawer ();
			StartCoroutine(WindowManager.instance.ShowStampScrollExample());
			System.GC.Collect ();
		}
	}

	public void ChangeDrawingModeToLine (bool on)
	{
		if (on) {
			activeDrawer = drawerSolidLine;
			activeDrawer.ActivateDrawer ();
			prevDrawer = drawerSolidLine;
			WindowManager.instance.ActivateRainbowTool (true);
			System.GC.Collect ();
		}
	}
	public void ChangeDrawingModeToEraser (bool on)
	{
		if (on) {
			activeDrawer = drawerEraserLine;
			activeDrawer.ActivateDrawer ();
			WindowManager.instance.ActivateRainbowTool (true);
			System.GC.Collect ();
		}
	}

	/// <summary>
	/// The picked button's Image color becomes the current color and is copied to every assigned
	/// preview image. A grayscale above 0.9 counts as near white for button backgrounds.
	/// </summary>
	public void ChangeCurColor (GameObject newColorObject)
	{
		curColor = newColorObject.GetComponent<Image> ().color;
		activeDrawer.ChangeColor ();
		foreach (Image i in coloredImages) {
			if(i!=null){
				i.color=curColor;
			}
		}
		WindowManager.instance.SetButtonbackgroundsOnWhiteColor(curColor.grayscale>.9f);
		// Picking a color while erasing returns to the line or fill tool used before.
		if (activeDrawer == drawerEraserLine) {			
			if(prevDrawer==drawerSolidLine){
				WindowManager.instance.ActivateDrawingToolButton ("Line",false);				
			}else if(prevDrawer==drawerFloodfill){
				WindowManager.instance.ActivateDrawingToolButton ("Fill",false);
			}
		}
		WindowManager.instance.RegisterColorScrollPosition();
		
		
	}

	/// <summary>
	/// Reverts the newest entry: created lines are destroyed, fill objects hidden, color changes
	/// restored. Moved or removed stamps get back their old position and a sorting order computed
	/// from z, for example z -0.37 gives 37.
	/// </summary>
	public void UndoLastDraw ()
	{		
		if (undoStack.Count == 0) {
				return;
		}		
		UndoStackObject tmp = undoStack.Pop ();
		// An empty stack marks the canvas as clear, so askClear will not prompt.
		if (undoStack.Count == 0) {
			boolCanvasClear = true;
		}
		if (tmp.action == UndoAction.create) {
			Destroy (tmp.undoObject);
		}
		if (tmp.action == UndoAction.createfillobject) {
			tmp.undoObject.SetActive (false);
		}

		
		if (tmp.action == UndoAction.changecolor) {			
			tmp.undoObject.GetComponent<SpriteRenderer>().color=tmp.prevColor;
		}

		if (tmp.action == UndoAction.move) {			
			tmp.undoObject.transform.localPosition=tmp.prevPosition;
			tmp.undoObject.GetComponent<SpriteRenderer> ().sortingOrder = Mathf.RoundToInt ( tmp.prevPosition.z * -100);
		}
		
		if (tmp.action == UndoAction.removestamp) {			
			tmp.undoObject.SetActive (true);
			tmp.undoObject.transform.localPosition = tmp.prevPosition;
			tmp.undoObject.GetComponent<SpriteRenderer> ().sortingOrder = Mathf.RoundToInt ( tmp.prevPosition.z * -100);
		}
	}

	public void addToUndoStack (UndoStackObject action)
	{
		undoStack.Push (action);
	}
}
