/*
 * Turns a cloud to face away from the player and fades it in with horizontal distance. Its
 * renderer follows a visibility flag shared by every cloud.
 */
using System;
using UnityEngine;

[Serializable]
public class Cloud : MonoBehaviour
{
	private Transform player;

	public static bool visibleState = false;
	private bool oldVisibleState;

	public virtual void Start()
	{
		player = Globals.player.transform;

		visibleState = Sys.IntToBool ( Globals.graphics );
		// Starting out of step with the flag makes the first Update apply it to the renderer.
		oldVisibleState = !visibleState;
	}

	public virtual void Update()
	{
		Vector3 pointToPlayer = player.position - transform.position;
		Quaternion cloudRotation = Quaternion.LookRotation( -pointToPlayer );

		transform.rotation = cloudRotation ;

		float disToPlayer = Vector2.Distance ( new Vector2 ( player.position.x , player.position.z ) , new Vector2 ( transform.position.x , transform.position.z ) ) ;
		// Lerp clamps its factor, so alpha is 0 right beside the player, 0.35 at 25 units and 0.7
		// from 50 units on.
		float alpha = Mathf.Lerp ( 0.0f , 0.7f , disToPlayer / 50.0f );

		Color cloudColor = renderer.material.color;
		cloudColor.a = alpha;
		renderer.material.color = cloudColor;

		// Each cloud compares the static flag with its own copy, so TurnOn or TurnOff reaches
		// every cloud on its next Update.
		if ( oldVisibleState != visibleState )
		{
			renderer.enabled = visibleState ;
			oldVisibleState = visibleState;
		}

	}

	public static void TurnOff()
	{
		visibleState = false;
	}

	public static void TurnOn()
	{
		visibleState = true;
	}
}
