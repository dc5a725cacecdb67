/*
 * Plays the MotorAnim animation and maps its current time onto an index into points each frame.
 * SetSpeed ramps the animation speed over real time, starting from the stored animSpeed. Clear
 * destroys every child under the point containers. SetDefaultColors and SetColor write light
 * colours into the material set chosen by Globals.gameTheme plus two optional sequence materials,
 * and SetColor records the final colour in Globals.lightColor.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Track : MonoBehaviour{
	public float animSpeed;

	public Transform[] points;

	public int nearestPointNumber;

	public Track(){
		animSpeed = .1f;
	}

	public virtual void Awake(){}

	public virtual void Start(){
		animation.Play();
	}

	public virtual void Update(){
		// Wraps the animation time into one 166.667 period and scales it onto -1..164, rounded up:
		// halfway (83.33) gives ceil(81.5) = 82.
		float time = animation["MotorAnim"].time - Mathf.Floor(animation["MotorAnim"].time/166.667f)*166.667f;
		nearestPointNumber = (int)Mathf.Ceil(Mathf.Lerp(-1, 164, time/166.667f));
	}

	public virtual IEnumerator SetSpeed(float speed, float time){
		bool flag = false;
		float timer = Time.realtimeSinceStartup;
		float oldSpeed = animSpeed; 

		animation.Play();

		// A zero duration applies the speed at once and skips the loop.
		if(time == 0){
			flag = true;
			animSpeed = speed;
			animation["MotorAnim"].speed = animSpeed;
		}

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;

			// Lerp clamps at 1, so the pass that reaches the duration writes the exact target
			// speed and ends the loop.
			if(Mathf.Lerp(0, 1, val) == 1) flag = true;

			// animSpeed holds the reached speed so the next SetSpeed ramps from it.
			animSpeed = Mathf.Lerp(oldSpeed, speed, val);
			animation["MotorAnim"].speed = animSpeed;

			yield return null;
		}
	}

	public virtual void Clear(){
		foreach(Transform container in points)
			if(container.childCount > 0)
				foreach(Transform child in container){
					GameObject.Destroy(child.gameObject);
				}
	}

	public virtual void SetDefaultColors(){ // Set deafult light color
		Material[] materials = null;
		// Expects gameTheme 0 to 3; any other value leaves materials null before the foreach.
		switch(Globals.gameTheme){
			case 0:
				materials = Globals.data.lightMaterials.themeStorm;
			break;
			case 1:
				materials = Globals.data.lightMaterials.themeChristmas;
			break;
			case 2:
				materials = Globals.data.lightMaterials.themeBlackMetal;
			break;
			case 3:
				materials = Globals.data.lightMaterials.themeWhitePlastic;
			break;
		}

		foreach(Material m in materials){
			m.color = new Color(0.1098f,0.1098f,0.1098f,1);
			m.SetColor("_LightColor", Color.red);
			m.SetColor("_UpperHemisphereColor", new Color(0.2706f, 0.6392f, 1.0000f, 1.0f));
			m.SetColor("_LowerHemisphereColor", Color.black);
		}

		Material mSequence = Globals.data.lightMaterials.sequenceMaterial;
		// The two sequence materials are optional and are skipped when unassigned.
		if(mSequence){
			mSequence.color = new Color(0.1098f,0.1098f,0.1098f,1f);
			mSequence.SetColor("_LightColor", Color.red);
			mSequence.SetColor("_UpperHemisphereColor", new Color(0.2706f, 0.6392f, 1.0000f, 1.0f));
			mSequence.SetColor("_LowerHemisphereColor", Color.black);
		}

		Material mOldSequence = Globals.data.lightMaterials.oldSequenceMaterial;
		if(mOldSequence){
			mOldSequence.color = new Color(0.1098f,0.1098f,0.1098f,1f);
			mOldSequence.SetColor("_LightColor", Color.red);
			mOldSequence.SetColor("_UpperHemisphereColor", new Color(0.2706f, 0.6392f, 1.0000f, 1.0f));
			mOldSequence.SetColor("_LowerHemisphereColor", Color.black);
		}
	}

	public virtual IEnumerator SetColor(Color col, float time){ // Change light color
		bool flag = false;
		float timer = Time.realtimeSinceStartup;
		Material[] materials = null;

		switch(Globals.gameTheme){
			case 0:
				materials = Globals.data.lightMaterials.themeStorm;
			break;
			case 1:
				materials = Globals.data.lightMaterials.themeChristmas;
			break;
			case 2:
				materials = Globals.data.lightMaterials.themeBlackMetal;
			break;
			case 3:
				materials = Globals.data.lightMaterials.themeWhitePlastic;
			break;
		}

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;
			// Blends from the last committed colour, not the material's current one, so
			// overlapping calls each start from Globals.lightColor.
			Color newCol = Color.Lerp(Globals.lightColor, col, val);

			foreach(Material m in materials){
				m.SetColor("_LightColor", newCol);
			}

			Material mSequence = Globals.data.lightMaterials.sequenceMaterial;
			if(mSequence)
				mSequence.SetColor("_LightColor", newCol);

			Material mOldSequence = Globals.data.lightMaterials.oldSequenceMaterial;
			if(mOldSequence)
				mOldSequence.SetColor("_LightColor", newCol);

			if(!(val < 1)) flag = true;

			yield return null;
		}

		// Committed only after the fade completes, so the next call starts from this colour.
		Globals.lightColor = col;
	}
}
