/*
 * Coordinates the app's screens and the coloring canvas controls. SwitchToPage stores the page
 * name in activePage, toggles panels and fires navigation animator triggers, and handleBackButton
 * routes Escape presses according to that name. Leaving the canvas takes two phases: CanvasToIndex
 * sets busyWithBackToIndex, saves if needed and then offers a promo popup or an interstitial.
 * CanvasToIndexPhase2, which Start subscribes to the popup manager's afterClosePopup event, then
 * runs BackToIndex only while that flag is set. The other methods keep the tool toggles, color bar
 * scroll position, rainbow pencil slot, line preview images, gallery button and index promo
 * buttons in step with the drawing state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour {
	/// <summary>
	/// Cache for the instance property, filled on first access.
	/// </summary>
	private static WindowManager _instance;
	
	/// <summary>
	/// Last state applied by MakeGalleryButtonActive, so repeated calls with the same value return
	/// early; it starts true, so a first call with true changes nothing.
	/// </summary>
	private bool isGalleryButtonActive = true;
	/// <summary>
	/// Page transitions are driven only through its triggers trgShowIndex, trgShowColoringpages and
	/// trgShowCanvas.
	/// </summary>
	public Animator windowNavigation;

	[SerializeField]
	private GameObject shareButton;

	[SerializeField]
	private GameObject indexScreen;

	[SerializeField]
	private GameObject galleryButton;

	[SerializeField]
	private GameObject galleryButtonSelected;

	[SerializeField]
	private GameObject panelClearColoringPages;

	[SerializeField]
	private GameObject panelSavedDrawings;

	[SerializeField]
	private GameObject sliderClearColoringpages;

	[SerializeField]
	private GameObject sliderSavedDrawings;
	
	[SerializeField]
	private Coloring coloringPage;

	/// <summary>
	/// Set by CanvasToIndex and read by CanvasToIndexPhase2; a popup closing sends the user back to
	/// the index only while this is true.
	/// </summary>
	private bool busyWithBackToIndex = false;
	/// <summary>
	/// Set when a back press on the index opened a popup instead of quitting; the next back press
	/// on the index then quits.
	/// </summary>
	private bool CloseByBackButtonTried = false;

	[SerializeField]
	private GameObject LineButton;
	[SerializeField]
	private GameObject FillButton;
	[SerializeField]
	private GameObject StampButton;
	[SerializeField]
	private GameObject EraserButton;

	[SerializeField]
	private GameObject ColorContentPanel;
	[SerializeField]
	private GameObject BaseColorPencil;
	[SerializeField]
	private GameObject ColoringGUICanvas;
	[SerializeField]
	private ShowExtendBar showExtendBar;

	[SerializeField]
	private ScrollRect ColorScrollRect;
	[SerializeField]
	private ScrollRect StampScrollRect;
	/// <summary>
	/// These let each scroll hint coroutine play only once per canvas visit; SwitchToPage("canvas")
	/// clears them.
	/// </summary>
	private bool ColorScrollShown = false;
	private bool StampScrollShown = false;
	/// <summary>
	/// Saved by RegisterColorScrollPosition and restored by RebuildColorBar when the rainbow pencil
	/// is not in use; ResetColorBar sets it back to 0.
	/// </summary>
	private float ColorScrollPosition = 0f;
	[SerializeField]
	private GameObject RainbowPencil;
	[SerializeField]
	private GameObject ColorPanelContent;

	[SerializeField]
	private LineDrawer lineDrawer;
	/// <summary>
	/// Normalized offset added to or removed from the color scroll position when the 53-unit
	/// rainbow pencil slot is shown or hidden.
	/// </summary>
	public float verspringingScrollrectBijVerwijderingRainbow;

	[SerializeField]
	private Image[] GuiLineTextures = new Image[5];

	[SerializeField]
	private GameObject MoreAppsButton;
	[SerializeField]
	private GameObject ReviewButton;
	[SerializeField]
	private GameObject FacebookShareAppButton;
	[SerializeField]
	private GameObject NoAdsButton;
	[SerializeField]
	private GameObject FacebookOpenPageButton;
	[SerializeField]
	private GameObject EbookIndexButton;

	[SerializeField]
	private SetPerformance setPerformance;
	[SerializeField]
	private Image indexBackgroundImage;

	/// <summary>
	/// handleBackButton branches on this; the values used are "index", "selectcoloringpage",
	/// "selectsaveddrawingpage" and "canvas".
	/// </summary>
	private string activePage = "index";

	[SerializeField]
	private Image[] BackgroundsWhiteColorOverride = new Image[12];


	public static WindowManager instance
	{
		get {
			// Unity's overloaded null check is also true for a destroyed component, so a destroyed
			// cached instance is looked up again.
			if(_instance == null) {
				_instance = UnityEngine.Object.FindObjectOfType<WindowManager>();
			}
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// Connectivity is checked only once at startup; the share button is not shown again here
		// if the connection returns.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			shareButton.SetActive(false);
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) {
			MoreAppsButton.SetActive(false);
		}
		SetIndexPromoButtons();
		// The full theme loads an index background sized to the screen; the simple theme keeps the
		// one set in the scene.
		if(!SettingsTheme.IsSimpleTheme) {
			setIndexBackgroundImage();
		}

		//set trigger to unable Canvas-to-index transition until saving is finished
		PopupManager.instance.afterClosePopup += CanvasToIndexPhase2;
	}
	
	// Update is called once per frame
	void Update () {
		// Unity reports the Android back button as Escape, so both reach handleBackButton.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			handleBackButton();	
		}
	}

	public void SwitchToPage(string page) {
		// Stored before the switch, so an unrecognized name still becomes the active page but
		// starts no transition.
		activePage = page;
		
		switch(page) {
		case "index":
			// Drawing is disabled and the canvas controls hidden before the index animation
			// starts, so no strokes land during the transition.
			DrawerMain.instance.DrawingEnabled = false;
			showExtendBar.SetShown(false);
			ColoringGUICanvas.SetActive(false);
			windowNavigation.SetTrigger("trgShowIndex");
			Tracking.instance.logScreen("Index");
			setPerformance.setAnimations(page);
			break;
		case "selectcoloringpage":
			panelClearColoringPages.SetActive(true);
			panelSavedDrawings.SetActive(false);
			// In the simple theme the sliders follow the panels; in the full theme only the panels
			// are swapped.
			if(SettingsTheme.IsSimpleTheme) {
				sliderClearColoringpages.SetActive(true);
				sliderSavedDrawings.SetActive(false);
			}
			windowNavigation.SetTrigger("trgShowColoringpages");
			Tracking.instance.logScreen("selectPage");
			setPerformance.setAnimations(page);
			Singleton<ColoringPageStore>.Instance.InitColoringPageStore();
			break;
		case "selectsaveddrawingpage":
			panelClearColoringPages.SetActive(false);
			panelSavedDrawings.SetActive(true);
			if(SettingsTheme.IsSimpleTheme) {
				sliderClearColoringpages.SetActive(false);
				// The saved drawings slider appears only once the saved drawings report as loaded.
				if(InitColoringpageIndex.instance.SavedDrawingsLoaded) {
					sliderSavedDrawings.SetActive(true);
				}
			}
			windowNavigation.SetTrigger("trgShowColoringpages");
			Tracking.instance.logScreen("gallery");
			setPerformance.setAnimations(page);
			break;
		case "canvas":
			// Clearing these lets both scroll hints play again on this canvas visit.
			ColorScrollShown = false;
			StampScrollShown = false;
			ColoringGUICanvas.SetActive(true);
			windowNavigation.SetTrigger("trgShowCanvas");
			setPerformance.doPerformanceTest(page, true, 5f);
			setPerformance.setAnimations(page);
			break;
		}
	}

	/// <summary>
	/// One-shot hint that the color bar scrolls: it jumps to 40% across, waits 0.3 s, flicks right
	/// at velocity 1400, and after 2 s lowers decelerationRate from 0.7 to 0.08 so later scrolling
	/// stops quickly. The flag is set before the 2 s wait, so a second start during that wait does
	/// nothing.
	/// </summary>
	public IEnumerator ShowColorScrollExample() {
		if(!ColorScrollShown) {
			ColorScrollRect.normalizedPosition = new Vector2(0.4f, 0f);
			ColorScrollRect.decelerationRate = 0.7f;
			yield return new WaitForSeconds(0.3f);
			ColorScrollRect.velocity = new Vector2(1400f, 0f);
			ColorScrollShown = true;
			yield return new WaitForSeconds(2f);
			ColorScrollRect.decelerationRate = 0.08f;
		}
	}

	/// <summary>
	/// Same one-shot hint for the stamp bar: it starts 13% across and is flicked at velocity 8000
	/// after 0.4 s, with decelerationRate left as it is.
	/// </summary>
	public IEnumerator ShowStampScrollExample() {
		if(!StampScrollShown) {
			StampScrollRect.normalizedPosition = new Vector2(0.13f, 0f);
			yield return new WaitForSeconds(0.4f);
			StampScrollRect.velocity = new Vector2(8000f, 0f);
			StampScrollShown = true;
		}
	}

	/// <summary>
	/// Behaves as a radio group: all four tool toggles are switched off first, then only the named
	/// one is switched on, and an unknown name leaves all four off. Setting isOn fires each
	/// Toggle's onValueChanged listeners, so the off changes reach them before the on change.
	/// </summary>
	public void ActivateDrawingToolButton(string ActiveTool, bool boolShowExtendBar) {
		if(LineButton.GetComponent<Toggle>().isOn) {
			LineButton.GetComponent<Toggle>().isOn = false;
		}
		if(StampButton.GetComponent<Toggle>().isOn) {
			StampButton.GetComponent<Toggle>().isOn = false;
		}
		if(FillButton.GetComponent<Toggle>().isOn) {
			FillButton.GetComponent<Toggle>().isOn = false;
		}
		if(EraserButton.GetComponent<Toggle>().isOn) {
			EraserButton.GetComponent<Toggle>().isOn = false;
		}

		switch(ActiveTool) {
		case "Line":
			LineButton.GetComponent<Toggle>().isOn = true;
			break;
		case "Stamp":
			StampButton.GetComponent<Toggle>().isOn = true;
			break;
		case "Fill":
			FillButton.GetComponent<Toggle>().isOn = true;
			break;
		case "Eraser":
			EraserButton.GetComponent<Toggle>().isOn = true;
			break;
		default:
			break;
		}

		// The extend bar is shown or hidden last, once the toggle state is settled.
		showExtendBar.SetShown(boolShowExtendBar);
	}

	/// <summary>
	/// Only the base color pencil child is used: it becomes the current drawing color and plays its
	/// push, and the saved scroll position is cleared so the next rebuild starts at the left edge.
	/// </summary>
	public void ResetColorBar() {
		foreach (Transform child in ColorContentPanel.transform) {
			if(child.gameObject != ColorContentPanel) {
				if(child.gameObject==BaseColorPencil) {
					DrawerMain.instance.ChangeCurColor(child.gameObject);
					child.gameObject.GetComponent<PushDown>().doPush();
				}
			}
		}
		ColorScrollPosition = 0f;
	}

	/// <summary>
	/// Re-raises the pencil whose Image color equals the current drawing color and lowers all the
	/// others. While the rainbow is in use no ordinary pencil is raised, the rainbow pencil is
	/// raised instead and the bar scrolls to its start.
	/// </summary>
	public void RebuildColorBar() {
		foreach (Transform child in ColorContentPanel.transform) {
			
			if(child.gameObject.GetComponent<Image>().color==DrawerMain.instance.CurColor && !lineDrawer.UseRainbow){
				child.gameObject.GetComponent<Animator>().SetBool("directup", true);
				child.gameObject.GetComponent<Animator>().SetBool("up", true);
			} else {
				child.gameObject.GetComponent<Animator>().SetBool("up", false);
			}
			// Sits inside the loop, so it runs once per child with the same result each time.
			if(lineDrawer.UseRainbow){
				RainbowPencil.GetComponent<Animator>().SetBool("up", true);
				RainbowPencil.gameObject.GetComponent<Animator>().SetBool("directup", true);
			}
		}
		if(lineDrawer.UseRainbow){
			ColorScrollRect.horizontalNormalizedPosition = 0f;
		} else {
			ColorScrollRect.horizontalNormalizedPosition = ColorScrollPosition;
		}
	}

	/* Back Button / Esc-Key */
	public void handleBackButton() {
		//if interstitial currently being shown 
		//(sometimes a second close event is send after back button was pressed)
		if(AdvertisingManager.instance.BusyWithInterstitial) {
			AdvertisingManager.instance.HandleBackButton();
		//if any kind of popup is open: close popup
		} else if(PopupScreen.CurrentlyOpenPopup != PopupType.none) {
			// On the index, a popup that is open after an earlier back press means back was
			// pressed again at the exit popup, so the app quits.
			if(activePage == "index" && CloseByBackButtonTried) {
				//+ close app on second try
				Application.Quit();
			}
			PopupManager.instance.CloseAllPopups();
		//if on Coloring Canvas
		} else if(activePage == "canvas") {
			// activePage becomes "index" at once, so later back presses are handled as on the
			// index while the save and popup sequence runs.
			CanvasToIndex();
			activePage = "index";
		//if in gallery or drawings
		} else if(activePage == "selectsaveddrawingpage" || activePage == "selectcoloringpage") {
			SwitchToPage("index");
			activePage = "index";
		//if on index
		} else if(activePage == "index") {
			if(CloseByBackButtonTried) {
				Application.Quit();
			}
			// Lets the promo manager show an exit popup; if none opens the app quits, otherwise
			// the flag arms the quit on the next press.
			PopupManager.instance.handlePromoPopupMoment(PromoMoment.AppClose);
			if(PopupScreen.CurrentlyOpenPopup == PopupType.none) {
				//if no popup (but an Interstitial) close app
				Application.Quit();
			} else {
				CloseByBackButtonTried = true;
			}
		}
	}

	/* rainbow pencil */
	public void ActivateRainbowTool(bool boolActive) {
		// The activeSelf checks mean repeated calls with the same value never resize the content
		// twice. Showing widens the content by 53 units and, unless the bar sits at its start (x
		// at most 0.01), shifts the position by the offset field.
		if(boolActive && !RainbowPencil.activeSelf) {
			RainbowPencil.SetActive(true);
			RainbowPencil.GetComponent<Animator>().SetBool("up", false);
			ColorContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(ColorContentPanel.GetComponent<RectTransform>().sizeDelta.x + 53, ColorContentPanel.GetComponent<RectTransform>().sizeDelta.y);
			if(ColorScrollRect.normalizedPosition.x > 0.01f) {
				ColorScrollRect.normalizedPosition = new Vector2(ColorScrollRect.normalizedPosition.x + verspringingScrollrectBijVerwijderingRainbow, ColorScrollRect.normalizedPosition.y);
			}
		} else if(!boolActive  && RainbowPencil.activeSelf) {
			// Hiding undoes the 53-unit widening. UseRainbow is read before ChangeColor runs, so
			// the color bar is rebuilt only if the rainbow was in use at that point.
			ColorContentPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(ColorContentPanel.GetComponent<RectTransform>().sizeDelta.x - 53, ColorContentPanel.GetComponent<RectTransform>().sizeDelta.y);
			RainbowPencil.SetActive(false);
			bool isRainbowTool = lineDrawer.UseRainbow;
			lineDrawer.ChangeColor();
			if(isRainbowTool) {
				RebuildColorBar();
			}
			// Near the start the position is set to 0 rather than reduced, so it cannot go below
			// zero.
			if(ColorScrollRect.normalizedPosition.x < 0.01f) {
				ColorScrollRect.normalizedPosition = new Vector2(0f, ColorScrollRect.normalizedPosition.y);
			} else {
				ColorScrollRect.normalizedPosition = new Vector2(ColorScrollRect.normalizedPosition.x - verspringingScrollrectBijVerwijderingRainbow, ColorScrollRect.normalizedPosition.y);
			}
		}
	}

	/// <summary>
	/// Keeps the position that RebuildColorBar restores when the rainbow pencil is not in use.
	/// </summary>
	public void RegisterColorScrollPosition() {
		ColorScrollPosition = ColorScrollRect.horizontalNormalizedPosition;
	}

	/* Back Button / Esc-Key */
	public void CanvasToIndex() {
		// Only starts the exit; the switch to the index happens in CanvasToIndexPhase2 once a
		// popup closes. With a pending save, BackAndSave saves first; otherwise a promo popup is
		// offered and, if none opens, an interstitial is shown.
		Debug.Log ("CanvansToIndex");
		busyWithBackToIndex = true;
		if (DrawerMain.instance.BoolSaveNecessary) {
			StartCoroutine(BackAndSave());
		} else if(!DrawerMain.instance.BoolSaveNecessary) {
			PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackToCanvas);
			if(PopupScreen.CurrentlyOpenPopup == PopupType.none) {
				AdvertisingManager.instance.ShowInterstitial();
			}
		} else {
			StartCoroutine(BackToIndex());
		}
	}
	
	/*Do this after closing a popup*/
	public void CanvasToIndexPhase2() {
		// Runs on every popup close; busyWithBackToIndex limits it to closes that follow
		// CanvasToIndex, and clearing it stops later popups from triggering it again.
		Debug.Log("CanvasToIndexPhase2");
		if (busyWithBackToIndex) {
			StartCoroutine(BackToIndex());
		}
		busyWithBackToIndex = false;
	}
	
	/* Back Button / Esc-Key */
	private IEnumerator BackAndSave() {
		// The wait indicator is shown, then a frame passes so it can appear before the save. If a
		// promo popup opens the indicator is hidden here; otherwise it stays up until BackToIndex
		// hides it.
		PopupManager.instance.ShowWait(true);
		Debug.Log("BackAndSave");
		yield return 1;
		SaveLoad.Instance.SaveTotalDrawing();
		yield return 1;
		PopupManager.instance.handlePromoPopupMoment(PromoMoment.BackToCanvas);
		if(PopupScreen.CurrentlyOpenPopup == PopupType.none) {
			AdvertisingManager.instance.ShowInterstitial();
		} else {
			PopupManager.instance.ShowWait(false);
		}
	}
	
	/* Back Button / Esc-Key */
	private IEnumerator BackToIndex() {
		// Switches to the index and hides the wait indicator first, then clears the canvas one
		// frame later.
		busyWithBackToIndex = false;
		indexScreen.SetActive(true);
		SwitchToPage("index");
		PopupManager.instance.ShowWait(false);
		yield return 1;
		DrawerMain.instance.ClearCanvas();
	}

	private void setIndexBackgroundImage() {
		// Screens shorter than SettingsTheme.smallScreenHeight get the small background.
		if(Screen.height < SettingsTheme.smallScreenHeight) {
			indexBackgroundImage.sprite = Resources.Load<Sprite>("IndexImage/background-wide-clean-small");
		} else {
			indexBackgroundImage.sprite = Resources.Load<Sprite>("IndexImage/background-wide-clean-large");
		}
	}
	
	/// <summary>
	/// Shows promo buttons in the order listed in the comma-separated buttons_on_index setting,
	/// skipping any ruled out by the no flags, and counts each one in index. Below three, fallbacks
	/// are added in the fixed order review, IAP, Facebook share, more apps, Facebook page. Example:
	/// with "review,iap" and Facebook available, review and IAP are shown (index 2), then the
	/// Facebook share fallback brings it to 3.
	/// </summary>
	public void SetIndexPromoButtons() {
		int index = 0;
		bool noReview = false;
		bool noIap = false;
		bool noFacebook = false;
		// More apps is never offered on the iPhone or WP8 players.
		bool noMoreApps = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player;

		//reset to initial state
		NoAdsButton.SetActive(false);
		// Every button starts hidden, so only the rules below decide visibility; MoreAppsButton
		// stays hidden where Start hides it.
		ReviewButton.SetActive(false);
		MoreAppsButton.SetActive(false);
		FacebookShareAppButton.SetActive(false);
		FacebookOpenPageButton.SetActive(false);
		EbookIndexButton.SetActive(false);

		//check why should not be shown
		if(!AdvertisingManager.instance.ShowAds || Application.platform == RuntimePlatform.WP8Player) {
			// The no-ads button is offered only while ads are shown and not on WP8.
			noIap = true;
		}
		if(Application.platform == RuntimePlatform.Android) {
			// Only on Android is review ruled out, when memory or screen height is below the ini
			// minimums.
			if(SystemInfo.systemMemorySize < SettingsIni.iniSettings.min_memory_for_review || Screen.height < SettingsIni.iniSettings.min_screenheight_for_review) {
				noReview = true;		
			}
		}
		// Facebook share uses the review memory minimum as well.
		if(!SocialManager.instance.FacebookInstalled || SystemInfo.systemMemorySize < SettingsIni.iniSettings.min_memory_for_review) {
			noFacebook = true;
			Debug.Log("Popup: facebook app not available");
		}

		//Show first in list of priorities
		string[] buttonsOnIndex = SettingsIni.iniSettings.buttons_on_index.Split(',');
		// Entries are compared lowercased but untrimmed, so an entry with surrounding spaces
		// matches no button.
		foreach(string button in buttonsOnIndex) {
			if(button.ToLower()=="ebook" &&  Singleton<Ebook>.Instance.EbookAvailableForPurchase) {
				EbookIndexButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: Ebook Share App");
				index++;
			}
			if(button.ToLower()=="facebookappshare" && !noFacebook) {
				FacebookShareAppButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Share App");
				index++;
			}
			// The Facebook page button has no exclusion flag and is shown whenever listed.
			if(button.ToLower()=="facebookpage") {
				FacebookOpenPageButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Like");
				index++;
			}
			if(button.ToLower()=="review" && !noReview) {
				ReviewButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: Review");
				index++;
			}
			if(button.ToLower()=="iap" && !noIap) {
				NoAdsButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: IAP");
				index++;
			}
			if(button.ToLower()=="moreapps" && !noMoreApps) {
				MoreAppsButton.SetActive(true);
				Tracking.instance.logPromoPopupEvent("Show Index Button: More Apps");
				index++;
			}
		}

		//if not 3 yet, add additionally
		if(index < 3 && !noReview && !ReviewButton.activeSelf) {
			// The activeSelf checks keep a fallback from adding a button the list already showed.
			ReviewButton.SetActive(true);
			Tracking.instance.logPromoPopupEvent("Show Index Button: Review");
			index++;
		}
		if(index < 3 && !noIap && !NoAdsButton.activeSelf) {
			NoAdsButton.SetActive(true);
			Tracking.instance.logPromoPopupEvent("Show Index Button: IAP");
			index++;
		}
		// Skipped when either Facebook button is already shown, so at most one of the two comes
		// from the fallbacks.
		if(index < 3 && !noFacebook && !FacebookShareAppButton.activeSelf && !FacebookOpenPageButton.activeSelf) {
			FacebookShareAppButton.SetActive(true);
			Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Share App");
			index++;
		}
		if(index < 3 && !noMoreApps && !MoreAppsButton.activeSelf) {
			MoreAppsButton.SetActive(true);
			Tracking.instance.logPromoPopupEvent("Show Index Button: More Apps");
			index++;
		}
		if(index < 3 && !FacebookShareAppButton.activeSelf && !FacebookOpenPageButton.activeSelf) {
			FacebookOpenPageButton.SetActive(true);
			Tracking.instance.logPromoPopupEvent("Show Index Button: Facebook Like");
			index++;
		}
	}	
		
	public void SetLineTextures(Sprite tex){
		// Null entries in the array are skipped.
		foreach (Image img in GuiLineTextures) {
			if(img!=null){
				img.sprite = tex;
			}
		}
	}

	/// <summary>
	/// Scales each preview uniformly, for example 50 gives 0.5, and passes the raw percentage to
	/// lineDrawer.
	/// </summary>
	public void SetLineSizePercentage(int percentage){
		foreach(Image img in GuiLineTextures){
			if(img !=null){
				img.gameObject.transform.localScale = new Vector3(percentage/100f, percentage/100f,1f);
			}
		}
		lineDrawer.LineThicknessRelativePercentage = percentage;
	}

	// This function will set the BG of the buttons to grey if the selected color is white.
	public void SetButtonbackgroundsOnWhiteColor(bool boolWhiteselected){
		// Grey at 0.7 on each channel is used for the backgrounds while white is selected.
		Color lowWhite = new Color(0.7f,0.7f, 0.7f);
		foreach (Image bg in BackgroundsWhiteColorOverride){
			if(bg!=null) {
				if(boolWhiteselected){
					bg.color = lowWhite;
				} else {
					bg.color = Color.white;
				}
			}
		}
	}
	
	public void OpenUrl(string URL){
		Application.OpenURL(URL);
	}
	
	public void OpenAppStore(string packageName) {
		// Builds a Play Store market link whose referrer names this app's package, then closes all
		// popups.
		Application.OpenURL("market://details?id=" + packageName + "&referrer=utm_source%3DMoreAppsPopup_" + SettingsTheme.PackageName);
		PopupManager.instance.CloseAllPopups();
	}

	/// <summary>
	/// The full theme swaps in the localized sprite btn-gallery or btn-gallery-grey and enables or
	/// disables the Button; the simple theme tints the image blue or grey and sets the Toggle and
	/// the selected overlay. The stored state is updated only at the end.
	/// </summary>
	public void MakeGalleryButtonActive(bool isActive) {
		if(isActive==isGalleryButtonActive) {
			return;
		}

		if(!SettingsTheme.IsSimpleTheme) {
			foreach(Object o in SettingsLocale.instance.LocalizedSprites) {
				if(o.GetType()==typeof(Sprite)) {
					Sprite s = o as Sprite;
					// && binds tighter than ||, so this reads as active with btn-gallery, or
					// inactive with btn-gallery-grey.
					if(isActive && s.name == "btn-gallery" || !isActive && s.name == "btn-gallery-grey") {
						galleryButton.GetComponent<Image>().sprite = s;
					}
				}
			}
			galleryButton.GetComponent<Button>().enabled = isActive;
		} else {
			if(!isActive) {
				galleryButton.GetComponent<Image>().color = Color.gray;
			} else {
				galleryButton.GetComponent<Image>().color = new Color(0f, 0.363f, 0.7851f);
			}
			if(galleryButton.GetComponent<Toggle>().enabled != isActive) {
				galleryButton.GetComponent<Toggle>().enabled = isActive;
			}
			galleryButtonSelected.SetActive(isActive);
		}
		isGalleryButtonActive = isActive;
	}

}
