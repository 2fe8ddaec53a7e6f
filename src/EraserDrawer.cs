using UnityEngine;
using Vectrosity;

/// <summary>
/// Draws eraser strokes as Vectrosity lines in the stroke color. A quick tap on a stamp hides that
/// stamp instead of drawing.
/// </summary>
public class EraserDrawer : MonoBehaviour, IDrawer
{
	public int SortingLayer  { get; set; }
	private Vector3[][] linePoints;
	private int pointCounter;
	private Vector3 prevPoint;
	private Vector3 prevPrevPoint;
	private Vector3 controlPoint;
	
	private int lineCounter;
	private VectorLine[] myLine;
	private Vector2 lineSegment;
	
	private Texture2D lineCap;
	private Texture2D lineCapThickLine;
	private Texture2D lineCapRainbowLine;
	private Texture2D lineCapTex1;
	private Texture2D lineCapTex2;
	private Material lineMaterial;
	private Material lineMaterialThickline;
	private Material lineMaterialRainbowLine;
	private Material lineMaterialTex1;
	private Material lineMaterialTex2;
	
	public string currentEndCap;
	public Joins currentJoinType;
	private Color curColor = Color.white;
	/// <summary>
	/// Set in AppStart to 6 % of the screen height, for example 115.2 on a 1920 px screen.
	/// </summary>
	public float lineThickness;
	/// <summary>
	/// Each stroke holds at most this many points; DrawMove goes on in a new stroke before that.
	/// </summary>
	private int maxNumberOffPointsPerLine = 1000;
	public float maxWeldDistanceFactor;
	public float maxBezierAngle;
	public bool waitForDistanceOnSharpAngle;
	private 	bool eraseStamp;
	public float timeTresholdClickOrDrag=0.2f;
	private float timeStartTouch;
	private Vector3 pointStartTouch;
	private int sortingOrderStartTouch;
	private bool eraseLine;
	private bool startLineDrawn;

	public GameObject settingsPopup;

	public void AppStart ()
	{		
		lineThickness = 0.06f * Screen.height;
		lineMaterialThickline = Resources.Load ("LineMaterialsSolid/Thickline") as Material;
		lineCapThickLine = Resources.Load ("LinecapTextures/ThickLine") as Texture2D;
		VectorLine.SetEndCap ("RoundedEnd_Eraser", EndCap.Mirror, lineMaterialThickline, new Texture2D[] {
				lineCapThickLine
		});
		currentEndCap = "RoundedEnd_Eraser";		
		lineMaterial = lineMaterialThickline;
		currentJoinType = Joins.Fill;	
		InitDrawer ();
	}
	public void ActivateDrawer ()
	{		
	}
	
	

	private void InitDrawer ()
	{
		pointCounter = 0;
		lineCounter = 0;
		linePoints = new Vector3[1][];
		myLine = new VectorLine[1];
		InitObject ();
	}
	/// <summary>
	/// Makes the empty line for index lineCounter, growing both arrays so that index exists.
	/// </summary>
	public void InitObject ()
	{
		if (lineCounter >= myLine.Length - 1) {
			System.Array.Resize<VectorLine> (ref myLine, lineCounter + 1);
		}
		if (lineCounter >= linePoints.Length - 1) {
			System.Array.Resize<Vector3[]> (ref linePoints, lineCounter + 1);
		}

		linePoints [lineCounter] = new Vector3[maxNumberOffPointsPerLine];
		myLine [lineCounter] = new VectorLine ("MyLineEraser-" + lineCounter, linePoints [lineCounter], curColor, lineMaterial, lineThickness, LineType.Continuous, currentJoinType);
		myLine [lineCounter].maxWeldDistance = lineThickness * maxWeldDistanceFactor;
		myLine [lineCounter].endCap = currentEndCap;
		myLine [lineCounter].textureScale = 1;
		myLine [lineCounter].smoothColor = true;		
		myLine [lineCounter].sortingLayerID = SortingLayer;


	}
	
	public void ClearObjects ()
	{
		// Destroys every line up to and including lineCounter, because InitObject always keeps one
		// empty line ready at that index.
		for (int i=0; i<=lineCounter; i++) {
			VectorLine.Destroy (ref myLine [i]);
		}
		InitDrawer ();
	}
	
	
	
	public void DrawBegin (Vector3 touchPosition, int sortingOrder)
	{		
		timeStartTouch = Time.realtimeSinceStartup;
		pointStartTouch = touchPosition;
		sortingOrderStartTouch = sortingOrder;
		// A stroke that does not start on a stamp always erases. On a stamp, erasing waits until
		// the hold passes timeTresholdClickOrDrag.
		if (DrawerMain.instance.DragTarget == null) {
			eraseLine = true;	
		} 
	
		if (eraseLine) {
			DrawStartLine ();
			
		} 		
	}
	
	public void DrawMove (Vector3 touchPosition)
	{
		if (Time.realtimeSinceStartup - timeStartTouch > timeTresholdClickOrDrag) {
			eraseLine = true;
		}
		
		if (eraseLine && !startLineDrawn) {
			DrawStartLine ();
		}		
		// As in LineDrawer, a stroke is split before its buffer fills; the new one goes on erasing.
		if (pointCounter > maxNumberOffPointsPerLine-4) {
			DrawEnd ();
			eraseLine = true;
			DrawBegin (touchPosition, sortingOrderStartTouch);
		}
		lineSegment = prevPoint - touchPosition;
		// A point is added only while erasing and after moving more than one lineThickness from
		// the last point, which limits how many points a stroke gets.
		if (eraseLine && lineSegment.magnitude > lineThickness * 1f) {
			//speicher die beiden ersten punkte bis mind 3 punkte gesammelt wurden
			if (pointCounter < 2) {
				linePoints [lineCounter] [pointCounter] = touchPosition;
				pointCounter++;
				prevPrevPoint = prevPoint;
				prevPoint = touchPosition;
			} else {
				float angle = Vector3.Angle (touchPosition - prevPoint, prevPoint - prevPrevPoint);
				
				// At sharp turns the raw point is used as is. On gentle turns a smoothing point is
				// added in front of it.
				if (angle > maxBezierAngle) {
					linePoints [lineCounter] [pointCounter] = touchPosition;
					myLine [lineCounter].maxDrawIndex = pointCounter;	
					myLine [lineCounter].Draw3D ();
					pointCounter++;
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;		
					waitForDistanceOnSharpAngle = false;
				} else {
					
					//*zwischenpunkt = (*bisherigerWert+*neuerPunkt)/2;
					//*neuerControllPunkt = 2** bisherigerWert- *zwischenpunkt;
					controlPoint = prevPrevPoint / 2 + touchPosition / 2;	
					controlPoint = 2 * prevPoint - 1 * controlPoint;
					linePoints [lineCounter] [pointCounter] = 0.25f * (0.25f * prevPrevPoint + 0.75f * controlPoint) + 0.75f * (0.25f * controlPoint + 0.75f * touchPosition);
					
					linePoints [lineCounter] [pointCounter + 1] = touchPosition;
					myLine [lineCounter].maxDrawIndex = pointCounter + 1;
					myLine [lineCounter].Draw3D ();
					pointCounter += 2;
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;			
				}
			}
		}
	}
	public void DrawEnd ()
	{
		// A short tap that never turned into erasing hides the touched stamp and records its place
		// for undo.
		if(!eraseLine && Time.realtimeSinceStartup - timeStartTouch < timeTresholdClickOrDrag){
			//remove stamp
			DrawerMain inst=DrawerMain.instance;
			inst.DragTarget.SetActive(false);
			inst.addToUndoStack(new UndoStackObject(inst.DragTarget,UndoAction.removestamp,inst.DragTarget.transform.localPosition));
		}else{
			
			if (!startLineDrawn) {
				DrawStartLine ();
			}
				
			// A line with a single point gets a second point 1 unit to the right, so a tap still
			// shows a dot.
			if (pointCounter == 1) {
				linePoints [lineCounter] [pointCounter] = linePoints [lineCounter] [pointCounter - 1] + new Vector3 (1, 0, 0);
				pointCounter++;
			}
			// The point array is shrunk to the points actually used, and then the next stroke's
			// object is made under a new index.
			System.Array.Resize<Vector3> (ref linePoints [lineCounter], pointCounter);
			myLine [lineCounter].Resize (linePoints [lineCounter]);
			myLine [lineCounter].minDrawIndex = 0;
			myLine [lineCounter].maxDrawIndex = pointCounter;
			myLine [lineCounter].Draw3D ();
			// The line object is found by the name Vectrosity gives it, "Vector " plus the line
			// name, and placed under the zoom container so it pans and zooms with the canvas.
			GameObject.Find ("Vector MyLineEraser-" + lineCounter).transform.parent = ZoomContainer.Instance.transform;
									
			Debug.Log ("End Eraser Line");
			pointCounter = 0;
			lineCounter++;
			InitObject ();
		}
		eraseStamp = false;
		eraseLine = false;
		startLineDrawn = false;
	}

	/// <summary>
	/// Throws away the stroke in progress with its undo entry and makes a new empty line at the
	/// same index. lineCounter does not change.
	/// </summary>
	public void CancelCurrentDrawingAction(){
		Debug.Log ("Remove Eraser Line");
		if (startLineDrawn) {
			DrawerMain.instance.UndoLastDraw ();
		}
		VectorLine.Destroy(ref myLine[lineCounter]);
		pointCounter = 0;
		eraseLine = false;
		startLineDrawn = false;
		InitObject ();
	}
	private void DrawStartLine ()
	{
		myLine [lineCounter].sortingOrder = sortingOrderStartTouch;
		linePoints [lineCounter] [pointCounter] = pointStartTouch;
		pointCounter++;
		prevPoint = pointStartTouch;
		myLine [lineCounter].SetColor (curColor);
		// The undo entry is added when the first point is drawn; a cancel takes it back.
		DrawerMain.instance.addToUndoStack (new UndoStackObject (GameObject.Find ("Vector MyLineEraser-" + lineCounter), UndoAction.create));
		startLineDrawn = true;

	}

	
	public void ChangeColor ()
	{
	
	}
}
