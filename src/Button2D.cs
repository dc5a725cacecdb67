/*
 * Swaps a sprite button between normal, hover and pressed looks by changing its sprite, scale and
 * sorting order.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class Button2D : MonoBehaviour 
{
	public Sprite normal;
	public Sprite hover;
	public Sprite pressed;
	
	private SpriteRenderer sr;
	private Vector3 startScale;
	
	public virtual void Start () 
	{
		sr = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
		startScale = transform.localScale;
	}
	
	public virtual void Update () 
	{
		
	}
	
	/// <summary>
	/// State 0 restores the scale cached in Start, 1 multiplies it by 1.4 and 2 by 1.2, so a
	/// (1,1,1) button grows to 1.4 on hover. Any other value changes nothing. Start must run first
	/// so the renderer is cached.
	/// </summary>
	public virtual void SetState ( int state ) 
	{
		if ( state == 0 ) 
		{
			transform.localScale = startScale;
			sr.sprite = normal;
			sr.sortingOrder = 0;
		}
		
		if ( state == 1 ) 
		{
			transform.localScale = startScale * 1.4f;
			sr.sprite = hover;
			sr.sortingOrder = 1;
		}
		
				if ( state == 2 ) 
		{
			transform.localScale = startScale * 1.2f;
			sr.sprite = pressed;
			sr.sortingOrder = 1;
		}
	}
}
