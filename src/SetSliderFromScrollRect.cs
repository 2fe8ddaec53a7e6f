using UnityEngine;
using UnityEngine.UI;

public class SetSliderFromScrollRect : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetValue (Vector2 ScrollRectPosition){
		// The simple theme scrolls vertically, the other themes horizontally, so the matching axis
		// feeds the slider.
		if(SettingsTheme.IsSimpleTheme){
			gameObject.GetComponent<Slider> ().value = ScrollRectPosition.y;	
		}
		else{
			gameObject.GetComponent<Slider> ().value = ScrollRectPosition.x;
		}
	}
}
