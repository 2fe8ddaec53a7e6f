/*
 * Calls that a drawing tool such as FillDrawer answers: setup, colour, a touch stroke, cancel and
 * clearing.
 */
using UnityEngine;

public interface IDrawer {
	int SortingLayer { get; set; }
	void AppStart();
	void ActivateDrawer();
	void ClearObjects();
	void DrawBegin(Vector3 touchPosition, int sortingOrder);
	void DrawMove(Vector3 touchPosition);
	void DrawEnd();
	void CancelCurrentDrawingAction();
	void ChangeColor();
}
