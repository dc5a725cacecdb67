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
		tmColor = Sys.RGBA(255,255,255,200);
		tmCloneColor = Sys.RGBA(255,255,255,42);

		tmScoreColor = Sys.RGBA(255,255,255,109);
		tmScoreCloneColor = Sys.RGBA(255,255,255,37);

		hided = true;

		Color b = tm.color; b.a = 0; tm.color = b;
		Color bClone = tmClone.color; bClone.a = 0; tmClone.color = bClone;

		Color tmpScore = tmScore.color; tmpScore.a = 0; tmScore.color = tmpScore;
		Color tmpScoreClone = tmScoreClone.color; tmpScoreClone.a = 0; tmScoreClone.color = tmpScoreClone;
	}

	public virtual void Update(){
		if(Globals.gameState == State.game && !hided){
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

		if(hided) flag = true;

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;

			if(!(val < 1)) flag = true;

			float a = Mathf.Lerp(tmColor.a, 0, val); 
			Color b = tm.color; b.a = a; tm.color = b;

			float aClone = Mathf.Lerp(tmCloneColor.a, 0, val); 
			Color bClone = tmClone.color; bClone.a = aClone; tmClone.color = bClone;

			float tmpScoreColor = Mathf.Lerp(tmScoreColor.a, 0, val); 
			Color tmpScore = tmScore.color; tmpScore.a = tmpScoreColor; tmScore.color = tmpScore;

			float tmpScoreCloneColor = Mathf.Lerp(tmScoreCloneColor.a, 0, val); 
			Color tmpScoreClone = tmScoreClone.color; tmpScoreClone.a = tmpScoreCloneColor; tmScoreClone.color = tmpScoreClone;

			yield return null;
		}
		
		hided = true;
	}

	public virtual IEnumerator Show(float time){
		bool flag = false;
		float timer = Time.realtimeSinceStartup;

		if(!hided) flag = true;

		hided = false;

		while(!flag){
			float val = (Time.realtimeSinceStartup - timer)/time;
			if(!(val < 1)) flag = true;

			float a = Mathf.Lerp(0, tmColor.a, val); 
			Color b = tm.color; b.a = a; tm.color = b;

			float aClone = Mathf.Lerp(0, tmCloneColor.a, val); 
			Color bClone = tmClone.color; bClone.a = aClone; tmClone.color = bClone;

			float tmpScoreColor = Mathf.Lerp(0, tmScoreColor.a, val); 
			Color tmpScore = tmScore.color; tmpScore.a = tmpScoreColor; tmScore.color = tmpScore;

			float tmpScoreCloneColor = Mathf.Lerp(0, tmScoreCloneColor.a, val); 
			Color tmpScoreClone = tmScoreClone.color; tmpScoreClone.a = tmpScoreCloneColor; tmScoreClone.color = tmpScoreClone;

			yield return null;
		}
	}

	public virtual void ClearScoreStrings(){
		tm.text = "";
		tmClone.text = "";
	}
}
