using UnityEngine;

public class showDPI : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Screen.dpi can be 0 when the platform cannot report it.
		gameObject.GetComponent<UnityEngine.UI.Text> ().text = Screen.dpi + " DPI";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
