/// <summary>
/// Three drawing modes, one for each tool kind: line, stamp and fill.
/// </summary>
public enum DrawingModes {
	line,
	stamp,
	fill
}
