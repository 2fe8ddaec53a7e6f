/*
 * Tags a popup with its type. The static field holds the one that is open.
 */
using UnityEngine;

public class PopupScreen : MonoBehaviour {
	public PopupType type;

	public static PopupType CurrentlyOpenPopup = PopupType.none;
}
