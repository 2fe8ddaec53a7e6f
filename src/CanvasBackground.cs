/*
 * Works out at startup where the drawing canvas sits on screen. It leaves room for the ad banner
 * plus a share of the remaining height given by bottomPercentageFree, moves this object to the
 * canvas's bottom edge, and passes the limits to the stamp wastebasket.
 */
using UnityEngine;

public class CanvasBackground : Singleton<CanvasBackground> {
	[SerializeField]
	private GameObject whiteBackground;

    private int bannerHeightPixels;
	private int canvasMinY;
    private int canvasHeight;

	public float bottomPercentageFree;

    public StampWastebasket stampWastebasket;

    public int BannerHeightPixels
    {
        get { return bannerHeightPixels; }
    }

	public int CanvasMinY
	{
		get { return canvasMinY; }
	}

    public int CanvasHeight
    {
        get { return canvasHeight; }
    }
    void Awake() {
    	whiteBackground.transform.localScale = new Vector3(100000f, 100000f, 0.1f);
    	
        // GetBannerHeight is divided by 1000 and scaled by screen height, so a value of 100 on a
        // 1920-pixel screen gives 192 pixels.
        bannerHeightPixels = Mathf.RoundToInt(AdvertisingManager.instance.GetBannerHeight() / 1000.0f * Screen.height);

		// Example: a 100-pixel banner, a 1000-pixel screen and 10 percent free give 100 +
		// round(900 * 10 / 100) = 190, so canvasHeight is 810.
		canvasMinY = bannerHeightPixels + Mathf.RoundToInt((Screen.height - bannerHeightPixels)*bottomPercentageFree/100);
		canvasHeight = Screen.height - canvasMinY;
		gameObject.transform.position = new Vector3(0, canvasMinY, 0);

        stampWastebasket.InitWasteBasketBackground(canvasMinY, bannerHeightPixels);
    }

    void Update()
    {

    }
}
