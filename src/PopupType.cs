/// <summary>
/// Popup kinds. none means no popup is open or no match was found.
/// </summary>
public enum PopupType {
	none,
	ColoringPageStore,
	ColoringPageStoreExplain,
	DeleteDrawingFromGallery,
	ShareFromGallery,
	FacebookShareApp,
	NoAdsPromo,
	ClearCanvas,
	ZoomExplain,
	IAP,
	Notification,
	SpecificAppPromo
}
