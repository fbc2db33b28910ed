/*
 * Serializable bundle of a regular font, a bold font and a point size.
 */
using UnityEngine;

[System.Serializable]
public class FontData {
	
	public Font normalFont;
	public Font boldFont;
	
	public int pointSize;
}
