/// <summary>
/// Kinds of undo entries. FillDrawer records createfillobject and changecolor.
/// </summary>
public enum UndoAction {
	create,
	createfillobject,
	changecolor,
	move,
	removestamp
}
