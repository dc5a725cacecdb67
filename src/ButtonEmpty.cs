/*
 * Eases a 3D button's local rotation back toward its starting pose every frame, while Push tips it
 * part way toward facing the menu camera.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

[Serializable]
public class ButtonEmpty : MonoBehaviour 
{
	private float  startAngle ;
	
	private Quaternion startRotation ;

	private Ray ray;
	private RaycastHit hit;

	private float  newAngle ;
	private Quaternion newRotation ;
	private float  speedAnim ;
	
	public virtual void Start () 
	{
		startAngle = transform.localEulerAngles.y ;
		startRotation = transform.localRotation ;
	}
	
	public virtual void Update () 
	{
		ray = Globals.menuCamera.ScreenPointToRay(Input.mousePosition);
	
		// The target is reset to the starting rotation every frame with a slow rate of 2, so any
		// tilt from Push decays back over the following frames.
		newAngle = startAngle;
		newRotation = startRotation;
		speedAnim = 2.0f;
		
		transform.localRotation = Quaternion.Lerp ( transform.localRotation , newRotation , speedAnim * Time.deltaTime ) ;
	}
	
	public virtual void Push () 
	{	
		// Push works in the parent's space. It takes the button's up axis and the direction to the
		// menu camera, builds a look rotation from them and turns it 90 degrees about x. It then
		// moves 30 × deltaTime of the way there in a single step.
		Vector3 targetDir = transform.parent.InverseTransformDirection(transform.up);
		Vector3 centerDif = transform.parent.InverseTransformDirection( Globals.menuCamera.transform.position - transform.position ) ;
		
		newRotation = Quaternion.LookRotation ( targetDir , centerDif ) * Quaternion.Euler( new Vector3 (90 ,0 ,0) ) ;
		newRotation.y *= 3.0f;
		speedAnim = 30.0f;
		
		transform.localRotation = Quaternion.Lerp ( transform.localRotation , newRotation , speedAnim * Time.deltaTime ) ;
	}
}
