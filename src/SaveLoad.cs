using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.IO;

#if UNITY_IPHONE || UNITY_ANDROID
using UnityEngine.WP8;
#endif

public class SaveLoad : Singleton<SaveLoad> {

	string subDirectoryClear;
	string subDirectoryMystery;

	//Game objects
	[SerializeField]
	SpriteRenderer loadedDrawingRenderer;
	[SerializeField]
	GameObject waitPanel;	
	//Camera's
	[SerializeField]
	Camera cleanCamera;
	[SerializeField]
	Camera fullCamera;
	[SerializeField]
	Camera mainCamera;
	[SerializeField]
	GameObject clearCamera;
	//
	[SerializeField]
	private GameObject coloringGUICanvas;
	[SerializeField]
	private GameObject stampBar;
	//
	[SerializeField]
	private Coloring coloringPage;

	//Render textures
	RenderTexture renderTexture;
	//Textures
	public Texture2D savingTextureFull;
	public Texture2D savingTextureClean;
	public Texture2D loadingTextureFull;
	public Texture2D loadingTextureClean;
	public Texture2D sharingTexture;
	//
	Sprite backgroundImage;
	//
	private int canvasMinY;
	private int canvasMinX;
	//
	private int canvasSizeX;
	private int canvasSizeY;
	//
	private int ThumbScaleFactor = 3;
	//
	Rect CanvasRectangle = new Rect ();
	Rect CanvasShareRectangle;
	//
	bool doSaveTotal;
	bool doSaveClean;
	//
	bool doCacheTotal;
	bool doCacheClean;
	//
	[SerializeField]
	StampDrawer stampDrawer;
	//
	string sharingMode;
	bool doShare;
	//
	bool doShare2;
	//
	float time;

	public string SubDirectoryClear {
		get {
			return subDirectoryClear;
		}
	}

	public Texture2D SavingTextureClean{
		get {
			return savingTextureClean;
		}
	}

	private void Awake(){
		subDirectoryClear = "clear";
		subDirectoryMystery = "mystery";

		if(!UnifiedIO.Directory.Exists(subDirectoryClear)){
			UnifiedIO.Directory.Create(subDirectoryClear);
		}

		if(!UnifiedIO.Directory.Exists(subDirectoryMystery)){
			UnifiedIO.Directory.Create(subDirectoryMystery);
		}
	}
	
	void Start () {
		//Vaste waardes
		canvasMinY = CanvasBackground.Instance.CanvasMinY;
		canvasSizeY = CanvasBackground.Instance.CanvasHeight;
		canvasSizeX = Screen.width;

		CanvasRectangle.x		= 0;
		CanvasRectangle.y		= canvasMinY;
		CanvasRectangle.width 	= canvasSizeX;
		CanvasRectangle.height 	= canvasSizeY;
		//
		CanvasShareRectangle = new Rect (Mathf.RoundToInt(0.02f * canvasSizeX), canvasMinY, 
		                                 Mathf.RoundToInt((Screen.width * 0.96f)), Mathf.RoundToInt((Screen.height  * 0.973f) - (canvasMinY)));
		
		//Textures waarin opgeslagen wordt
		savingTextureFull = new Texture2D( canvasSizeX, canvasSizeY, TextureFormat.RGB24, false );
		savingTextureClean = new Texture2D( canvasSizeX, canvasSizeY, TextureFormat.RGB24, false );
		savingTextureClean.filterMode = FilterMode.Point;
		//Textures waarin geladen wordt
		loadingTextureFull = new Texture2D( canvasSizeX, canvasSizeY, TextureFormat.RGB24, false );
		loadingTextureClean = new Texture2D( canvasSizeX, canvasSizeY, TextureFormat.RGB24, false );
		loadingTextureClean.filterMode = FilterMode.Point;
		//Textures om te delen
		sharingTexture = new Texture2D (Mathf.RoundToInt(CanvasShareRectangle.size.x), Mathf.RoundToInt(CanvasShareRectangle.size.y), TextureFormat.RGB24, false);
		//
		renderTexture = new RenderTexture(Screen.width, Screen.height, 0);
		//De camara's tonen de render textures die ze later vullen
		cleanCamera.targetTexture 	= renderTexture;
		fullCamera.targetTexture 	= renderTexture;

		RenderTexture.active		= renderTexture;
		
		backgroundImage = Sprite.Create(loadingTextureClean,new Rect(0,0,canvasSizeX,canvasSizeY), new Vector2(0.5f, 0.5f),1);
	}
	
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus){
			if(!DrawerMain.instance.BoolCanvasClear  && !AdvertisingManager.instance.BusyWithInterstitial ){
				SaveTotalDrawing();
				PopupManager.instance.ShowWait(false);
			}
		}
	}

	//Sla de volledige tekening op
	public void SaveTotalDrawing(){
		if(!DrawerMain.instance.BoolSaveNecessary){
			return;
		}
		DrawerMain.instance.BoolSaveNecessary = false;
		
		ZoomContainer.Instance.ResetZoom();
	string filenaam = string.Empty;
		//Huidige drawings
		if (coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage) {
			//Creeer nieuwe filenaam met timestamp
			filenaam = coloringPage.Name + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = filenaam;				
		} else if (coloringPage.CurrentType == ColoringPageTypes.CleanClearPage) {
			//Creeer nieuwe filenaam met timestamp
			filenaam = subDirectoryClear + "/coloring_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = filenaam;				
		} else if (coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage) {
			//Creeer nieuwe filenaam met timestamp
			filenaam = subDirectoryMystery + "/" + coloringPage.Name + "_" + DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
			coloringPage.Name = filenaam;				
		}
		else if (coloringPage.CurrentType == ColoringPageTypes.LoadedClearPage ||
			coloringPage.CurrentType == ColoringPageTypes.LoadedColoringPage ||
			 coloringPage.CurrentType == ColoringPageTypes.LoadedMysteryPage){
			//Bestaande bestandsnaam hergebruiken
			filenaam = coloringPage.Name;				
		}
		else{
			return;
		}
		//
		SaveStamps(filenaam + ".xml");
		SaveDrawing(filenaam);

		WindowManager.instance.MakeGalleryButtonActive(true);
	
		//
		if(InitColoringpageIndex.instance.SavedDrawingsLoaded){
			//Opslaan lukt alleen als er al een tekening in de gallerij zit
			if(coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage || 
			   coloringPage.CurrentType == ColoringPageTypes.CleanClearPage ||
			    coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage){
				InitColoringpageIndex.instance.AdSavedThumb(filenaam, filenaam + "_total.png");
				coloringPage.CurrentThumbnailObject = InitColoringpageIndex.instance.SavedDrawingThumbnails[filenaam];						
				InitColoringpageIndex.instance.SavedDrawingThumbnails[filenaam].GetComponent<ColoringPageThumbnail>().IsSavedDrawing = true;
				if(coloringPage.CurrentType == ColoringPageTypes.CleanClearPage){
					InitColoringpageIndex.instance.SavedDrawingThumbnails[filenaam].GetComponent<ColoringPageThumbnail>().IsColoringPage = false;
				}
				else{
					InitColoringpageIndex.instance.SavedDrawingThumbnails[filenaam].GetComponent<ColoringPageThumbnail>().IsColoringPage = true;
				}
				if(coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage){
					InitColoringpageIndex.instance.SavedDrawingThumbnails[filenaam].GetComponent<ColoringPageThumbnail>().IsMysteryColoringPage = true;
				}	
				
			}
			else{
				coloringPage.CurrentThumbnailObject.transform.Find("ClearColoringpageImage").gameObject.GetComponent<Image>().sprite.texture.LoadImage(UnifiedIO.File.ReadBytes(filenaam + "_total.png"));
			}
			//Zet deze bovenaan de lijst met saved drawings
			InitColoringpageIndex.instance.SetAsFirstInSavedScrollrect(filenaam);
			InitColoringpageIndex.instance.SetScrollrectToBeginning();
		}

		if(coloringPage.CurrentType == ColoringPageTypes.CleanColoringPage){
			coloringPage.CurrentType = ColoringPageTypes.LoadedColoringPage;
		}
		if(coloringPage.CurrentType == ColoringPageTypes.CleanClearPage){
			coloringPage.CurrentType = ColoringPageTypes.LoadedClearPage;
		}
		if(coloringPage.CurrentType == ColoringPageTypes.CleanMysteryPage){
			coloringPage.CurrentType = ColoringPageTypes.LoadedMysteryPage;
		}
	}

	/*
	 * Bewaar drie textures ($fname_clean.png voor de clean texture, $fname_total.png voor de thumbnail en $fname_share.png voor de gedeelde texture
	 */ 
	private void SaveDrawing(string directoryFileName) {

			int SquaredCanvasSizeX = canvasSizeX / ThumbScaleFactor;
			int SquaredCanvasSizeY = canvasSizeY / ThumbScaleFactor;

			//creer textures
			Texture2D TempTexture = new Texture2D (canvasSizeX, canvasSizeY, TextureFormat.RGB24, false);
			Texture2D TempSquaredTexture = new Texture2D(SquaredCanvasSizeX, SquaredCanvasSizeY, TextureFormat.RGB24, false);

			RenderTexture.active = renderTexture;
			//schrijf clean texture weg
			cleanCamera.gameObject.SetActive(true);
			cleanCamera.Render();
			TempTexture.ReadPixels(CanvasRectangle, 0, 0, false);
			TempTexture.Apply();

			UnifiedIO.File.WriteBytes(directoryFileName + "_clean.png", TempTexture.EncodeToPNG());
			cleanCamera.gameObject.SetActive(false);

			//schrijf total texture weg
			fullCamera.gameObject.SetActive(true);
			fullCamera.Render();
			TempTexture.ReadPixels(CanvasRectangle, 0, 0, false);
			TempTexture.Apply();
			UnifiedIO.File.WriteBytes(directoryFileName + "_share.png", TempTexture.EncodeToPNG());
			fullCamera.gameObject.SetActive(false);

			//Converteer textures naar pixels - Vernieuw keep
			Color32[] FullScalePixelArray = TempTexture.GetPixels32();
			Color32[] SquaredPixelArray = new Color32[SquaredCanvasSizeX * SquaredCanvasSizeY];

			for (int pixelIndexY = 0; pixelIndexY < SquaredCanvasSizeY; pixelIndexY++) {
				for (int pixelIndexX = 0; pixelIndexX < SquaredCanvasSizeX; pixelIndexX++) {
					SquaredPixelArray[pixelIndexY * SquaredCanvasSizeX + pixelIndexX] = FullScalePixelArray[pixelIndexY * canvasSizeX * ThumbScaleFactor + pixelIndexX * ThumbScaleFactor];
				}
			}

			TempSquaredTexture.SetPixels32(SquaredPixelArray);
			TempSquaredTexture.Apply();
			//Schrijf vierkante textue weg
			UnifiedIO.File.WriteBytes(directoryFileName + "_total.png", TempSquaredTexture.EncodeToPNG());
			UnityEngine.Object.DestroyImmediate(TempTexture);
			UnityEngine.Object.DestroyImmediate(TempSquaredTexture);
			System.GC.Collect();
	}

	//Haal wat er momenteel op het scherm staat en zet het in savingTextureClean
	public void fetchTextureClean() {
		cleanCamera.gameObject.SetActive(true);
		RenderTexture.active = renderTexture;
		cleanCamera.Render();
		savingTextureClean.ReadPixels(CanvasRectangle, 0, 0, false);
		savingTextureClean.Apply();
		cleanCamera.gameObject.SetActive(false);
	}
	//Haal wat er momenteel op het scherm staat en zet het in savingTextureFull
	public void fetchTextureFull() {
		fullCamera.gameObject.SetActive(true);
		fullCamera.Render();
		savingTextureFull.ReadPixels(CanvasRectangle, 0, 0, false);
		savingTextureFull.Apply();
		fullCamera.gameObject.SetActive(false);
	}

	public void fetchTextureFullShare() {
		fullCamera.gameObject.SetActive(true);
		RenderTexture.active = renderTexture;
		fullCamera.Render();
		sharingTexture.ReadPixels (CanvasShareRectangle, 0, 0, false);
		sharingTexture.Apply ();
		fullCamera.gameObject.SetActive(false);
	}



	//Functies om een image op het scherm te tapten, zonder dat de door de penseel getekende stampobjecten meekomen
	public void GetTextureWithoutStamps(string FileNaam){
		loadingTextureClean.LoadImage(UnifiedIO.File.ReadBytes(FileNaam));
	}

	public Texture2D GetTextureFromDisk(string FileNaam){
		Texture2D tempTexture = new Texture2D(Mathf.RoundToInt(savingTextureFull.width / ThumbScaleFactor), Mathf.RoundToInt(savingTextureFull.height / ThumbScaleFactor), TextureFormat.RGB24, false);
		tempTexture.LoadImage(UnifiedIO.File.ReadBytes(FileNaam));
		return tempTexture;
	}

	//Kijkt of opgeslagen tekeningen bestaan zodat loadSavedDrawing() succesvol is
	public bool DrawingExists(string naam) {
		return UnifiedIO.File.Exists(naam + "_total.png");
	}

	//Tekent een Drawing op het canvas
	public void DrawDrawingOnCanvas(string naam) {
		GetTextureWithoutStamps(naam + "_clean.png");
		loadedDrawingRenderer.sprite = backgroundImage;
		LoadStamps(naam);
	}

	//----------Sharing
	public void ShareOnNextFrame(string mode){
		StartCoroutine(shareOnNextFrame(mode));
	}
	
	//Sharing bijna onmiddelijk is niet wenselijk op een langzaam apparaat.
	private IEnumerator shareOnNextFrame(string mode){
		PopupManager.instance.CloseAllPopups();
		waitPanel.SetActive(true);
		yield return null;
		ShareDrawing(mode);
	}

	public void ShareDrawing(string mode){
		waitPanel.SetActive(true);
		//Bewaar huidige scherminhoud in texture
		fetchTextureFullShare();
		if (mode == "all") {
			UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
		} else if (mode == "face") {
			UM_ShareUtility.FacebookShare(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
		}
		else if (mode == "mail") {
			AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture,"mail");
		}
		else if (mode == "twit") {
			UM_ShareUtility.TwitterShare(SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture);
		}
		else if (mode == "whatsapp") {
			//Whatsapp werkt alleen vanuit android package.
			AndroidSocialGate.StartShareIntent(SettingsLocale.ShareTitle, SettingsLocale.ShareMessage + SettingsTheme.AppHttpUrl, sharingTexture,"com.whatsapp");
		}
	}

	//Automatisch delen op iOS
	public void ShareOniOS(){
		StartCoroutine(shareOniOS());
	}

	private IEnumerator shareOniOS(){
		PopupManager.instance.CloseAllPopups();
		waitPanel.SetActive(true);
		yield return null;
		//Bewaar huidige scherminhoud in texture
		fetchTextureFullShare();
		UM_ShareUtility.ShareMedia(SettingsLocale.ShareTitle, "A painting for you..", sharingTexture);
		waitPanel.SetActive(false);
	}

	public Dictionary<string, DateTime> getSavedDrawingFileNames() {
		Dictionary<string, DateTime> saved = new Dictionary<string, DateTime>();
		string[] files = UnifiedIO.Directory.EnumerateFiles(subDirectoryClear + "/"); 
		
		//
		for(int i = 0; i < files.Length; i++){ 
			if(files[i].Contains("total")){
				//Voeg toe aan de lijst met opgeslagen drawings
				saved.Add(subDirectoryClear + "/" + files[i], System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryClear + "/" + files[i])));
			}
		}
		files = UnifiedIO.Directory.EnumerateFiles("");
		for(int i = 0; i < files.Length; i++){ 
			if(files[i].Contains("total")){
				//Voeg toe aan de lijst met opgeslagen drawings
				saved.Add(files[i].TrimStart("/".ToCharArray()), System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(files[i])));
			}
		}
		files = UnifiedIO.Directory.EnumerateFiles(subDirectoryMystery + "/"); 
		
		//
		for(int i = 0; i < files.Length; i++){ 
			if(files[i].Contains("total")){
				//Voeg toe aan de lijst met opgeslagen drawings
				saved.Add(subDirectoryMystery + "/" + files[i], System.IO.File.GetLastWriteTime(UnifiedIO.SystemIO.Path.GetFullPath(subDirectoryMystery + "/" + files[i])));
			}
		}
		return saved;
	}

	public void SaveStamps(string DirFileName){
		List<StampSaveObject> stampObjects = new List<StampSaveObject>();
		stampObjects.Clear();
		
		Transform stamp;
		GameObject[] allStamps = GameObject.FindGameObjectsWithTag("StampObject");
		
		foreach (GameObject obj in allStamps)
		{
			stamp = obj.gameObject.transform;
			stampObjects.Add(new StampSaveObject(stamp.position.x,
			                                     stamp.position.y,
			                                     stamp.localScale.x,
			                                     stamp.localScale.y,
			                                     stamp.GetComponent<SpriteRenderer>().sprite.name,
			                                     stamp.GetComponent<SpriteRenderer>().sortingOrder));
		}
		
		UnifiedIO.File.CreateEmpty(DirFileName);
		Stream saveStream = UnifiedIO.File.GetWriteStream(DirFileName);
		
		XmlSerializer serializer = new XmlSerializer(stampObjects.GetType());
		serializer.Serialize(saveStream, stampObjects);
		
		saveStream.Close();
	}
	
	/// <summary>
	/// Laad stamps van een bestand.
	/// </summary>
	/// <param name="filenaam">File naam</param>
	public void LoadStamps(string filenaam){
		List<StampSaveObject> stampObjects = new List<StampSaveObject>();
		
		string extensie = null;
		if (UnifiedIO.File.Exists(filenaam + ".xml")) {
			extensie = ".xml";
		}  else if (UnifiedIO.File.Exists(filenaam + ".csl")) {
			extensie = ".csl";
		}
		
		if (extensie != null) {	// extensie niet-null wil zeggen: er is ergens een bestand gevonden: .xml of .csl (bestaat het origineel?)
			Stream loadStream = UnifiedIO.File.GetReadStream(filenaam + extensie);
		try {
		if (extensie == ".xml") {
			XmlSerializer xmlSerializer = new XmlSerializer(stampObjects.GetType());
			stampObjects = xmlSerializer.Deserialize(loadStream) as List<StampSaveObject>;
		} else if (extensie == ".csl") {
			BinaryFormatter binSerializer = new BinaryFormatter();
			binSerializer.Binder = new StampBinder();
			stampObjects = binSerializer.Deserialize(loadStream) as List<StampSaveObject>;
		}
		} finally {
			loadStream.Close();
		}
			if(SettingsTheme.IsSimpleTheme){
				//In het simple thema danvallen de opties weg omdat de canvas uit staat.
				coloringGUICanvas.SetActive(true);	
			}
			stampBar.SetActive(true);
			foreach (StampSaveObject stampObj in stampObjects) {
				if(stampObj != null) {	// dit wss. nooit null? maar BUG
					stampDrawer.DrawFromObject(stampObj);
				}
			}
			if(SettingsTheme.IsSimpleTheme){
				//En setten we weer uit
				coloringGUICanvas.SetActive(false);
			}
			stampBar.SetActive(false);
		}
	}

	//Laat bij het inlezen van een .csl bestand alleen de typen van opgeslagen stamps toe
	private sealed class StampBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName){
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type == typeof(List<StampSaveObject>) || type == typeof(StampSaveObject) || type == typeof(StampSaveObject[])){
				return type;
			}
			throw new SerializationException("Type niet toegestaan: " + typeName);
		}
	}
}
