/*
 * Shows the running score as elapsed milliseconds and fades the score texts in and out. Start
 * records target alphas and starts hidden; Show clears the hided flag so Update writes (Time.time
 * - startTime)*1000 while the game state is game. Hide and Show fade all four TextMeshes over real
 * time, ignoring time scale. Hide sets hided only after its fade finishes.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Timer : MonoBehaviour{
	public float startTime;

	public TextMesh tm;
	public TextMesh tmClone;

	public TextMesh tmScore;
	public TextMesh tmScoreClone;

	private Color tmColor;
	private Color tmCloneColor;

	private Color tmScoreColor;
	private Color tmScoreCloneColor;

	private bool hided;

	public virtual void Start(){
		// Target alphas on a 0-255 scale; 200 becomes about 0.784 after RGBA divides by 255.
		tmColor = Sys.RGBA(255,255,255,200);
		tmCloneColor = Sys.RGBA(255,255,255,42);

		tmScoreColor = Sys.RGBA(255,255,255,109);
		tmScoreCloneColor = Sys.RGBA(255,255,255,37);

		hided = true;

		Color color = tm.color; color.a = 0; tm.color = color;
		Color cloneColor = tmClone.color; cloneColor.a = 0; tmClone.color = cloneColor;

		Color scoreColor = tmScore.color; scoreColor.a = 0; tmScore.color = scoreColor;
		Color scoreCloneColor = tmScoreClone.color; scoreCloneColor.a = 0; tmScoreClone.color = scoreCloneColor;
	}

	public virtual void Update(){
		if(Globals.gameState == State.game && !hided){
			// Example: 12.345 s after ResetTimer gives 12345, shown as "12 345".
			Globals.score = (int)((Time.time - startTime)*1000);

			string s = Sys.NormalizeTextScore(Globals.score.ToString());

			tm.text = s;
			tmClone.text = s;
		}
	}

	public virtual void ResetTimer(){
		startTime = Time.time;
		Globals.gameColors.nextChangeDistance = 10000;
	}

	public virtual IEnumerator Hide(float time){
		bool flag = false;
		float timer = Time.realtimeSinceStartup;

		// Already hidden means no fade runs, and the flag simply stays set.
		if(hided) flag = true;

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;

			// The last pass runs with val at or past 1; Lerp clamps it, so every alpha lands
			// exactly on its end value.
			if(!(val < 1)) flag = true;

			float alpha = Mathf.Lerp(tmColor.a, 0, val); 
			Color color = tm.color; color.a = alpha; tm.color = color;

			float cloneAlpha = Mathf.Lerp(tmCloneColor.a, 0, val); 
			Color cloneColor = tmClone.color; cloneColor.a = cloneAlpha; tmClone.color = cloneColor;

			float scoreAlpha = Mathf.Lerp(tmScoreColor.a, 0, val); 
			Color scoreColor = tmScore.color; scoreColor.a = scoreAlpha; tmScore.color = scoreColor;

			float scoreCloneAlpha = Mathf.Lerp(tmScoreCloneColor.a, 0, val); 
			Color scoreCloneColor = tmScoreClone.color; scoreCloneColor.a = scoreCloneAlpha; tmScoreClone.color = scoreCloneColor;

			yield return null;
		}
		
		hided = true;
	}

	public virtual IEnumerator Show(float time){
		bool flag = false;
		float timer = Time.realtimeSinceStartup;

		if(!hided) flag = true;

		// Cleared before the fade so Update starts writing the score during fade-in; calling Show
		// while already shown skips the loop.
		hided = false;

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;
			if(!(val < 1)) flag = true;

			float alpha = Mathf.Lerp(0, tmColor.a, val); 
			Color color = tm.color; color.a = alpha; tm.color = color;

			float cloneAlpha = Mathf.Lerp(0, tmCloneColor.a, val); 
			Color cloneColor = tmClone.color; cloneColor.a = cloneAlpha; tmClone.color = cloneColor;

			float scoreAlpha = Mathf.Lerp(0, tmScoreColor.a, val); 
			Color scoreColor = tmScore.color; scoreColor.a = scoreAlpha; tmScore.color = scoreColor;

			float scoreCloneAlpha = Mathf.Lerp(0, tmScoreCloneColor.a, val); 
			Color scoreCloneColor = tmScoreClone.color; scoreCloneColor.a = scoreCloneAlpha; tmScoreClone.color = scoreCloneColor;

			yield return null;
		}
	}

	public virtual void ClearScoreStrings(){
		tm.text = "";
		tmClone.text = "";
	}
}
