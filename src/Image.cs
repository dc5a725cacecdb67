using System;
using UnityEngine;

/// <summary>
/// A texture drawn in rect at an opacity; Menu sets rect and alpha before each Draw.
/// </summary>
[Serializable]
public class Image
{
	public Texture texture;
	public Rect rect;
	public float alpha;

	public void Draw()
	{
		GUI.color = new Color(1, 1, 1, alpha);
		GUI.DrawTexture(rect, texture);
	}
}
