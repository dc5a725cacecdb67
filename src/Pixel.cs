using System;
using UnityEngine;

/// <summary>
/// A texture tinted by color and stretched over rect; with a white pixel it gives the menu's
/// divider lines and backdrops.
/// </summary>
[Serializable]
public class Pixel
{
	public Texture texture;
	public Rect rect;
	public Color color;

	public void Draw()
	{
		GUI.color = color;
		GUI.DrawTexture(rect, texture);
	}
}
