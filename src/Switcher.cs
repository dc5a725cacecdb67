using System;
using UnityEngine;

/// <summary>
/// A button that stays pressed after a click until Menu clears isPressed (today / month / all
/// time).
/// </summary>
[Serializable]
public class Switcher : Button
{
	public bool isPressed;

	protected override bool Lit(bool over, bool clicked)
	{
		isPressed |= clicked;
		return over || isPressed;
	}
}
