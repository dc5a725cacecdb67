/*
 * Static helpers shared across the game, hosted on a MonoBehaviour: angle, colour and score-text
 * utilities, settings kept in Globals and PlayerPrefs, and best-score saving guarded by an MD5
 * hash. The hash is rebuilt with the same recipe by SaveScore, SendScore, SaveName and
 * PostScoresData. GetScoresData, PostScoresData and the Share functions are coroutines that yield
 * a WWW request, so they must be run through StartCoroutine. ChangeQuality applies
 * Globals.graphics to shaders and effects, and SetDefaultParameters calls it after restoring
 * defaults.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Sys : MonoBehaviour{
/* start left public functions */
	public virtual void Start(){}

	public virtual void Update(){}
/* end left public functions */

/* start external math functions */
#region external math functions

/*
====================================================
Name:StepAngle
Description:
Argument:
	float angle
	float step
Return:float
====================================================
*/
public static float StepAngle(float angle, float step){
	// Snaps the absolute angle to the nearest multiple of step, removes whole turns of the
	// unsnapped angle, then restores the sign. Example: StepAngle(-100, 45) gives sign -1,
	// round(2.22)*45 = 90, no whole turn, result -90. StepAngle(400, 45) gives 9*45 = 405 minus
	// 360 = 45. Mathf.Sign(0) is 1, so zero stays positive.
	float r;

	int rSign = (int)Mathf.Sign(angle);

	angle = Mathf.Abs(angle);
	r = Mathf.Round(angle/step)*step;
	r -= 360*Mathf.Floor(angle/360);

	return r*rSign;
}

/*
====================================================
Name:AngleToVector2
Description:Convert angle in degrees to normalized vector2
Argument:float angle
Return:Vector2
====================================================
*/
public static Vector2 AngleToVector2(float angle){
	Vector2 v;
	// Sine feeds x and cosine feeds y, so 0 degrees maps to (0,1) and 90 degrees to (1,0); angles
	// run clockwise from +Y.
	v = new Vector2(Mathf.Sin(angle*Mathf.Deg2Rad), Mathf.Cos(angle*Mathf.Deg2Rad));

	return v;
}

#endregion external math functions

/*
====================================================
Name:ScoreString
Description:Convert current score to string
Argument:float Score
Return:String
====================================================
*/
public static string ScoreString(float score){
	string s = null;

	// Splits seconds into minutes, whole seconds and hundredths, for example 125.5 gives 2, 5 and
	// 12550-500-12000 = 50, printed as "02:05:50". Minutes of 100 or more simply print with three
	// digits.
	int minute = (int)Mathf.Floor(score/60);
	int second = (int)Mathf.Floor(score-minute*60);
	int miliSecond = (int)(Mathf.Floor(score*100) - second*100 - minute*60*100);

	string minuteFormat = null;
	string secondFormat = null;
	string miliSecondFormat = null;

	// The pad strings stay null when no zero is needed, and C# concatenates null as an empty
	// string.
	if (minute < 10)
		minuteFormat = "0";

	if (second < 10)
		secondFormat = "0";

	if (miliSecond < 10)
		miliSecondFormat = "0";

	s = minuteFormat + (minute.ToString()) + ":" + secondFormat + (second.ToString()) + ":" + miliSecondFormat + (miliSecond.ToString());

	return s;
}

/*
====================================================
Name:PointInTriangle
Description:Check if point in triangle
Argument:Vector2 point, Vector2 v1, Vector2 v2, Vector2 v3
Return:Boolean
====================================================
*/
public static bool PointInTriangle(Vector2 point, Vector2 v1, Vector2 v2, Vector2 v3){
	bool isIn = false;

	// Each sign is the side of one edge the point lies on. Requiring all three to match accepts
	// either winding order of v1, v2 and v3. A point exactly on an edge gives 0, which Mathf.Sign
	// reports as 1.
	int sign1 = (int)Mathf.Sign((v1.x-point.x)*(v2.y-v1.y)-(v2.x-v1.x)*(v1.y-point.y));
	int sign2 = (int)Mathf.Sign((v2.x-point.x)*(v3.y-v2.y)-(v3.x-v2.x)*(v2.y-point.y));
	int sign3 = (int)Mathf.Sign((v3.x-point.x)*(v1.y-v3.y)-(v1.x-v3.x)*(v3.y-point.y));

	if (sign1.Equals(sign2) && sign1.Equals(sign3))
		isIn = true;

	return isIn;
}

/*
====================================================
Name:NormalizeTextScore
Description:Edit score text by add spaces after three digits
Argument:string score
Return:string
====================================================
*/
public static string NormalizeTextScore(string score){
	string s = score;

	// Inserts a space every three digits from the right. Indices come from the original length and
	// inserts move right to left, so earlier positions are not shifted. Example: "1234567" has
	// ceil(7/3) = 3, so i runs 1..2, inserting at 4 then 1, giving "1 234 567". Strings of three
	// characters or fewer are returned unchanged.
	for(int i = 1; i < Mathf.Ceil(score.Length/3f); i ++){
		s = s.Insert(score.Length-i*3, " ");
	}

	return s;
}

/*
====================================================
Name:BoolToInt
Description:
Argument:Boolean val
Return:Int
====================================================
*/
public static int BoolToInt(bool val){
	int r = 0;

	if(val == true){
		r = 1;
	}

	return r;
}

/*
====================================================
Name:IntToBool
Description:
Argument:Int val
Return:Boolean
====================================================
*/
public static bool IntToBool(int val){
	bool r = false;
	// Any positive int is true; zero and negatives are false.
	if(val > .5f){
		r = true;
	}

	return r;
}

/*
====================================================
Name:RGB
Description:
Argument:float r, float g, float b
Return:Color
====================================================
*/
public static Color RGB(float r, float g, float b){
	// Takes 0-255 channels, clamps them and scales to 0-1 with alpha 1; RGB(255, 128, 0) gives (1,
	// 0.502, 0, 1).
	return new Color(Mathf.Clamp(r, 0, 255)/255,Mathf.Clamp(g, 0, 255)/255,Mathf.Clamp(b, 0, 255)/255,1);
}

/*
====================================================
Name:RGBA
Description:
Argument:float r, float g, float b, float a
Return:Color
====================================================
*/
public static Color RGBA(float r, float g, float b, float a){
	return new Color(Mathf.Clamp(r, 0, 255)/255,Mathf.Clamp(g, 0, 255)/255,Mathf.Clamp(b, 0, 255)/255,Mathf.Clamp(a, 0, 255)/255);
}

/*
====================================================
Name:SetDefaultParameters
Description:
Argument:
Return:
====================================================
*/
public static void SetDefaultParameters(){
	// Restores defaults only in Globals; nothing is written to PlayerPrefs until SaveParameters
	// runs.
	Globals.controlType = Globals.defaultControlType;
	Globals.sensivity = Globals.defaultSensivity;
	Globals.sound = Globals.defaultSound;
	Globals.music = Globals.defaultMusic;
	Globals.graphics = Globals.defaultGraphics;

	ChangeQuality();
}

/*
====================================================
Name:SaveParameters
Description:
Argument:
Return:
====================================================
*/
public static void SaveParameters(){
	// Persists the five settings under the same keys that CancelChangeParameters reads back.
	PlayerPrefs.SetInt("SettingsControlType", Globals.controlType);
	PlayerPrefs.SetFloat("SettingsSensivity", Globals.sensivity);
	PlayerPrefs.SetInt("SettingsSound", Globals.sound);
	PlayerPrefs.SetInt("SettingsMusic", Globals.music);
	PlayerPrefs.SetInt("SettingsGraphics", Globals.graphics);
}

public static void CancelChangeParameters(){
	// Reverts unsaved edits from PlayerPrefs. A key never saved reads as 0, and ChangeQuality is
	// not called here, so a reverted graphics level is not applied by this method.
	Globals.controlType = PlayerPrefs.GetInt("SettingsControlType");
	Globals.sensivity = PlayerPrefs.GetFloat("SettingsSensivity");
	Globals.sound = PlayerPrefs.GetInt("SettingsSound");
	Globals.music = PlayerPrefs.GetInt("SettingsMusic");
	Globals.graphics = PlayerPrefs.GetInt("SettingsGraphics");
}

/*
====================================================
Name:SaveScore
Description:
Argument:
Return:
====================================================
*/
public static void SaveScore(){
	// Writes only on a strictly higher score; equal or lower scores leave the stored best and the
	// hash untouched.
	if(Globals.score > Globals.bestScore){
		Globals.bestScore = Globals.score;
		PlayerPrefs.SetInt("PlayerBestScore", Globals.bestScore);
		// The hash covers launch counter, best score, last sent score and player name plus a
		// constant suffix; changing this order or any field breaks agreement with the other three
		// places that build it.
		PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
	}
}

/*
====================================================
Name:SendScore
Description:
Argument:
Return:
====================================================
*/
public static void SendScore(){
	// Marks the current best as sent and persists it with the name without any network request,
	// then refreshes the hash because lastSendedScore is part of it.
	Globals.lastSendedScore = Globals.bestScore;
	PlayerPrefs.SetString("PlayerName", Globals.playerName);
	PlayerPrefs.SetInt("PlayerLastSendedScore", Globals.lastSendedScore);
	PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
}

/*
====================================================
Name:SaveName
Description:
Argument:
Return:
====================================================
*/
public static void SaveName(){
	// Also sets the NameChanged flag in both PlayerPrefs and Globals so the change is remembered
	// across launches.
	PlayerPrefs.SetString("PlayerName", Globals.playerName);
	PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
	PlayerPrefs.SetInt("NameChanged", 1);
	Globals.nameChanged = 1;
}

/*
====================================================
Name:GetScoresData
Description:
Argument:
Return: IEnumerator
====================================================
*/
public static IEnumerator GetScoresData(ScrollingList list, string period){
	// Resets the list to a loading state before the request so the UI shows progress. dataIsLoaded
	// becomes true only after a valid response.
	list.dataIsLoaded = false;
	list.message = "Notify!Loading...";

	string highscoreUrl = "http://scores.example/showuserstats.php";
	// period is appended directly after "game" with no separator, so any extra query parts must
	// carry their own "&".
	WWW hs_get = new WWW(highscoreUrl + "?game=deathpipe" + "&show=game" + period);
	string data = null;

	yield return hs_get;

	if(!string.IsNullOrEmpty(hs_get.error)) {
		list.message = "Error!Connection Error";
		Debug.LogError("Error : " + hs_get.error);
	}
	else {
		data = hs_get.text;
		// A reply counts as valid only when it starts with "true01"; the rest, with each '#'
		// turned into two spaces, becomes the player text.
		if(data.Length >= 6 && data.Substring(0,6).Equals("true01")){
			data = data.Substring(6);
			data = data.Replace("#", "  ");
			list.players = data;
			list.dataIsLoaded  = true;
		} else {
			list.message = "Warning!Connection Filed";
		}
	}

}

public static IEnumerator PostScoresData(){
	string addScoreUrl = "http://scores.example/adduserstats.php";
	// The submit hash is built from name, best score and a different constant suffix than the
	// local one, and it is sent unescaped while the name is URL-escaped.
	string hash = MD5.MD5Sum(String.Empty + Globals.playerName + Globals.bestScore + "POST_SECRET_PLACEHOLDER");
	string highscore_url = addScoreUrl + "?game=deathpipe" + "&name=" + WWW.EscapeURL(Globals.playerName) + "&score=" + Globals.bestScore + "&hash=" + hash;
	
	WWW hs_post = new WWW (highscore_url);
	string data = null;

	// uploadingScoreState is 1 while the request is pending, 2 after a "true01" reply, and 3 on a
	// transport error or any other reply.
	Globals.uploadingScoreState = 1;

	// Wait until the download is done
	yield return hs_post;

	if(!string.IsNullOrEmpty(hs_post.error)) {
		Globals.uploadingScoreState = 3;
		Debug.Log ("error on post");
	}
	else {
		data = hs_post.text;
		if(data.Length >= 6 && data.Substring(0,6).Equals("true01")){
			Debug.Log("Score Posted");
			// On success this repeats SendScore's bookkeeping, so the best score is recorded as
			// sent only once the server accepts it.
			Globals.lastSendedScore = Globals.bestScore;
			PlayerPrefs.SetString("PlayerName", Globals.playerName);
			PlayerPrefs.SetInt("PlayerLastSendedScore", Globals.lastSendedScore);
			PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString()+Globals.bestScore.ToString()+Globals.lastSendedScore.ToString()+Globals.playerName+"REG_SECRET_PLACEHOLDER"));
			Globals.uploadingScoreState = 2;
		}
		else{
			Globals.uploadingScoreState = 3;
			Debug.Log("No response from script on postScore");
		}
	}
}

#region Share functions

/*
====================================================
Name:ShareVk
Description:
Argument:
	string url,
	string title,
	string description
Return: IEnumerator
====================================================
*/
public static IEnumerator ShareVk(string url, string title, string description){
	// Asks the score server for an image URL. The fixed promo image is used when the request fails
	// or returns an empty body, then the share page opens in the browser with every field
	// URL-escaped.
	string getImageUrl = "http://scores.example/getimage.php";
	WWW hs_get = new WWW(getImageUrl + "?game=deathpipe");
	string image = null;

	yield return hs_get; // Wait until the download is done

	if(!string.IsNullOrEmpty(hs_get.error)) {
		Debug.LogError("Error : " + hs_get.error);
		image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	} else {
		image = hs_get.text; // this is the content as a string
		if(image.Length == 0)
		  image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	}

	string vkUrl = "http://vk.com/share.php";

	Application.OpenURL(vkUrl + "?url=" + WWW.EscapeURL(url) + "&title=" + WWW.EscapeURL(title) + "&description=" + WWW.EscapeURL(description) + "&image=" + WWW.EscapeURL(image) + "&noparse=true");
}

/*
====================================================
Name:ShareTwitter
Description:
Argument:
Return: IEnumerator
====================================================
*/
public static IEnumerator ShareTwitter(){
	string getImageUrl = "http://scores.example/getimage.php";
	WWW hs_get = new WWW(getImageUrl + "?game=deathpipe");
	string image = null;
	
	yield return hs_get; // Wait until the download is done
	
	if(!string.IsNullOrEmpty(hs_get.error)) {
		Debug.LogError("Error : " + hs_get.error);
		image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	} else {
		image = hs_get.text; // this is the content as a string
		if(image.Length == 0)
			image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	}

	string twitterUrl = "http://twitter.com/intent/tweet";

	// Only the image URL is passed to the tweet intent; no text or page link is added.
	Application.OpenURL(twitterUrl + "?url=" + WWW.EscapeURL(image));
}

/*
====================================================
Name:ShareFacebook
Description:
Argument:
Return: IEnumerator
====================================================
*/
public static IEnumerator ShareFacebook(string appId, string url, string title, string caption, string description){
	string getImageUrl = "http://scores.example/getimage.php";
	WWW hs_get = new WWW(getImageUrl + "?game=deathpipe");
	string image = null;
	
	yield return hs_get; // Wait until the download is done
	
	if(!string.IsNullOrEmpty(hs_get.error)) {
		Debug.LogError("Error : " + hs_get.error);
		image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	} else {
		image = hs_get.text; // this is the content as a string
		if(image.Length == 0)
			image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
	}

	string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	// appId is inserted as given, without escaping, so it must already be URL-safe.
	Application.OpenURL(FACEBOOK_URL + "?app_id=" + appId + "&link=" + WWW.EscapeURL(url) + "&name=" + WWW.EscapeURL(title) + "&caption=" + WWW.EscapeURL(caption) + "&description=" + WWW.EscapeURL(description) +  "&picture=" + WWW.EscapeURL(image) +  "&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/"));
}

#endregion

/*
====================================================
Name:ChangeQuality
Description:
Argument:
Return:
====================================================
*/
public static void ChangeQuality(){
	// Level 0 uses the low shaders and turns off Cloud, ShadowProjector and ShadowPlane. Levels 1,
	// 2 and any other value all set the high shaders and turn the three effects on.
	int quality = Globals.graphics;

	if(quality == 0){ //low
		Globals.data.qualityMaterials.tube.shader = Globals.data.shaders.tubeLow;
		Globals.data.qualityMaterials.triangle.shader = Globals.data.shaders.obstacleLow;
		Globals.data.qualityMaterials.cube.shader = Globals.data.shaders.obstacleLow;

		Cloud.TurnOff();
		ShadowProjector.TurnOff();
		ShadowPlane.TurnOff();

	} else  if(quality == 1){ //normal
		Globals.data.qualityMaterials.tube.shader = Globals.data.shaders.tubeHigh;
		Globals.data.qualityMaterials.triangle.shader = Globals.data.shaders.obstacleHigh;
		Globals.data.qualityMaterials.cube.shader = Globals.data.shaders.obstacleHigh;

		Cloud.TurnOn();
		ShadowProjector.TurnOn();
		ShadowPlane.TurnOn();

	} else  if(quality == 2){ //high
		Globals.data.qualityMaterials.tube.shader = Globals.data.shaders.tubeHigh;
		Globals.data.qualityMaterials.triangle.shader = Globals.data.shaders.obstacleHigh;
		Globals.data.qualityMaterials.cube.shader = Globals.data.shaders.obstacleHigh;

		Cloud.TurnOn();
		ShadowProjector.TurnOn();
		ShadowPlane.TurnOn();

	} else { //ultra
		Globals.data.qualityMaterials.tube.shader = Globals.data.shaders.tubeHigh;
		Globals.data.qualityMaterials.triangle.shader = Globals.data.shaders.obstacleHigh;
		Globals.data.qualityMaterials.cube.shader = Globals.data.shaders.obstacleHigh;

		Cloud.TurnOn();
		ShadowProjector.TurnOn();
		ShadowPlane.TurnOn();
	}
}
}
