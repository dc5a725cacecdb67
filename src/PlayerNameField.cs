using System;
using UnityEngine;

/// <summary>
/// The player's name as a TextLable that can be clicked to open the keyboard.
/// </summary>
[Serializable]
public class PlayerNameField : TextLable
{
	public bool clickable;

	/// <summary>
	/// Draws the name and is true on the frame the mouse button is released over it.
	/// </summary>
	public bool Clicked()
	{
		Draw();
		return clickable && Input.GetMouseButtonUp(0) && Area().Contains(Button.Mouse());
	}
}
