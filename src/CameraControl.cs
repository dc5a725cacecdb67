/*
 * Rolls the camera about its z axis from player input during play or pause. On entering the menu
 * it runs a coroutine that turns the camera back upright. Update reads the shared game state,
 * control type and sensitivity from Globals. It compares the state with the value seen on the last
 * frame to detect the switch to the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

[Serializable]
public class CameraControl : MonoBehaviour 
{
	private int oldGameState;
	
	private float rotationSpeed ;
	private float lerpSpeed ;
	
	private bool keybControl ;
	private bool mouseControl ;

	public virtual void Start () 
	{
		oldGameState = Globals.gameState;
	}
	
	public virtual void Update () 
	{
		if ( Globals.gameState == State.game || Globals.gameState == State.pause )
		{
			keybControl = false ;
			mouseControl = false ;
			
			if ( keybControl )
			{
				if ( Input.GetKey("left") )					// KEYBOARD CONTROL
					rotationSpeed = 6f * Mathf.Lerp ( 0.6f , 1.9f , Globals.sensivity );
					
				else if ( Input.GetKey("right") )
					rotationSpeed = -6f * Mathf.Lerp ( 0.6f , 1.9f , Globals.sensivity ) ;
					
				else
				{
					rotationSpeed = 0 ;
					lerpSpeed = 0 ;
				}
				
				lerpSpeed = Mathf.Lerp ( lerpSpeed , rotationSpeed , 20.0f * Time.deltaTime ) ;
				
				transform.Rotate( new Vector3 ( 0, 0, lerpSpeed * 60.0f  * Time.deltaTime ) ) ;
			}
			
				if ( mouseControl )
				{
					rotationSpeed = -( Input.mousePosition.x - Screen.width / 2.0f ) * 0.01f * Mathf.Lerp ( 0.7f , 2.0f , Globals.sensivity );
					if ( Time.timeScale < 1.0f ) rotationSpeed *= Time.timeScale;
					
					transform.Rotate( new Vector3 ( 0, 0, rotationSpeed * 60.0f * Time.deltaTime ) ) ;
				}
				
				if ( !keybControl )
				{
					// Tilt control sets the speed to the device's x acceleration × 8, scaled by
					// sensitivity mapped onto 0.7–2.0 and reduced in slow motion. The timeScale >
					// 0 check stops any turn while time is frozen.
					if ( Globals.controlType == 0 && Time.timeScale > 0 )						// ACCELERATION CONTROL
					{
						rotationSpeed = -Input.acceleration.x * 8.0f  * Mathf.Lerp ( 0.7f , 2.0f , Globals.sensivity );
						if ( Time.timeScale < 1.0f ) rotationSpeed *= Time.timeScale;
						
						transform.Rotate( new Vector3 ( 0, 0, rotationSpeed * 60.0f * Time.deltaTime ) ) ;
					}						
					
					if ( Globals.controlType == 1 )
					if ( Input.GetMouseButton(0) && Time.timeScale > 0 )			// TOUCH CONTROL
					{
						rotationSpeed = 0 ;
							
						// Holding the left half of the screen turns one way and the right half the
						// other. With sensitivity 0.5 the target is 6 × 1.25 = 7.5. lerpSpeed
						// eases toward that target at rate 20 × deltaTime so turns start smoothly,
						// and releasing the button drops it back to zero.
						if ( Input.mousePosition.x < Screen.width / 2.0f ) 
							rotationSpeed = 6f * Mathf.Lerp ( 0.6f , 1.9f , Globals.sensivity );
						else 
							rotationSpeed = -6f * Mathf.Lerp ( 0.6f , 1.9f , Globals.sensivity ) ;
						
						if ( Time.timeScale < 1.0f ) rotationSpeed *= Time.timeScale;
						
						lerpSpeed = Mathf.Lerp ( lerpSpeed , rotationSpeed , 20.0f * Time.deltaTime ) ;
				
						// The turn is speed × 60 × deltaTime degrees, so a speed of 7.5 gives
						// about 450 degrees per second at any frame rate.
						transform.Rotate( new Vector3 ( 0, 0, lerpSpeed * 60.0f  * Time.deltaTime ) ) ;
					}
					
					else lerpSpeed = 0 ;
				}
		} 
		
		// Only a change of state starts the coroutine, so it launches once for each entry into the
		// menu.
		if ( Globals.gameState != oldGameState ) 
		{
			if ( Globals.gameState == State.menu ) StartCoroutine ( AutoPilot () ) ;
			
			oldGameState = Globals.gameState ;
		}
	}
	
	public virtual IEnumerator AutoPilot ()
	{
		// Steps 0.5 degrees per frame toward z = 0 by the shorter way, down from below 180 and up
		// from above. It stops within 0.5 degrees of upright or as soon as the state leaves the
		// menu.
		while (Mathf.Abs( 180.0f - transform.localEulerAngles.z ) < 179.5f && Globals.gameState == State.menu)
		{
			transform.Rotate( new Vector3(0, 0, -Mathf.Sign ( 180f - transform.localEulerAngles.z ) * 0.5f ) ) ;
			yield return null;
		}
		
		print("HUI") ;
	}
}
