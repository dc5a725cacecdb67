/*
 * Debug MonoBehaviour whose Parallel coroutine logs each frame until one real-time second has
 * passed.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Test : MonoBehaviour{
	public GameObject cam;
	public GameObject projector;
	public Transform t;

	public virtual void Start(){}

	public virtual void Update(){}

	public virtual IEnumerator Parallel(){
		float t = Time.realtimeSinceStartup;
		while(true){
			float val = Time.realtimeSinceStartup-t;
			print("Before break");
			// Mathf.Lerp clamps to 1 once a second has elapsed, which ends the loop.
			if (Mathf.Lerp(0, 1, val) == 1)
			    break;
			
			print("After break");
			yield return null;
		}
		
		print("End Instruction");
	}
}
