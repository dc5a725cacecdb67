using System;
using UnityEngine;

/// <summary>
/// A menu button. Menu sets rect and alpha each frame and calls Clicked(), which draws it; the
/// pointer helpers here are the hit test of every menu widget.
/// </summary>
[Serializable]
public class Button
{
	public ButtonContent content = new ButtonContent();
	public Rect rect;
	public float alpha;
	public float maxScale = 1f;
	public bool clickable;

	float scale = 1f;

	/// <summary>
	/// Draws the button and is true on the frame the mouse button is released over it. It grows
	/// towards maxScale while the pointer is over it and shrinks back after, easing per frame.
	/// </summary>
	public bool Clicked()
	{
		var over = Over();
		var clicked = over && Input.GetMouseButtonUp(0);
		scale = Mathf.Lerp(scale, over ? maxScale : 1f, 0.2f);
		// Scaled about the rect's centre; posOffset shifts the texture by fractions of the rect.
		var s = scale * content.scaleOffset;
		GUI.color = new Color(1, 1, 1, alpha * content.alphaScale);
		GUI.DrawTexture(new Rect(rect.x + rect.width * (content.posOffset.x + (1 - s) / 2)
							, rect.y + rect.height * (content.posOffset.y + (1 - s) / 2)
							, rect.width * s, rect.height * s)
						, Lit(over, clicked) ? content.texActive : content.texNormal);
		return clicked;
	}

	/// <summary>
	/// Whether the active texture shows; a Switcher also latches its press here.
	/// </summary>
	protected virtual bool Lit(bool over, bool clicked)
	{
		return over;
	}

	protected bool Over()
	{
		return clickable && rect.Contains(Mouse());
	}

	/// <summary>
	/// The pointer in GUI space under the current GUI.matrix, so widgets drawn rotated are hit
	/// where they appear.
	/// </summary>
	public static Vector2 Mouse()
	{
		return GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
	}

	/// <summary>
	/// True while a press that began inside rect is held: the drag of Slider and ScrollingList.
	/// </summary>
	public static bool Held(bool held, Rect rect, bool clickable)
	{
		return clickable && Input.GetMouseButton(0) && (held || Input.GetMouseButtonDown(0) && rect.Contains(Mouse()));
	}
}
