using System;
using UnityEngine;

/// <summary>
/// A horizontal slider: the bar fills rect and a square thumb of thumbSize rides along its
/// middle.
/// </summary>
[Serializable]
public class Slider
{
	public Texture bar;
	public Texture thumb;
	public Rect rect;
	public float alpha;
	public bool clickable;
	public float thumbSize;

	bool dragging;

	/// <summary>
	/// Draws the slider at value and returns the new value within range; while a press begun on
	/// the slider is held, the value follows the pointer.
	/// </summary>
	public float Update(float value, Vector2 range)
	{
		// The thumb's centre travels between the bar's ends inset by half a thumb.
		var left = rect.x + thumbSize / 2;
		var right = rect.xMax - thumbSize / 2;
		dragging = Button.Held(dragging, rect, clickable);
		if (dragging)
			value = Mathf.Lerp(range.x, range.y, Mathf.InverseLerp(left, right, Button.Mouse().x));
		value = Mathf.Clamp(value, range.x, range.y);
		var x = Mathf.Lerp(left, right, Mathf.InverseLerp(range.x, range.y, value));
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.DrawTexture(rect, bar);
		GUI.DrawTexture(new Rect(x - thumbSize / 2, rect.center.y - thumbSize / 2, thumbSize, thumbSize), thumb);
		return value;
	}
}
