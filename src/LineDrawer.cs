/*
 * Freehand line drawer built on Vectrosity. Touch points arrive through DrawBegin, DrawMove and
 * DrawEnd and are written into a per-line point array, with lineCounter indexing the current line
 * in both myLine and linePoints and pointCounter marking the next free point slot. Each finished
 * line stays as its own VectorLine, and a fresh one is created for the next stroke. Brush changes
 * (color, material, thickness, rainbow) destroy and rebuild the unfinished line through
 * recreateLastLineObject so the new settings take effect. AppStart must run first: it registers
 * the end caps, picks the default brush and starts InitDrawer, whose first run goes through a
 * one-frame warm-up coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using Vectrosity;
using UnityEngine.UI;
public class LineDrawer : MonoBehaviour, IDrawer {

	// current color
	private Color curColor;
	/// <summary>
	/// Read-only here; it is only changed by ChangeColor, which copies DrawerMain's color.
	/// </summary>
	public Color CurColor {
		get {
			return curColor;
		}
	}
	
	// point counter per line
	private int pointCounter;
	// line counter
	private int lineCounter;
	// Array of line points per line
	private Vector3 [][] linePoints;
	
	// VectorLines-object to draw on (per line)
	private VectorLine[] myLine;
	/// <summary>
	/// Holds the vector from the last accepted point to the new touch; DrawMove only uses its
	/// length.
	/// </summary>
	private Vector2 lineSegment;
	
	// thickness for drawing
	private float lineThickness;
	/// <summary>
	/// Setting either thickness input immediately recomputes lineThickness and rebuilds the current
	/// line.
	/// </summary>
	public int LineThicknessPromilOffScreenHeight {
		set {
			lineThicknessPromilOffScreenHeight = value;
			SetThickness();
		}
	}
	public int LineThicknessRelativePercentage {
		set {
			lineThicknessRelativePercentage = value;
			SetThickness();
		}
	}
	
	// right and left caps (both the same)
	private Texture2D lineCap;
	private Texture2D lineCapThickLine;
	private Texture2D lineCapRainbowLine;
	private Texture2D lineCapSpray;
	private Texture2D lineCapQuilt;
	private Texture2D lineCapCircles;
	private Texture2D lineCapHearts;
	private Texture2D lineCapStars;
	private Texture2D lineCapGlow;
	private Texture2D lineCapStripes;
	private Texture2D lineCapSlingers;
	
	// line material
	private Material lineMaterial;
	private Material lineMaterialThickline;
	private Material lineMaterialRainbowLine;
	private Material lineMaterialSpray;
	private Material lineMaterialQuilt;
	private Material lineMaterialCircles;
	private Material lineMaterialHearts;
	private Material lineMaterialStars;
	private Material lineMaterialGlow;
	private Material lineMaterialStripes;
	private Material lineMaterialSlingers;
	
	
	
	/// <summary>
	/// Names one of the end caps registered in AppStart; InitObject applies it to each new line.
	/// </summary>
	private string currentEndCap;
	private Joins currentJoinType;
	
	/// <summary>
	/// prevPoint is the last accepted point and prevPrevPoint the one before it; DrawMove uses both
	/// to measure the turn and to build the smoothing curve.
	/// </summary>
	private Vector3 prevPoint, prevPrevPoint, controlPoint;
	
	/// <summary>
	/// One color per segment, so 999 entries cover the 1000 points a line can hold.
	/// </summary>
	private Color[] rainbowColors;
	
	private bool useRainbow;
	
	/// <summary>
	/// When true, DrawEnd skips trimming the arrays to the used length unless the line has exactly
	/// two points; the hearts, stars, circles and slingers brushes set it.
	/// </summary>
	private bool preventEndCap;
	
	/// <summary>
	/// Capacity of each line's point array; DrawMove splits a stroke into a new line before this is
	/// reached.
	/// </summary>
	private int maxNumberOffPointsPerLine = 1000;
	
	/// <summary>
	/// Thickness inputs: thousandths of canvas height, then a percentage of that; SetThickness
	/// combines them.
	/// </summary>
	private int lineThicknessPromilOffScreenHeight = 10;
	private int lineThicknessRelativePercentage = 100;
	
	public float minDrawDistance;
	/// <summary>
	/// Multiplied by the line thickness to give each new line's maxWeldDistance.
	/// </summary>
	public float maxWeldDistanceFactor;
	/// <summary>
	/// Turning angle in degrees above which DrawMove keeps the raw corner point instead of
	/// inserting a smoothed one.
	/// </summary>
	public float maxBezierAngle;
	
	public bool UseRainbow {
		get {
			return useRainbow;
		}
	}
	
	public int SortingLayer {
		get;
		set;
	}
	
	/// <summary>
	/// Current step of the red, yellow, green, blue, magenta cycle that NextRainbowColor advances.
	/// </summary>
	private Color rainbowColor = Color.red; 
	
	public GameObject settingsPopup;
	
	/// <summary>
	/// Set once the warm-up coroutine has finished; after that InitDrawer creates the line object
	/// directly.
	/// </summary>
	private bool VectroPerformanceInitDone = false;
	
	/*
	 *		External Events
	 */
	
	public void AppStart () {
		rainbowColors = new Color[maxNumberOffPointsPerLine-1];
		
		lineMaterialThickline = Resources.Load("LineMaterialsSolid/Thickline") as Material;
		lineCapThickLine = Resources.Load("LinecapTextures/ThickLine") as Texture2D;
		
		// Each cap is registered under a name, and SetMaterial and InitObject later refer to it
		// only by that name.
		VectorLine.SetEndCap("RoundedEnd_Thick", EndCap.Both, lineMaterialThickline, new Texture2D[]{ lineCapThickLine });
		
		lineMaterialSpray = Resources.Load("LineMaterialsSolid/spray") as Material;
		lineCapSpray = Resources.Load("LinecapTextures/spray") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_spray", EndCap.Both, lineMaterialSpray, new Texture2D[]{ lineCapSpray });
		
		lineMaterialGlow = Resources.Load("LineMaterialsSolid/glow") as Material;
		lineCapGlow = Resources.Load("LinecapTextures/glow") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_glow", EndCap.Both, lineMaterialGlow, new Texture2D[]{ lineCapGlow });
		
		lineMaterialStripes = Resources.Load("LineMaterialsSolid/stripes") as Material;
		lineCapStripes = Resources.Load("LinecapTextures/stripes") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_stripes", EndCap.Both, lineMaterialStripes, new Texture2D[]{ lineCapStripes });
		
		lineMaterialHearts = Resources.Load("LineMaterialsSolid/hearts") as Material;
		lineCapHearts = Resources.Load("LinecapTextures/hearts") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_hearts", EndCap.Both, lineMaterialHearts, new Texture2D[]{ lineCapHearts });
		
		lineMaterialStars = Resources.Load("LineMaterialsSolid/stars") as Material;
		lineCapStars = Resources.Load("LinecapTextures/stars") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_stars", EndCap.Both, lineMaterialStars, new Texture2D[]{ lineCapStars });
		
		lineMaterialCircles = Resources.Load("LineMaterialsSolid/circles") as Material;
		lineCapCircles = Resources.Load("LinecapTextures/circles") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_circles", EndCap.Both, lineMaterialCircles, new Texture2D[]{ lineCapCircles });
		
		lineMaterialSlingers = Resources.Load("LineMaterialsSolid/slingers") as Material;
		lineCapSlingers = Resources.Load("LinecapTextures/slingers") as Texture2D;
		
		VectorLine.SetEndCap("RoundedEnd_slingers", EndCap.Both, lineMaterialSlingers, new Texture2D[]{ lineCapSlingers });
		
		preventEndCap = false;
		
		// The default brush is glow with welded joins.
		lineMaterial = lineMaterialGlow;
		
		currentEndCap = "RoundedEnd_glow";
		currentJoinType = Joins.Weld; // Default
		InitDrawer();
		SetThickness();
	}
	
	public void ActivateDrawer () {
		
		// Re-syncs the color only when DrawerMain's differs, but always rebuilds the current line
		// so any other changed settings apply.
		if (curColor != DrawerMain.instance.CurColor) {
			ChangeColor();
		}
		
		recreateLastLineObject();
	}
	
	/// <summary>
	/// Resets both counters and allocates 10 line slots of 1000 points each; references to earlier
	/// VectorLines are dropped, so ClearObjects destroys them before calling this.
	/// </summary>
	private void InitDrawer () {

		pointCounter = 0;
		lineCounter = 0;
		linePoints = new Vector3[10][];
		myLine = new VectorLine[10];
		
		for (int i = 0; i < 10; i++) {
			linePoints[i] = 	new	Vector3			[maxNumberOffPointsPerLine];
		}
		
		if (! VectroPerformanceInitDone) {
			StartCoroutine(VectroPerformanceInit());
		}
		else {
			InitObject();
		}
	}
	
	/*
	 * This is a workaround: Vectrosity has a performance issue on first call of a VectorLine-Constructor.
	 * We're instantiating 10 VectorLines first, at least the performance issue is significantly smaller when instantiating an Object of that
	 * class at a later point of execution
	 */
	IEnumerator VectroPerformanceInit () {
		for (int i = 0; i < 10; i++) {
			myLine[i] = new VectorLine("MyLineSolid-" + i, linePoints[i], curColor, lineMaterial, lineThickness, LineType.Continuous, Joins.Fill);
			myLine[i].textureScale = 1f;
			myLine[i].sortingLayerID = SortingLayer;
			linePoints[i][0] = new Vector3(0, 0, 0);
			linePoints[i][1] = new Vector3(10, 0, 0);
			linePoints[i][2] = new Vector3(20, 0, 0);
			linePoints[i][3] = new Vector3(30, 0, 0);
			linePoints[i][4] = new Vector3(40, 0, 0);
			myLine[lineCounter].Draw3D();
		}
		// Waits one frame with the 10 throwaway lines in place, then destroys them and re-runs
		// InitDrawer, which now creates the first real line.
		yield return 1;
		for (int i = 0; i < 10; i++) {
			VectorLine.Destroy(ref myLine[i]);
		}
		VectroPerformanceInitDone = true;
		InitDrawer ();
	}
	
	public void ClearObjects() {
		// lineCounter 0 means no line has been finished, so the empty current line is left as it
		// is.
		if (lineCounter == 0) { // no drawings yet
			return;
		}
		// The bound includes lineCounter so the unfinished current line is destroyed as well.
		for (int i = 0; i <= lineCounter; i++) {
			VectorLine.Destroy(ref myLine[i]);
	    }
	    InitDrawer();
	}
	
	/// <summary>
	/// Creates the VectorLine for slot lineCounter from the current color, material, thickness,
	/// join type and end cap, growing the arrays first when needed: with the initial 10 slots,
	/// reaching lineCounter 10 resizes both arrays to 11 and gives the new line a fresh 1000-point
	/// array.
	/// </summary>
	public void InitObject () {
	
		if (lineCounter >= myLine.Length-1) {
			Array.Resize(ref myLine, lineCounter+1);
		}
		
		if (lineCounter >= linePoints.Length-1) {
			Array.Resize(ref linePoints, lineCounter+1);
			linePoints[lineCounter] = new Vector3[maxNumberOffPointsPerLine];
		}
		
    	myLine[lineCounter] = new VectorLine("MyLineSolid-" + lineCounter, linePoints[lineCounter], curColor, lineMaterial, lineThickness, LineType.Continuous, currentJoinType);
    	myLine[lineCounter].maxWeldDistance = lineThickness*maxWeldDistanceFactor;
    	myLine[lineCounter].endCap = currentEndCap;
    	
    	myLine[lineCounter].textureScale = 1f;
    	myLine[lineCounter].smoothColor = true;
    	myLine[lineCounter].sortingLayerID = SortingLayer;
	}
	
	private void SetThickness () {
		// Thickness in canvas units, rounded: 10 thousandths of a canvas 1000 high at 100 percent
		// gives 10, and at 50 percent gives 5.
		lineThickness = Mathf.Round((float) lineThicknessPromilOffScreenHeight / 1000 * CanvasBackground.Instance.CanvasHeight * (float) lineThicknessRelativePercentage / 100);
		recreateLastLineObject();
	}
	
	private void recreateLastLineObject() {
		VectorLine.Destroy(ref myLine[lineCounter]);
		InitObject(); // recreate last line object with new specifications
	}
	
	public void ChangeColor() {
		curColor = DrawerMain.instance.CurColor;
		// recreate line object to be able to apply new color
		recreateLastLineObject();
		
		// Cleared after the rebuild, so picking any color leaves rainbow mode.
		useRainbow = false;
	}
	
	public void ActivateRainbow () {
		useRainbow = true;
		// Rainbow lines always use welded joins, whatever the brush set before.
		currentJoinType = Joins.Weld;
		recreateLastLineObject();
	}
	
	public void SetMaterial (string materialName) {
	
		// A name that matches none of these branches leaves the brush unchanged but still rebuilds
		// the line.
		if (materialName == "ThickLine") {
			preventEndCap = false;
			lineMaterial = Resources.Load("LineMaterialsSolid/ThickLine") as Material;
			currentEndCap = "RoundedEnd_Thick";
			currentJoinType = Joins.Fill;
		}
		if (materialName == "spray") {
			preventEndCap = false;
			lineMaterial = Resources.Load("LineMaterialsSolid/spray") as Material;
			currentEndCap = "RoundedEnd_spray";
			currentJoinType = Joins.Weld;
		}
		if (materialName == "glow") {
			preventEndCap = false;
			lineMaterial = Resources.Load("LineMaterialsSolid/glow") as Material;
			currentEndCap = "RoundedEnd_glow";
			currentJoinType = Joins.Weld;
		}
		if (materialName == "stripes") {
			preventEndCap = false;
			lineMaterial = Resources.Load("LineMaterialsSolid/stripes") as Material;
			currentEndCap = "RoundedEnd_stripes";
			currentJoinType = Joins.Weld;			
		}
		if (materialName == "hearts") {
			preventEndCap = true;
			lineMaterial = Resources.Load("LineMaterialsSolid/hearts") as Material;
			currentEndCap = "RoundedEnd_hearts";
			currentJoinType = Joins.Weld;			
		}
		if (materialName == "stars") {
			preventEndCap = true;
			lineMaterial = Resources.Load("LineMaterialsSolid/stars") as Material;
			currentEndCap = "RoundedEnd_stars";
			currentJoinType = Joins.Weld;			
		}
		if (materialName == "circles") {
			preventEndCap = true;
			lineMaterial = Resources.Load("LineMaterialsSolid/circles") as Material;
			currentEndCap = "RoundedEnd_circles";
			currentJoinType = Joins.Weld;			
		}
		if (materialName == "slingers") {
			preventEndCap = true;
			lineMaterial = Resources.Load("LineMaterialsSolid/slingers") as Material;
			currentEndCap = "RoundedEnd_slingers";
			currentJoinType = Joins.Weld;			
		}
		recreateLastLineObject();
	}
	
	public void DrawBegin (Vector3 touchPosition, int sortingOrder) {
		
		// The first point is stored without any distance check; coloring is set here so a stroke
		// that ends immediately still has its colors.
		myLine[lineCounter].sortingOrder = sortingOrder;
		
    	linePoints[lineCounter][pointCounter] = touchPosition;
    	pointCounter++;
    	
    	prevPoint = touchPosition;
    	
    	if (useRainbow) {
    		myLine[lineCounter].SetColors(rainbowColors);
    	}
    	else {
    		myLine[lineCounter].SetColor(curColor);
    	}
	}
	
	public void DrawMove (Vector3 touchPosition) {
		// Splits a long stroke before the array fills, leaving room for the two points the
		// smoothing branch can write: past 996 points the line is finished and a new one starts at
		// this touch with the finished line's sortingOrder, found at lineCounter-1 because DrawEnd
		// advanced the counter.
		if (pointCounter > maxNumberOffPointsPerLine-4) {
			DrawEnd();
			DrawBegin(touchPosition, myLine[lineCounter-1].sortingOrder);
		}
		
		lineSegment = prevPoint - touchPosition;
		// Moves no longer than 40% of the thickness are ignored, so with thickness 10 any move of
		// 4 units or less adds nothing.
		if (lineSegment.magnitude > lineThickness*0.4f) {
			// With only one point there is no previous segment to measure an angle against, so the
			// second point is appended directly.
			if (pointCounter < 2) {
				linePoints[lineCounter][pointCounter] = touchPosition;
				pointCounter++;
				if (useRainbow) {
					rainbowColors[0] = NextRainbowColor();
				}
				
				prevPrevPoint = prevPoint;
				prevPoint = touchPosition;
			}
			else {
				// Angle in degrees between the new segment and the previous one; 0 means the
				// stroke continues straight.
				float angle = Vector3.Angle(touchPosition-prevPoint,prevPoint-prevPrevPoint);
				
				if (angle > maxBezierAngle) {
					linePoints[lineCounter][pointCounter] = touchPosition;
					if (useRainbow) {
						// Color index pointCounter-1 is the segment that ends at the new point.
						rainbowColors[pointCounter-1] = NextRainbowColor();
					}
					// maxDrawIndex limits drawing to the points written so far, since the rest of
					// the array is unused.
					myLine[lineCounter].maxDrawIndex = pointCounter;
					myLine[lineCounter].Draw3D();
					if (useRainbow) {
						myLine[lineCounter].SetColors(rainbowColors);
					}
					pointCounter++;
					
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;
				}
				else {
					// set the bezier curve (exclusively on touchPosition).
					controlPoint = prevPrevPoint/2 + touchPosition/2;
					controlPoint = 2*prevPoint - 1*controlPoint;
					
					// set two points with passed one touch position
					linePoints[lineCounter][pointCounter] = 0.25f*(0.25f*prevPrevPoint + 0.75f*controlPoint) 	+ 0.75f*(0.25f*controlPoint + 0.75f*touchPosition);
					
					if (useRainbow) {
						rainbowColors[pointCounter-1] = NextRainbowColor();
					}
					
					linePoints[lineCounter][pointCounter+1] = touchPosition;
					if (useRainbow) {
						rainbowColors[pointCounter] = NextRainbowColor();
					}
					
					myLine[lineCounter].maxDrawIndex = pointCounter+1;					
					myLine[lineCounter].Draw3D();
					if (useRainbow) {
						myLine[lineCounter].SetColors(rainbowColors);
					}
					// Two slots were filled: the smoothed point and the touch itself.
					pointCounter += 2;
					
					prevPrevPoint = prevPoint;
					prevPoint = touchPosition;
				}
			}
		}
	}
	
	public void DrawEnd () {
		
		// The undo entry refers to the line's scene object, looked up by a name built from the
		// line index.
		DrawerMain.instance.addToUndoStack(new UndoStackObject(GameObject.Find("Vector MyLineSolid-" + lineCounter), UndoAction.create));
		
		// A stroke with a single point gets a second point one unit to the right so it draws as a
		// short line rather than nothing.
		if (pointCounter == 1) { // only one point was drawn, so it would be a dot. Stretching it
			linePoints[lineCounter][pointCounter] = linePoints[lineCounter][pointCounter-1] + new Vector3 (1, 0, 0);
			pointCounter ++;
			if (useRainbow) {
				rainbowColors[0] = NextRainbowColor();
			}
		}
		
		// The last segment's color is copied from the one before it.
		if (pointCounter > 2 && useRainbow) {
			rainbowColors[pointCounter-2] = rainbowColors[pointCounter-3];
		}
		
		// Trims the point and color arrays to the used length so the line, and its end caps,
		// finish at the last real point.
		if (! preventEndCap || pointCounter == 2) {
			Array.Resize(ref rainbowColors, pointCounter-1);
			Array.Resize(ref linePoints[lineCounter], pointCounter);
			myLine[lineCounter].Resize(linePoints[lineCounter]);
		    myLine[lineCounter].maxDrawIndex = pointCounter;
		}
		
		if (useRainbow) {
			myLine[lineCounter].SetColors(rainbowColors);
		}
		else {
			myLine[lineCounter].SetColor(curColor);
		}
		
		myLine[lineCounter].minDrawIndex = 0;
		myLine[lineCounter].Draw3D();
		
    	// The finished line is moved under the zoom container, looked up again by its index-based
    	// name.
    	GameObject.Find("Vector MyLineSolid-" + lineCounter).transform.parent = ZoomContainer.Instance.transform;
    	
		pointCounter = 0;
		lineCounter++;

    	InitObject();		
		// A fresh full-size color array is needed because the trim above may have shrunk the old
		// one.
		rainbowColors = new Color[maxNumberOffPointsPerLine-1];
		if (useRainbow) {
			myLine[lineCounter].SetColors(rainbowColors);
		}
	}
	
	public void CancelCurrentDrawingAction () {
		// Discards only the unfinished line; lineCounter stays, so the next stroke reuses the same
		// slot.
		VectorLine.Destroy(ref myLine[lineCounter]);
		pointCounter = 0;
		InitObject();
	}
	
	/// <summary>
	/// Advances the cycle red, yellow, green, blue, magenta and back to red; any color outside the
	/// cycle also leads to red.
	/// </summary>
	private Color NextRainbowColor () {
		if (rainbowColor == Color.red) {
			rainbowColor = Color.yellow;
			return rainbowColor;
		}
		else if (rainbowColor == Color.yellow) {
			rainbowColor = Color.green;
			return rainbowColor;
		}
		else if (rainbowColor == Color.green) {
			rainbowColor = Color.blue;
			return rainbowColor;
		}
		else if (rainbowColor == Color.blue) {
			rainbowColor = Color.magenta;
			return rainbowColor;
		}
		else {
			rainbowColor = Color.red;
			return rainbowColor;
		}
	}
	
}
