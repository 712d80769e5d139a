/*
 * Record pairing an x, y position with a Color32.
 */
using UnityEngine;

public class UndoStackElement {

	public int x;
	public int y;
	public Color32 color;

	public UndoStackElement(int _x, int _y, Color32 _c)
	{
		x = _x;
		y = _y;
		color = _c;
	}
}
