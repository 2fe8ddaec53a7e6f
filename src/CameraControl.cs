using UnityEngine;

public class CameraControl : MonoBehaviour {
	
	
	void Awake () {
		// Why this stupid screen height calculation you may ask?
		// Well, apparently, when you use odd numbers for the width or height the
		// render texture is suddenly one pixel off (compared to the colouringpage).
		// This was ruining the saving of the coloringpage and also the flood fill.
		if(Screen.height % 2 == 0)
		{
			transform.gameObject.GetComponent<Camera>().orthographicSize = Screen.height / 2;
			transform.position = new Vector3(Screen.width/2, Screen.height/2, -10);
		}
		else
		{			
			// Screen.height / 2 is integer division, so a height of 1081 gives 540 + 0.5 = 540.5,
			// keeping one world unit per pixel when the height is odd.
			transform.gameObject.GetComponent<Camera>().orthographicSize = (Screen.height /2) + 0.5f;
			transform.position = new Vector3(Screen.width/2, Screen.height / 2 + 0.5f, -10);
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
