using System;
using UnityEngine;

/// <summary>
/// The play button, which also reports being held so Menu can shift the ring buttons.
/// </summary>
[Serializable]
public class ButtonPlay : Button
{
	/// <summary>
	/// True while the mouse button is held over it; false on the frame of release, so the click
	/// still counts.
	/// </summary>
	public bool Pressed()
	{
		return Over() && Input.GetMouseButton(0);
	}
}
