// One value for each popup_at_* setting.
public enum PromoMoment {
	Start,
	BackToCanvas,
	AppClose,
	InterstitialClose,
	BackFromOpenedAd
}
