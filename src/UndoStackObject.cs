/*
 * Holds one undo entry: the affected object, the action, and the previous color or position; each
 * constructor sets whichever of those it is not given to white or zero.
 */
using UnityEngine;
using UI;

[System.Serializable]
public struct UndoStackObject {
	public GameObject undoObject;
	public UndoAction action;
	public Color prevColor;
	public Vector3 prevPosition;

	public UndoStackObject (GameObject undoObject, UndoAction action) {
		this.undoObject = undoObject;
		this.action = action;
		this.prevColor = Color.white;
		this.prevPosition = new Vector3(0, 0, 0);
	}

	public UndoStackObject (GameObject undoObject, UndoAction action, Vector3 prevPosition) {
		this.undoObject = undoObject;
		this.action = action;
		this.prevPosition = prevPosition;
		this.prevColor = Color.white;
	}

	public UndoStackObject (GameObject undoObject, UndoAction action, Color prevColor) {
		this.undoObject = undoObject;
		this.action = action;
		this.prevColor = prevColor;
		this.prevPosition = new Vector3(0, 0, 0);
	}

}
