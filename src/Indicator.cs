using System;
using UnityEngine;

/// <summary>
/// The upload's busy indicator: a tinted texture (as Pixel) turning about its centre.
/// </summary>
[Serializable]
public class Indicator : Pixel
{
	/// <summary>
	/// Turns in whole steps, steps per turn and one turn a second of real time, so it keeps
	/// turning while the game is paused.
	/// </summary>
	public void Draw(int steps)
	{
		var matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(Mathf.Floor(Time.realtimeSinceStartup * steps) * 360f / steps, rect.center);
		Draw();
		GUI.matrix = matrix;
	}
}
