using System;
using UnityEngine;

/// <summary>
/// A line of text. position is the point of the text named by style.alignment: its top left
/// for UpperLeft, its bottom left for LowerLeft, its centre for MiddleCenter, and so on.
/// </summary>
[Serializable]
public class TextLable
{
	public string text;
	public Vector2 position;
	public float fontSize;
	public float alpha;
	public GUIStyle style = new GUIStyle();

	public void Draw()
	{
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.Label(Area(), text, style);
	}

	/// <summary>
	/// The rect the text takes on screen at this frame's fontSize.
	/// </summary>
	protected Rect Area()
	{
		style.fontSize = (int)fontSize;
		var size = style.CalcSize(new GUIContent(text));
		// TextAnchor runs Upper/Middle/Lower by rows of Left/Center/Right.
		var anchor = (int)style.alignment;
		return new Rect(position.x - size.x * (anchor % 3) / 2, position.y - size.y * (anchor / 3) / 2, size.x, size.y);
	}
}
