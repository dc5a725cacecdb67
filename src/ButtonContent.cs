/*
 * Serializable button textures with scale, offset and alpha tweaks; both scales default to one.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonContent{
	public Texture texNormal;
	public Texture texActive;
	public float scaleOffset;
	public Vector2 posOffset;
	public float alphaScale;

	public ButtonContent(){
		scaleOffset = 1.0f;
		alphaScale = 1.0f;
	}
}
