using UnityEngine;

/// <summary>
/// Script that is used to make an object draggable.
/// </summary>
public class DragObject : MonoBehaviour {
	/// <summary>
	/// When object has been clicked, notify the DrawerMain's DragTarget to drag.
	/// </summary>
	void OnMouseDown () {
		// Only the most recently clicked object becomes the drag target, replacing any earlier
		// one.
		DrawerMain.instance.DragTarget = gameObject;
	}
}
