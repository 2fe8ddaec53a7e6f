/*
 * Holds a pixel span for a flood fill and the direction it came from.
 */
using UnityEngine;

public struct FloodLine {
	public int startPixel;
	public int endPixel;
	public string comeFrom;

	public FloodLine(int startPixel, int endPixel, string comeFrom) {
		this.startPixel = startPixel;
		this.endPixel = endPixel;
		this.comeFrom = comeFrom;
	}
}
