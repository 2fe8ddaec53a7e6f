/*
 * Scales the EventSystem drag threshold with screen density at start; for example, 300 dpi gives
 * 10 pixels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SetDragTreshold : MonoBehaviour {

	public Text message;

	void Start () {
		
		// Screen.dpi is 0 when the density is unknown, and the default threshold is then kept.
		if(Screen.dpi > 0){
			gameObject.GetComponent<EventSystem>().pixelDragThreshold = Mathf.RoundToInt(Screen.dpi/30);
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
