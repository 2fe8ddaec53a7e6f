/*
 * Updates the brush preview: it copies the chosen brush's sprite and sets its own height to the
 * line width. For the object named "rainbow" it switches to a white tint, remembering the previous
 * tint so it can be restored when another brush is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetExampleLineTexture : MonoBehaviour {
	
	private Color prevColor = Color.white;
	
	private void Start () {
	
	}
	
	private void Update () {
	
	}
	
	public void setLineWidth (float width) {
		GetComponent<RectTransform>().sizeDelta = new Vector2 (GetComponent<RectTransform>().sizeDelta.x, width);
	}
	
	public void setTexture (GameObject srcObject) {
		GetComponent<Image>().sprite = srcObject.GetComponent<Image>().sprite;
		if (srcObject.name == "rainbow") {
    		if (GetComponent<Image>().color != Color.white) {
	    		prevColor = GetComponent<Image>().color;
    		}
    		GetComponent<Image>().color = Color.white;
    	}
    	else if (GetComponent<Image>().color == Color.white) {
    		GetComponent<Image>().color = prevColor;
    	}
	}
}
