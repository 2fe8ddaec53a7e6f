/*
 * Loads a coloring page or a saved drawing onto the drawing canvas and builds the map of pixels
 * that stop flood fill. A thumbnail tap enters through loadKleurplaatFromImage, whose coroutine
 * picks one of three paths from the thumbnail's flags, while ShowClearCanvas and ShowMysteryCanvas
 * open a blank page and a random page. Page loading runs in the loadKleurplaat coroutine: it
 * decodes the page image from Resources, scales and centers it as a sprite, then calls
 * ScanForFloodfill to fill boolReadingColor and switch on the fill tool. Every path records name,
 * currentThumbnailObject and currentType and sets DrawerMain's canvas flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

public class Coloring : MonoBehaviour
{
    [SerializeField]
    private GameObject loadedDrawingGameObject;
    public FillDrawer fillDrawer;
    public SaveLoad saveLoad;

    private SpriteRenderer kleurplaatRenderer;

    public string currentKleurplaat;
    public Texture2D readingTexture;
    /// <summary>
    /// Pixels of the last scanned texture, read row by row from the bottom-left corner.
    /// </summary>
    private Color32[] readingColors;
    /// <summary>
    /// One entry per canvas pixel, row by row; true means flood fill must stop there. Start sizes
    /// it to Screen.width times the canvas height, so any texture scanned later must have no more
    /// pixels than that.
    /// </summary>
    public bool[] boolReadingColor;

    private System.Random random = new System.Random();
    private bool doReadCanvas = false;

    delegate void AfterClearDelegate();
    /// <summary>
    /// Pending callback that ProcessClearDelegate runs at most once.
    /// </summary>
    private AfterClearDelegate afterClearDelegate;

    private GameObject srcObject;
   
    private string name;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public GameObject currentThumbnailObject;

    public GameObject CurrentThumbnailObject
    {
        get { return currentThumbnailObject; }
        set { currentThumbnailObject = value; }
    }
   
    private ColoringPageTypes currentType;
    public ColoringPageTypes CurrentType
    {
        get { return currentType; }
        set { currentType = value; }
    }
    

	// Use this for initialization
	void Start ()
    {
        kleurplaatRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        
        // Canvas-sized placeholder; ScanForFloodfill replaces it with the texture it gets from
        // SaveLoad.
        readingTexture = new Texture2D(Screen.width, CanvasBackground.Instance.CanvasHeight, TextureFormat.RGB24, false);
        boolReadingColor = new bool[Screen.width * CanvasBackground.Instance.CanvasHeight];

        this.gameObject.renderer.sortingLayerID = 2;
    }

    public void ProcessClearDelegate()
    {
        // Invoke any pending callback, then drop it so a second call does nothing.
        if (afterClearDelegate != null)
        {
            afterClearDelegate();
        }
        afterClearDelegate = null;
    }

    public void ResetClearDelegate()
    {
        afterClearDelegate = null;
    }

    public InitColoringpageIndex initColoringPageIndex;
    public SpriteRenderer kleurplaatOffset1;
    
	// Deze functie laad de kleurplaat vanuit een GameObject - de button.
	public void loadKleurplaatFromImage (GameObject KleurplaatObject)
	{
		StartCoroutine(loadKleurplaatFromImageSubRoutine(KleurplaatObject));
	}
    
    /// <summary>
    /// Gives the thumbnail a pressed look, opens the page for the tapped thumbnail, and restores
    /// the thumbnail's look two seconds later whichever branch ran.
    /// </summary>
    private IEnumerator loadKleurplaatFromImageSubRoutine(GameObject KleurplaatObject)
    {
        KleurplaatObject.GetComponent<ColoringPageThumbnail>().ShowClick();
        // Waits one frame so the pressed look is drawn before the loading work starts.
        yield return 1;
        kleurplaatOffset1.gameObject.SetActive(false);
        PushNotifier.ScheduleNotificationFinishColoringPage();
      
        currentThumbnailObject = KleurplaatObject;
        name = currentThumbnailObject.GetComponent<ColoringPageThumbnail>().ColoringPageName;

        // A saved colored page reloads both the line art and the saved strokes; the mystery flag
        // tells loadKleurplaat to strip the name prefix.
        if (currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsColoringPage 
            && currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsSavedDrawing)
        {
            WindowManager.instance.SwitchToPage("canvas");
            currentType = ColoringPageTypes.LoadedColoringPage;
            
            // StartCoroutine runs loadKleurplaat up to its first yield at once, so the canvas is
            // already cleared when the flags below are set, while the page art arrives on a later
            // frame.
            StartCoroutine(loadKleurplaat(name, true, currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage, true));
            DrawerMain.instance.BoolCanvasClear = false;

            DrawerMain.instance.BoolSaveNecessary = false;
            Tracking.instance.logScreen("Canvas: Colored Coloring Page");
        }
        else if (!currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsColoringPage
          && currentThumbnailObject.GetComponent<ColoringPageThumbnail>().IsSavedDrawing)
        {
            WindowManager.instance.SwitchToPage("canvas");
            currentType = ColoringPageTypes.LoadedClearPage;
            DrawerMain.instance.ClearCanvas();
            kleurplaatRenderer.sprite = null;
            DrawerMain.instance.SetFloodfillEnabled(false);
            
            DrawerMain.instance.DrawingEnabled = true;
            SaveLoad.Instance.DrawDrawingOnCanvas(name);

            DrawerMain.instance.DrawingEnabled = true;
            DrawerMain.instance.SetFloodfillEnabled(false);
            WindowManager.instance.ActivateDrawingToolButton("Line", false);
            WindowManager.instance.ResetColorBar();
            DrawerMain.instance.BoolCanvasClear = false;

            DrawerMain.instance.BoolSaveNecessary = false;

            StartCoroutine(WindowManager.instance.ShowColorScrollExample());
            Tracking.instance.logScreen("Canvas: Colored Blank Page");
            loadedDrawingGameObject.SetActive(true);
        }
        else if (Singleton<ColoringPageStore>.Instance.OpenColoringPage(currentThumbnailObject.GetComponent<ColoringPageThumbnail>()))
        {
            WindowManager.instance.SwitchToPage("canvas");
            loadedDrawingGameObject.SetActive(false);
            currentType = ColoringPageTypes.CleanColoringPage;
            StartCoroutine(loadKleurplaat(name, true, false, false));
            DrawerMain.instance.BoolCanvasClear = true;

            DrawerMain.instance.BoolSaveNecessary = false;

            Tracking.instance.logScreen("Canvas: Clear Coloring Page: " + name);
            Tracking.instance.logSelectColoringPageEvent(name);
        }
        yield return new WaitForSeconds(2f);
        KleurplaatObject.GetComponent<ColoringPageThumbnail>().ResetClick();
    }

    private string removeTimestampFromFilename(string filename)
    {
        // The patterns are not anchored, yet the trim always removes the end of the name, so the
        // digit groups are expected to be a suffix. For example, "page_12_05_30_14_22_10" matches
        // the first pattern and loses its last 18 characters, leaving "page"; the longer patterns
        // are tried first because the shorter ones also match longer names.
        if (Regex.IsMatch(filename, "_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 18);
        }
        else if (Regex.IsMatch(filename, "[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 17);
        }
        else if (Regex.IsMatch(filename, "[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]_[0-9][0-9]"))
        {
            filename = filename.Substring(0, filename.Length - 14);
        }

        return filename;
    }

    /// <summary>
    /// Clears the canvas if asked, decodes the named page from a Resources TextAsset, shows it as a
    /// sprite centered on the canvas, scans it for flood fill, and can then draw saved strokes over
    /// it.
    /// </summary>
    IEnumerator loadKleurplaat(string naam, bool doClear, bool doMystery, bool doLoadSavedDrawing)
    {
        string directoryColoringPages = "ColoringPages";
        string directoryDeprecatedPages = "DeprecatedColoringPages";
        if (doClear)
            DrawerMain.instance.ClearCanvas();
        ZoomContainer.Instance.ResetZoom();
        // One frame passes after the clear and the zoom reset, before the page is decoded.
        yield return 1;

        DrawerMain.instance.DrawingEnabled = false;

        kleurplaatRenderer.color = Color.black;

        string filenameColoringPage = naam;
        if (doMystery && doLoadSavedDrawing)
            filenameColoringPage = filenameColoringPage.Substring(8, naam.Length - 8);
        filenameColoringPage = removeTimestampFromFilename(filenameColoringPage);

        string directoryColoringSize;
        // Devices with screens shorter than the theme's limit load the images in the 480 folder.
        if (Screen.height < SettingsTheme.smallScreenHeight)
            directoryColoringSize = "/480/";
        else
            directoryColoringSize = "/1024/";

        TextAsset bindata = Resources.Load(directoryColoringPages + directoryColoringSize + filenameColoringPage) as TextAsset;
        if (bindata == null)
            bindata = Resources.Load(directoryDeprecatedPages + directoryColoringSize + filenameColoringPage) as TextAsset;

        // The size and format given here are placeholders, since LoadImage resizes the texture to
        // match the decoded image.
        Texture2D kleurplaatTexture = new Texture2D(1, 1, TextureFormat.Alpha8, false);
        kleurplaatTexture.filterMode = FilterMode.Point;
        kleurplaatTexture.LoadImage(bindata.bytes);

        // Example: a 1000x700 page on a screen 768 wide with a canvas 1000 high gives min(1.43,
        // 0.768) * 0.9 = 0.6912, so the page's height on screen would be 483.84 pixels.
        float scaleFactor = Mathf.Min(CanvasBackground.Instance.CanvasHeight / (float)kleurplaatTexture.height, Screen.width / (float)kleurplaatTexture.width) * 0.9f; //Just want to scale 10% loyer than possible, so there is space around coloring page
        float prospectedPixelsHeight = kleurplaatTexture.height * scaleFactor;
        // Shrinks the scale so the page height becomes a whole number of pixels: 0.6912 / (483.84
        // / 483) is about 0.69, and 700 * 0.69 = 483.
        scaleFactor /= prospectedPixelsHeight / Mathf.FloorToInt(prospectedPixelsHeight);
        
        // Centers the page: (768 - 690) / 2 = 39 to the left and (1000 - 483) / 2 = 258.5, rounded
        // to 258, to the bottom.
        int offsetLeft = Mathf.RoundToInt((Screen.width - kleurplaatTexture.width * scaleFactor) / 2);
        int offsetBottom = Mathf.RoundToInt((CanvasBackground.Instance.CanvasHeight - kleurplaatTexture.height * scaleFactor) / 2);

        if (kleurplaatRenderer.sprite != null)
            Destroy(kleurplaatRenderer.sprite.texture);
        Destroy(kleurplaatRenderer.sprite);
        // With pixelsPerUnit set to 1 / scaleFactor, each texel spans scaleFactor units, and the
        // pivot at the bottom-left corner lets the offsets place that corner.
        kleurplaatRenderer.sprite = Sprite.Create(kleurplaatTexture, new Rect(0, 0, kleurplaatTexture.width, kleurplaatTexture.height), new Vector2(0, 0), 1 / scaleFactor);

        // The zoom container's offset is subtracted so the page lands at the computed canvas
        // position inside the container.
        kleurplaatRenderer.transform.localPosition = new Vector3(offsetLeft - ZoomContainer.Instance.transform.localPosition.x, offsetBottom - ZoomContainer.Instance.transform.localPosition.y, 0);
        
        ScanForFloodfill();
        
        // Ordinary pages get the offset copy of the line art and keep their black tint, while
        // mystery pages turn white instead.
        if (!doMystery)
        {
            kleurplaatOffset1.sprite = kleurplaatRenderer.sprite;
            kleurplaatOffset1.gameObject.SetActive(true);
        }
        if (doMystery)
        {
            doMystery = false;
            kleurplaatRenderer.color = Color.white;
        }
        // The texture stays point-filtered until the scan has run, and is smoothed for display
        // only afterwards.
        kleurplaatTexture.filterMode = FilterMode.Bilinear;
        kleurplaatTexture.wrapMode = TextureWrapMode.Clamp;

        // Saved strokes are drawn only after the scan, so the boundary map holds only the page's
        // lines.
        if (doLoadSavedDrawing)
        {
            SaveLoad.Instance.DrawDrawingOnCanvas(naam);
            loadedDrawingGameObject.SetActive(true);
        }

        if (SettingsTheme.IsSimpleTheme)
        {
            WindowManager.instance.SwitchToPage("canvas");
        }
    }

    
    /// <summary>
    /// Marks every pixel of the clean canvas texture as a fill boundary or not, then switches the
    /// drawer to the fill tool.
    /// </summary>
    public void ScanForFloodfill()
    {
        SaveLoad.Instance.fetchTextureClean();

        readingTexture = SaveLoad.Instance.SavingTextureClean;
        readingColors = readingTexture.GetPixels32();
        // Index of the first pixel in the top row, assuming every row is Screen.width pixels wide.
        int maximumLeft = readingColors.Length - Screen.width;
        int maximumRight = Screen.width - 1;
        int readingColorLength = readingColors.Length;

        for (int i = 0; i < readingColorLength; i++)
        {
            // The blue channel of Color32 is a byte, so this test is true only when blue is 0.
            boolReadingColor[i] = readingColors[i].b < 0.9f;
        } 

        // The bottom and top rows are always boundaries, so a fill can never run past the
        // texture's edges.
        for (int i = 0; i < Screen.width; i++)
        {
            boolReadingColor[i] = true; 
            boolReadingColor[i + maximumLeft] = true; 
        }

        // Each step jumps one row and marks its first and last pixel, closing the left and right
        // edges.
        for (int i = 0; i < readingColorLength; i += Screen.width)
        {
            boolReadingColor[i] = true;
            boolReadingColor[i + maximumRight] = true;
        }
        
        fillDrawer.ActivateDrawer();
        
        DrawerMain.instance.DrawingEnabled = true;
        DrawerMain.instance.SetFloodfillEnabled(true);
        
        WindowManager.instance.ActivateDrawingToolButton("Fill", false);
        WindowManager.instance.ResetColorBar();
        StartCoroutine(WindowManager.instance.ShowColorScrollExample());
        
        if (SettingsTheme.DoShowZoomExplain)
        {
            PopupManager.instance.ShowZoomExplain(true);
        }

    }
	
	// Verwijder kleurplaat van canvas
	public void ShowClearCanvas ()
	{
        // Removes the page art and opens an empty canvas for line drawing, which is recorded under
        // the name "clear" with no thumbnail.
        PushNotifier.ScheduleNotificationFinishColoringPage();
        kleurplaatOffset1.gameObject.SetActive(false);
        DrawerMain.instance.ClearCanvas();
        kleurplaatRenderer.sprite = null;
    
        DrawerMain.instance.SetFloodfillEnabled(false);
        WindowManager.instance.ActivateDrawingToolButton("Line", false);
        WindowManager.instance.ResetColorBar();
        StartCoroutine(WindowManager.instance.ShowColorScrollExample());

        DrawerMain.instance.DrawingEnabled = true;
        name = "clear";
        currentThumbnailObject = null;
        currentType = ColoringPageTypes.CleanClearPage;


        DrawerMain.instance.DrawingEnabled = true;
        DrawerMain.instance.BoolSaveNecessary = false;
        
        Tracking.instance.logScreen("Canvas: Clear Blank Page");
	}
	
    

	/// <summary>
	/// Loads a random page as a mystery page, with no saved drawing and no thumbnail.
	/// </summary>
	public void ShowMysteryCanvas()
	{
        if (SettingsTheme.IsSimpleTheme)
        {
            // In the simple theme the mystery button's sprite swap runs for four frames.
            StartCoroutine(mysteryButtonSpriteSwap.SetActiveSomeFrames(4));
        }
        DrawerMain.instance.DrawingEnabled = false;
        DrawerMain.instance.BoolSaveNecessary = false;
        // Next(Count) returns an index from 0 to Count - 1, so each page in the list can be
        // picked.
        Sprite loadSprite = initColoringPageIndex.listColoringPageResources[random.Next(initColoringPageIndex.listColoringPageResources.Count)];
        name = loadSprite.name;
        StartCoroutine(loadKleurplaat(loadSprite.name, true, true, false));

        WindowManager.instance.ActivateDrawingToolButton("Fill", false);
        WindowManager.instance.ResetColorBar();
        currentThumbnailObject = null;
        currentType = ColoringPageTypes.CleanMysteryPage;

        Tracking.instance.logScreen("Canvas: Mystery Page");

        // The mystery path of loadKleurplaat never turns the offset copy on, and this hides any
        // copy left over from an earlier page.
        kleurplaatOffset1.gameObject.SetActive(false);
    }

    [SerializeField]
    private SpriteSwap mysteryButtonSpriteSwap;
}
