/*
 * Controls the wastebasket area used while placing stamps. When the basket is shown it hides the
 * color bars, and when the basket is hidden it restores them and asks WindowManager to rebuild the
 * color bar. It sizes its background to fill the free strip at the bottom of the screen and fits
 * the basket inside it. It also tints the basket green while it is active. Start must run before
 * SetActive(false) is called, because the base color is captured there.
 */
using UnityEngine;

public class StampWastebasket : MonoBehaviour {

	public GameObject extendedBar;
	public GameObject selectBar;
	public GameObject bottomBar;
	public GameObject bottomBarFill;

	public GameObject basket;

	public SpriteRenderer basketRenderer;
	Color baseBasketColor;

	Color activeColor;

	bool currentSelectbarState;

	public Animator SelectbarAnimator;

	void Start() {

		baseBasketColor = basketRenderer.color;
		activeColor = new Color(0.0976f, 0.785f, 0.2148f);
	}

	void Update() {
		
	}

	public void ShowWasteBasket(bool doShow) {
		
		if (doShow) {
				extendedBar.SetActive(false);
				selectBar.SetActive(false);
				bottomBar.SetActive(false);
				bottomBarFill.SetActive(false);
		}
		else {
			extendedBar.SetActive(true);
			selectBar.SetActive(true);

			bottomBar.SetActive(true);
			bottomBarFill.SetActive(true);

			WindowManager.instance.RebuildColorBar();
		}


	}

	public void InitWasteBasketBackground(int bottomPixelsFree, int bannerHeight) 
	{
		int freeHeight = bottomPixelsFree - bannerHeight;

		// Stretches the background to the full screen width and to bottomPixelsFree in height,
		// centered in that strip.
		transform.localPosition = new Vector3(Screen.width/2, bottomPixelsFree/2, 0f);
		transform.localScale = new Vector3((float)Screen.width / GetComponent<SpriteRenderer>().bounds.size.x, (float)bottomPixelsFree / GetComponent<SpriteRenderer>().bounds.size.y, 1f);

		// Local y is divided by the parent's y scale so the offset works out to half the banner
		// height in pixels.
		basket.transform.localPosition = new Vector3(0f, 0.5f * bannerHeight / transform.localScale.y, 0f);

		// The basket gets 80% of the height above the banner. For example, 300 free pixels minus a
		// 100-pixel banner leaves 200, so the basket is about 160 tall. scaleX cancels the
		// parent's uneven stretch so the basket keeps its own proportions.
		float scaleY = freeHeight * 0.8f / basket.GetComponent<SpriteRenderer>().bounds.size.y;
		float scaleX = (scaleY * transform.localScale.y / transform.localScale.x);
		basket.transform.localScale = new Vector3(scaleX, scaleY, 1f);

	}

	public void SetActive(bool active) {
		if (active) {
			basketRenderer.color = activeColor;
		}
		else {
			basketRenderer.color = baseBasketColor;
		}
	}
}
