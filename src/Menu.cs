/*
 * Drives the main menu, settings, high-score, exit, score-upload and in-game pause screens with
 * Unity's immediate-mode GUI. OnGUI lays out every visible panel on each pass, scaled from a
 * 1280-pixel-wide reference. When a control is clicked, OnGUI stores a numeric code in menuBtn;
 * Update then acts on that code and clears it. Update switches panels, edits shared Globals
 * settings, opens links and starts score uploads. Panels fade and slide in or out through
 * coroutines that lerp a per-panel alpha and offsets over real time, so they keep animating while
 * Time.timeScale is 0. The shared clickable flag locks input while a transition runs. Pausing,
 * resuming and leaving a run also change Time.timeScale, the track speed, the timer display and
 * the soundtrack.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Menu : MonoBehaviour
{
	public int menuScore;
	/// <summary>
	/// Must be assigned, because OnGUI and Update both call it on every frame. Its visibility
	/// drives the clickable flag through isKeyboard, and its entered text becomes
	/// Globals.playerName.
	/// </summary>
	public Keyboard keyboard;
	int menuState;
	/// <summary>
	/// Action code set by OnGUI from the clicked control and consumed by Update, which resets it to
	/// 0 at the end of every call. Because Unity runs Update before OnGUI, a click is handled on
	/// the following frame. Codes in the 1–42 range belong to the menu panels, 321/322 to the
	/// upload window, 999 to the keyboard's Enter key, 1000/1001 to the logos and 9000–9003 to the
	/// pause menu.
	/// </summary>
	int menuBtn;
	Vector2 btnSize;
	float bgAlphaScale;
	Vector2 sliderOffset;
	/// <summary>
	/// Shared button and image sets taken from Globals.data in Start. The same object is reused by
	/// several panels, with each panel overwriting its rect and alpha before drawing.
	/// </summary>
	ButtonsCollection btn;
	ImageCollection img;
	
	/// <summary>
	/// menuEnabled gates the whole front-end block in OnGUI, and gameMenuEnabled gates the pause
	/// block. Each is set through a coroutine with an optional delay, so a panel can finish fading
	/// before it stops being drawn.
	/// </summary>
	bool menuEnabled;
	bool gameMenuEnabled;
	
	/// <summary>
	/// Opacity of the full-screen gradient behind the front-end panels (screenGradAlpha) and behind
	/// the pause menu (screenGrad2Alpha), each scaled by alpha08 when drawn.
	/// </summary>
	float screenGradAlpha;
	float screenGrad2Alpha;
	
	/// <summary>
	/// Per-panel visibility from 0 to 1, animated by the Show/Hide coroutines. A panel is drawn and
	/// polled only while its alpha is above 0. The Escape handler treats exactly 1 as fully open
	/// and exactly 0 as fully closed.
	/// </summary>
	float mainAlpha;
	float settingsAlpha;
	float scoreAlpha;
	float nameConfirmAlpha;
	float uploadingWindowAlpha;
	float exitAlpha;
	float gameMenuAlpha;
	float quitMenuAlpha;
	
	/// <summary>
	/// Fixed opacity multipliers, named after their values. Each element's drawn alpha is one of
	/// these times its panel's alpha, so the whole panel fades together.
	/// </summary>
	float alpha08;
	float alpha07;
	float alpha06;
	float alpha05;
	float alpha055;
	float alpha035;
	float alpha028;
	float alpha025;
	float alpha02;
	float alpha014;
	
	/// <summary>
	/// Slide offsets added to element positions. The Show coroutines lerp them from a displaced
	/// value to zero, and the Hide coroutines lerp them back out.
	/// </summary>
	Vector2 ringOffset;
	Vector2 socialOffset;
	Vector2 logosOffset;
	Vector2 mainScoreOffset;
	Vector2 txtOffset;
	Vector2 controlOffset;
	Vector2 soundOffset;
	Vector2 musicOffset;
	Vector2 graphOffset;
	Vector2 sensOffset;
	Vector2 siteLogoOffset;
	Vector2 confirmOffset;
	Vector2 scoreListOffset;
	Vector2 scoreHeaderOffset;
	Vector2 scoreBackOffset;
	Vector2 scorePlayerScoreOffset;
	Vector2 scoreSendOffset;
	Vector2 scoreSocialOffset;
	Vector2 nameConfirmOffset;
	Vector2 uploadingWindowOffset;
	Vector2 uploadingWindowScale;
	Vector2 exitOffset;
	Vector2 exitLineOffset;
	Vector2 yesOffset;
	Vector2 noOffset;
	Vector2 pauseOffset;
	Vector2 resumeOffset;
	Vector2 mainMenuOffset;
	Vector2 gameMenuGameLogoOffset;
	Vector2 quitMenuOffset;
	
	/// <summary>
	/// Last seen keyboard visibility. Update compares it with the current visibility to react only
	/// on changes.
	/// </summary>
	bool isKeyboard;
	
	/// <summary>
	/// Extra displacement of the three ring buttons around Play. It eases toward (100,0) while Play
	/// is held and back to zero otherwise.
	/// </summary>
	Vector2 ringAnimOffset;
	
	/// <summary>
	/// Global input lock, copied into every button's clickable field on each OnGUI pass. The
	/// transition coroutines set it to false at their start and true at their end, so whichever of
	/// several overlapping coroutines finishes last decides the final value. The upload window's
	/// two buttons use clickableUploadWindow instead, so they can stay live while everything else
	/// is locked.
	/// </summary>
	bool clickable;
	bool clickableUploadWindow;
	
	string testString;
	
	/// <summary>
	/// Puts the menu into its opening state: the track slows to menu speed, the main panel is the
	/// only one showing, and it fades in.
	/// </summary>
	public void Start()
	{
		menuState = 0;
		menuBtn = 0;
		
		btnSize = new Vector2(512, 128);
		
		// Stops any running speed coroutine first, so that an earlier speed change does not fight
		// the new one.
		Globals.track.StopAllCoroutines();
		Globals.track.StartCoroutine(Globals.track.SetSpeed(0.3f, 0.5f));
		bgAlphaScale = 1.0f;
		btn = Globals.data.button;
		img = Globals.data.image;
		
		alpha08 = 0.8f;
		alpha07 = 0.7f;
		alpha06 = 0.6f;
		alpha05 = 0.5f;
		alpha055 = 0.55f;
		alpha035 = 0.35f;
		alpha028 = 0.28f;
		alpha025 = 0.25f;
		alpha02 = 0.2f;
		alpha014 = 0.14f;

		screenGradAlpha = 1.0f;
		screenGrad2Alpha = 0;
		mainAlpha = 1.0f;
		settingsAlpha = 0;
		scoreAlpha = 0;
		nameConfirmAlpha = 0;
		exitAlpha = 0;
		gameMenuAlpha = 0;
		
		clickable = true;
		menuEnabled = true;
		gameMenuEnabled = false;
		
		// The first step runs synchronously, so mainAlpha drops back to 0 here and then rises to 1
		// over 0.25 seconds.
		StartCoroutine(ShowMain(4.0f, 0));
	}
	
	/// <summary>
	/// Runs possibly several times per frame. On each pass it pushes the input lock into the
	/// controls, positions and draws every panel whose alpha is above 0, and writes the code of any
	/// clicked control into menuBtn. If several controls report a click, the last one checked wins.
	/// </summary>
	public void OnGUI()
	{
		// Scale factor from the 1280-wide layout. At 1920×1080, k is 1.5, so the 256-unit Play
		// button becomes 384 pixels wide. Vertical positions are measured from the screen centre
		// in the same k units, so layouts stay proportional on 16:9 screens.
		var k = Screen.width / 1280.0f;
		var center_x = Screen.width / 2f;
		var center_y = Screen.height / 2f;
		var lineSize = new Vector2(Screen.width, 3 * k);
		
		// Saved so that the rotation applied for the ring buttons can be undone before the rest of
		// the panel is drawn.
		var matrix = GUI.matrix;
		
		if (menuEnabled)
		{
			// Applied every pass so that a change to clickable takes effect on the very next draw.
			// sensSlider is assigned twice with the same value.
			btn.gameLogo.clickable = clickable;
			btn.siteLogo.clickable = clickable;
			btn.play.clickable = clickable;
			btn.settings.clickable = clickable;
			btn.scores.clickable = clickable;
			btn.exit.clickable = clickable;
			btn.twitter.clickable = clickable;
			btn.facebook.clickable = clickable;
			btn.vkontakte.clickable = clickable;
			btn.tilt.clickable = clickable;
			btn.touch.clickable = clickable;
			btn.soundOn.clickable = clickable;
			btn.soundOff.clickable = clickable;
			btn.musicOn.clickable = clickable;
			btn.musicOff.clickable = clickable;
			btn.graphicsHigh.clickable = clickable;
			btn.graphicsLow.clickable = clickable;
			btn.sensSlider.clickable = clickable;
			btn.ok.clickable = clickable;
			btn.cancel.clickable = clickable;
			btn.defaultBtn.clickable = clickable;
			btn.yes.clickable = clickable;
			btn.no.clickable = clickable;
			btn.today.clickable = clickable;
			btn.month.clickable = clickable;
			btn.allTime.clickable = clickable;
			btn.send.clickable = clickable;
			btn.sendDisabled.clickable = clickable;
			btn.back.clickable = clickable;
			btn.sensSlider.clickable = clickable;
			btn.scoreList.clickable = clickable;
			// The upload window's OK and Cancel buttons follow their own flag, which becomes true
			// only when ShowUploadingWindow has finished.
			btn.okWhite.clickable = clickableUploadWindow;
			btn.cancelWhite.clickable = clickableUploadWindow;
			img.scorePlayerName.clickable = clickable;
			
			img.screenGrad.alpha = alpha08 * screenGradAlpha;
			img.screenGrad.rect = new Rect(0, 0, Screen.width, Screen.height);
			img.screenGrad.Draw();
			
			//**********************************************************************************************************
			// СТАРТОВАЯ ПАНЕЛЬ
			//**********************************************************************************************************

			if (mainAlpha > 0)
			{
				// Main panel. After at least one finished run it shows the last score and the best
				// score; before any run it shows only the best score, and only if that is above 0.
				var gameLogo_size = new Vector2(461 * k, 115 * k);
				btn.gameLogo.alpha = 0.4f * mainAlpha;
				btn.gameLogo.maxScale = 1.0f;
				btn.gameLogo.rect = new Rect(Screen.width - 457 * k + logosOffset.x, center_y + 182 * k + logosOffset.y, gameLogo_size.x, gameLogo_size.y);
				if (btn.gameLogo.Clicked())
					menuBtn = 1001;
				
				var siteLogo_size = new Vector2(256 * k, 42 * k);
				btn.siteLogo.alpha = alpha08 * mainAlpha;
				btn.siteLogo.rect = new Rect(Screen.width - 278 * k + logosOffset.x, center_y + 306 * k + logosOffset.y, siteLogo_size.x, siteLogo_size.y);
				if (btn.siteLogo.Clicked())
					menuBtn = 1000;
				
				// Reset to zero on every pass, which cancels the sideways slide that HideMain and
				// ShowMain apply to this field, so the score block does not move during those
				// transitions.
				mainScoreOffset = Vector2.zero;
				if (Globals.gameCounter > 0)
				{
					var score_size = new Vector2(182 * k, 46 * k);
			        img.score.alpha = alpha05 * mainAlpha;
			       	img.score.rect = new Rect(121 * k + mainScoreOffset.x, center_y - 254 * k + mainScoreOffset.y, score_size.x, score_size.y);
			        var best_size = new Vector2(60 * k, 19 * k);
			        img.best.alpha = alpha035 * mainAlpha;
			       	img.best.rect = new Rect(121 * k + mainScoreOffset.x, center_y - 170 * k + mainScoreOffset.y, best_size.x, best_size.y); 
			
			        img.mainScore.alpha = alpha06 * mainAlpha;
			        img.mainScore.text = Sys.NormalizeTextScore(menuScore.ToString());
			        img.mainScore.fontSize = 74 * k;		
			        img.mainScore.position = new Vector2(121 * k + score_size.x + 35 * k + mainScoreOffset.x, center_y - 176 * k + mainScoreOffset.y);
			
			        img.mainBest.alpha = alpha05 * mainAlpha;
			        img.mainBest.position = new Vector2(121 * k + best_size.x + 28 * k + mainScoreOffset.x, center_y - 136 * k + mainScoreOffset.y);
			        img.mainBest.fontSize = 34 * k;
			        img.mainBest.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
			
			        // Long formatted scores (more than 10 characters) get a smaller font, and the
			        // whole score block moves up. For example, the main score's y changes from
			        // center_y−176k to center_y−218k.
			        if (img.mainScore.text.Length > 10)
			        {
        				img.mainScore.fontSize = 60 * k;
        				img.mainScore.position = new Vector2(121 * k + score_size.x + 35 * k + mainScoreOffset.x, center_y - 218 * k + mainScoreOffset.y);
        				img.mainBest.position = new Vector2(121 * k + best_size.x + 25 * k + mainScoreOffset.x, center_y - 177 * k + mainScoreOffset.y);
				       	img.score.rect = new Rect(121 * k + mainScoreOffset.x, center_y - 290 * k + mainScoreOffset.y, score_size.x, score_size.y);
				        img.best.rect = new Rect(121 * k + mainScoreOffset.x, center_y - 210 * k + mainScoreOffset.y, best_size.x, best_size.y);
			        }

			        img.mainScore.Draw();
			        img.mainBest.Draw();
			        img.score.Draw();
			        img.best.Draw();
				}
				else if (Globals.bestScore > 0)
				{
					var best_size = new Vector2(127 * k, 19 * k);
			        img.bestScore.alpha = alpha035 * mainAlpha;
			       	img.bestScore.rect = new Rect(160 * k + mainScoreOffset.x, center_y - 220 * k + mainScoreOffset.y, best_size.x, best_size.y);
			       	img.bestScore.Draw();
			
			        img.mainBest.alpha = alpha05 * mainAlpha;
			        img.mainBest.position = new Vector2(160 * k + best_size.x + 28 * k + mainScoreOffset.x, center_y - 186 * k + mainScoreOffset.y);
			        img.mainBest.fontSize = 34 * k;
			        img.mainBest.text = testString;
			        img.mainBest.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());

			        img.mainBest.Draw();
				}
		
				// Play sits at the exact screen centre. Clicked gives code 1, which starts a run.
				// Pressed is checked afterwards, so while the button is held, code 111 replaces 1
				// and animates the ring.
				var play_btn_w = 256 * k;
				btn.play.alpha = alpha08 * mainAlpha;
				btn.play.rect = new Rect(center_x - play_btn_w / 2, center_y - play_btn_w / 2, play_btn_w, play_btn_w);
				if (btn.play.Clicked())
					menuBtn = 1;
				if (btn.play.Pressed())
					menuBtn = 111;
						
				// Settings is placed in a frame rotated −45° about the centre. Adding +90°
				// afterwards places Exit at +45°, so both sit on a diagonal, and ringAnimOffset.x
				// pushes them outward along their own rotated axes.
				GUIUtility.RotateAroundPivot(-45, new Vector2(center_x, center_y));
				
				var settings_btn_w = 153 * k;
				btn.settings.alpha = alpha06 * mainAlpha;
				btn.settings.rect = new Rect(center_x 
													+ 74 * k + ringAnimOffset.x + ringOffset.x
													, center_y - 19 * k - settings_btn_w / 2 + ringAnimOffset.y + ringOffset.y
													, settings_btn_w
													, settings_btn_w);
				if (btn.settings.Clicked())
					menuBtn = 2;
							
				GUIUtility.RotateAroundPivot(90, new Vector2(center_x, center_y));
				var exit_btn_w = 150 * k;
				btn.exit.alpha = alpha06 * mainAlpha;
				btn.exit.rect = new Rect(center_x 
													+ 74 * k + ringAnimOffset.x + ringOffset.x
													, center_y + 19 * k - exit_btn_w / 2 + ringAnimOffset.y + ringOffset.y
													, exit_btn_w
													, exit_btn_w);
				if (btn.exit.Clicked())
					menuBtn = 4;

				// Matrix restored before Scores, which is unrotated on the left. ringAnimOffset.x
				// is subtracted there so that Scores also moves away from the centre.
				GUI.matrix = matrix;
				var scores_btn_size = new Vector2(157 * k , 180 * k);
				btn.scores.alpha = alpha06 * mainAlpha;
				btn.scores.rect = new Rect(center_x 
													- scores_btn_size.x - 63 * k - ringAnimOffset.x - ringOffset.x
													, center_y - scores_btn_size.y / 2 + ringAnimOffset.y + ringOffset.y
													, scores_btn_size.x
													, scores_btn_size.y);											
				if (btn.scores.Clicked())
					menuBtn = 3;
			
				// For non-Russian system languages the caption shrinks to 80%, the third social
				// button is not shown, and the other two buttons move to fill the gap. With k=1,
				// Facebook moves from 24 to 34 below centre and Twitter from 104 to 134.
				var followUs_size = new Vector2(13 * k, 219 * k);
				if (Application.systemLanguage != SystemLanguage.Russian)
					followUs_size *= 0.8f;
				img.followUs.alpha = alpha014 * mainAlpha;
				img.followUs.rect = new Rect(120 * k + socialOffset.x, center_y + 35 * k + socialOffset.y, followUs_size.x, followUs_size.y);
				img.followUs.Draw();
				var socialBtn_w = 80 * k;
				Vector2 fb_offset = Vector2.zero, twi_offset = Vector2.zero;
				if (Application.systemLanguage != SystemLanguage.Russian)
				{
					fb_offset = new Vector2(0, socialBtn_w / 8);
					twi_offset = new Vector2(0, socialBtn_w / 2 - socialBtn_w / 8);
				}
				btn.facebook.alpha = alpha05 * mainAlpha;
				btn.facebook.rect = new Rect(0 + socialBtn_w / 3.8f + socialOffset.x + fb_offset.x, center_y + 24 * k + socialOffset.y + fb_offset.y
					, socialBtn_w, socialBtn_w);
				if (btn.facebook.Clicked())
					menuBtn = 5;
				btn.twitter.alpha = alpha05 * mainAlpha;
				btn.twitter.rect = new Rect(0 + socialBtn_w / 3.8f + socialOffset.x + twi_offset.x, center_y + 104 * k + socialOffset.y + twi_offset.y
					, socialBtn_w, socialBtn_w);
				if (btn.twitter.Clicked())
					menuBtn = 6;
				if (Application.systemLanguage == SystemLanguage.Russian)
				{
					btn.vkontakte.alpha = alpha05 * mainAlpha;
					btn.vkontakte.rect = new Rect(0 + socialBtn_w / 3.8f + socialOffset.x, center_y + 184 * k + socialOffset.y
						, socialBtn_w, socialBtn_w);
					if (btn.vkontakte.Clicked())
						menuBtn = 7;
				}
			}
						

			//**********************************************************************************************************
			// ПАНЕЛЬ НАСТРОЕК
			//**********************************************************************************************************
			if (settingsAlpha > 0)
			{
				// Settings panel. Each pair of toggle buttons (tilt/touch, sound on/off, music
				// on/off, high/low graphics) shares one rect, and only the button that matches the
				// current Globals value is polled.
				var siteLogo_size = new Vector2(256 * k, 42 * k);
				btn.siteLogo.alpha = alpha08 * settingsAlpha;
				btn.siteLogo.rect = new Rect(27 * k + siteLogoOffset.x, center_y + 306 * k + siteLogoOffset.y, siteLogo_size.x, siteLogo_size.y);
				if (btn.siteLogo.Clicked())
					menuBtn = 1000;
			
				var txt_size = new Vector2(323 * k, 81 * k);
				img.controls.alpha = alpha028 * settingsAlpha;
				img.controls.rect = new Rect(0 + txtOffset.x, center_y - 278 * k + txtOffset.y, txt_size.x, txt_size.y);
				img.controls.Draw();
				img.audio.alpha = alpha028 * settingsAlpha;
				img.audio.rect = new Rect(Screen.width / 2f - txt_size.x / 2 + txtOffset.x
									, center_y - 278 * k + txtOffset.y
									, txt_size.x, txt_size.y);
				img.audio.Draw();
				img.graphics.alpha = alpha028 * settingsAlpha;
				img.graphics.rect = new Rect(Screen.width - txt_size.x - 35 * k + txtOffset.x
									, center_y - 278 * k + txtOffset.y
									, txt_size.x, txt_size.y);
				img.graphics.Draw();
				
				var control_img_size = 180 * k;
				btn.tilt.alpha = alpha08 * settingsAlpha;
				btn.tilt.rect = new Rect(74 * k + controlOffset.x
									, center_y - 142 * k + controlOffset.y
									, control_img_size, control_img_size);
				btn.touch.alpha = alpha08 * settingsAlpha;
				btn.touch.rect = new Rect(74 * k + controlOffset.x
									, center_y - 142 * k + controlOffset.y
									, control_img_size, control_img_size);
				// Clicking the shown state requests the other one. Tilt, shown when controlType is
				// 0, gives code 23, and Update then sets controlType to 1.
				if (Globals.controlType == 0 && btn.tilt.Clicked())
					menuBtn = 23;
				if (Globals.controlType == 1 && btn.touch.Clicked())
					menuBtn = 24;
				
				var select_size = 128 * k;
				btn.soundOn.alpha = alpha08 * settingsAlpha;
				btn.soundOn.rect = new Rect(Screen.width / 2f - select_size - 27 * k + soundOffset.x
									, center_y - 96 * k + soundOffset.y
									, select_size, select_size);
				btn.soundOff.alpha = alpha08 * settingsAlpha;
				btn.soundOff.rect = new Rect(Screen.width / 2f - select_size - 27 * k + soundOffset.x
									, center_y - 96 * k + soundOffset.y
									, select_size, select_size);
				btn.musicOn.alpha = alpha08 * settingsAlpha;
				btn.musicOn.rect = new Rect(Screen.width / 2f + 21 * k + musicOffset.x
									, center_y - 96 * k + musicOffset.y
									, select_size, select_size);
				btn.musicOff.alpha = alpha08 * settingsAlpha;
				btn.musicOff.rect = new Rect(Screen.width / 2f + 21 * k + musicOffset.x
									, center_y - 96 * k + musicOffset.y
									, select_size, select_size);
				if (Globals.sound == 1 && btn.soundOn.Clicked())
					menuBtn = 25;
				if (Globals.sound == 0 && btn.soundOff.Clicked())
					menuBtn = 26;
				if (Globals.music == 1 && btn.musicOn.Clicked())
					menuBtn = 27;
				if (Globals.music == 0 && btn.musicOff.Clicked())
					menuBtn = 28;
				
				var graphics_size = 141 * k;
				btn.graphicsHigh.alpha = alpha08 * settingsAlpha;
				btn.graphicsHigh.rect = new Rect(Screen.width - graphics_size - 110 * k + graphOffset.x
									, center_y - 99 * k + graphOffset.y
									, graphics_size, graphics_size);
				btn.graphicsLow.alpha = alpha08 * settingsAlpha;
				btn.graphicsLow.rect = new Rect(Screen.width - graphics_size - 110 * k + graphOffset.x
									, center_y - 99 * k + graphOffset.y
									, graphics_size, graphics_size);
				if (Globals.graphics == 1 && btn.graphicsHigh.Clicked())
					menuBtn = 29;
				if (Globals.graphics == 0 && btn.graphicsLow.Clicked())
					menuBtn = 2010;

				var sensivity_size = new Vector2(154 * k, 39 * k);
				img.sensivity.alpha = alpha05 * settingsAlpha;
				img.sensivity.rect = new Rect(42 * k + sensOffset.x, center_y + 120 * k + sensOffset.y, sensivity_size.x, sensivity_size.y);
				img.sensivity.Draw();
				// The thumb is half the slider's height. The slider returns the new sensitivity,
				// held within (0, 1) by the range argument, and it is written straight into
				// Globals on every pass.
				var sens_size = new Vector2(384 * k, 128 * k);
				btn.sensSlider.alpha = 1.0f * settingsAlpha;
				btn.sensSlider.rect = new Rect(60 * k + sensOffset.x, center_y + 127 * k + sensOffset.y, sens_size.x, sens_size.y);
				btn.sensSlider.thumbSize = sens_size.y / 2f;
				Globals.sensivity = btn.sensSlider.Update(Globals.sensivity, new Vector2(0, 1.0f));

				// OK (code 21) saves the settings and returns to the main panel. Default (code 22)
				// resets the values but keeps the panel open.
				var ok_size = new Vector2(219 * k, 82 * k);
				btn.ok.alpha = alpha05 * settingsAlpha;
				btn.ok.rect = new Rect(Screen.width - ok_size.x * 2 - 90 * k + confirmOffset.x, center_y + 217 * k + confirmOffset.y, ok_size.x, ok_size.y);
				if (btn.ok.Clicked())
					menuBtn = 21;
				var default_size = new Vector2(219 * k, 82 * k);
				btn.defaultBtn.alpha = alpha05 * settingsAlpha;
				btn.defaultBtn.rect = new Rect(Screen.width - default_size.x - 90 * k + confirmOffset.x, center_y + 217 * k + confirmOffset.y, default_size.x, default_size.y);
				if (btn.defaultBtn.Clicked())
					menuBtn = 22;
				
			}
			
			//**********************************************************************************************************
			// ПАНЕЛЬ ТАБЛИЦЫ РЕКОРДОВ
			//**********************************************************************************************************
			if (scoreAlpha > 0)
			{
				// High-score panel. The list control is updated on every pass, and its data is
				// filled in asynchronously by Sys.GetScoresData when the panel opens or the period
				// changes.
				var scoreList_size = new Vector2(690 * k, 592 * k);
				btn.scoreList.alpha = alpha02 * scoreAlpha;
				btn.scoreList.textAlpha = alpha08 * scoreAlpha;
				btn.scoreList.rect = new Rect(29 * k + scoreListOffset.x
									, center_y - 232 * k + scoreListOffset.y
									, scoreList_size.x, scoreList_size.y);
				// Two thin vertical borders drawn with the same image object, moved to each edge
				// of the list in turn.
				btn.scoreList.Update();
				var border_size = new Vector2(3 * k, 720 * k);
				img.scoreListBorder.alpha = alpha06 * scoreAlpha;
				img.scoreListBorder.rect = new Rect(26 * k + scoreListOffset.x
									, center_y - 360 * k
									, border_size.x, border_size.y);
				img.scoreListBorder.Draw();
				img.scoreListBorder.alpha = alpha06 * scoreAlpha;
				img.scoreListBorder.rect = new Rect(719 * k + scoreListOffset.x
									, center_y - 360 * k
									, border_size.x, border_size.y);
				img.scoreListBorder.Draw();
				
				var scoreHeader_size = new Vector2(690 * k, 113 * k);
				img.scoreHeader.alpha = alpha035 * scoreAlpha;
				img.scoreHeader.rect = new Rect(29 * k + scoreHeaderOffset.x
									, center_y - 340 * k + scoreHeaderOffset.y
									, scoreHeader_size.x, scoreHeader_size.y);
				img.scoreHeader.Draw();
				
				var back_size = new Vector2(164 * k, 82 * k);
				btn.back.alpha = alpha07 * scoreAlpha;
				btn.back.rect = new Rect(Screen.width - back_size.x - 63 * k + scoreBackOffset.x
									, center_y + 217 * k + scoreBackOffset.y
									, back_size.x, back_size.y);
				if (btn.back.Clicked())
					menuBtn = 31;
				// Period tabs. Update refetches only when the chosen period differs from the
				// current one, and it clears isPressed on the other two tabs so that just one tab
				// appears selected.
				var today_size = new Vector2(229 * k, 59 * k);
				btn.today.alpha = alpha07 * scoreAlpha;
				btn.today.rect = new Rect(29 * k + scoreHeaderOffset.x
									, center_y - 294 * k + scoreHeaderOffset.y
									, today_size.x, today_size.y);
				if (btn.today.Clicked())
					menuBtn = 32;
				var month_size = new Vector2(229 * k, 59 * k);
				btn.month.alpha = alpha07 * scoreAlpha;
				btn.month.rect = new Rect(260 * k + scoreHeaderOffset.x
									, center_y - 294 * k + scoreHeaderOffset.y
									, month_size.x, month_size.y);
				if (btn.month.Clicked())
					menuBtn = 33;
				var allTime_size = new Vector2(229 * k, 59 * k);
				btn.allTime.alpha = alpha07 * scoreAlpha;
				btn.allTime.rect = new Rect(490 * k + scoreHeaderOffset.x
									, center_y - 294 * k + scoreHeaderOffset.y
									, allTime_size.x, allTime_size.y);
				if (btn.allTime.Clicked())
					menuBtn = 34;
				
				var name_size = new Vector2(147 * k, 36 * k);
				img.name.alpha = alpha028 * scoreAlpha;
				img.name.rect = new Rect(Screen.width - name_size.x - 365 * k + scorePlayerScoreOffset.x
									, center_y - 267 * k + scorePlayerScoreOffset.y
									, name_size.x, name_size.y);
				img.name.Draw();
				
				img.scorePlayerName.alpha = alpha055 * scoreAlpha;
				img.scorePlayerName.position = new Vector2(Screen.width - 365 * k + 25 * k + scorePlayerScoreOffset.x
									, center_y - 206 * k + scorePlayerScoreOffset.y);
				img.scorePlayerName.fontSize = 58 * k;
				img.scorePlayerName.text = Globals.playerName;
				// Names longer than 20 characters are cut to 16. After that, if the measured text
				// would reach within 20k of the right screen edge, one character is removed on
				// each pass until it fits.
				if (Globals.playerName.Length > 20)
					Globals.playerName = Globals.playerName.Substring(0, 16);
				var textSize = img.scorePlayerName.style.CalcSize(new GUIContent(Globals.playerName));
				var posX = Screen.width - 365 * k + 25 * k;
				if (posX + textSize.x + 20 * k > Screen.width)
					Globals.playerName = Globals.playerName.Substring(0, Globals.playerName.Length-1);
				// Clicking the name (code 39) opens the on-screen keyboard to edit it outside the
				// send flow.
				if (img.scorePlayerName.Clicked())
					menuBtn = 39;
				
				var score_size = new Vector2(142 * k, 36 * k);
				img.score.alpha = alpha028 * scoreAlpha;
				img.score.rect = new Rect(Screen.width - score_size.x - 371 * k + scorePlayerScoreOffset.x
									, center_y - 180 * k + scorePlayerScoreOffset.y
									, score_size.x, score_size.y);
				img.score.Draw();
		        var scoreLabel_img_size = new Vector2(Screen.width / 2f, 103 * k);
				img.label.alpha = alpha055 * scoreAlpha;
				img.label.position = new Vector2(Screen.width - 371 * k + 25 * k + scorePlayerScoreOffset.x
									, center_y - 188 * k + scorePlayerScoreOffset.y);
				img.label.fontSize = 58 * k;
				// The font and alignment are set again on every pass, because the shared label
				// object may have been changed elsewhere. Scores longer than 11 characters are
				// drawn at 80% size.
				img.label.style.font = Globals.data.fonts.semiBold;
				img.label.style.alignment = TextAnchor.UpperLeft;
				img.label.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
				if (img.label.text.Length > 11)
					img.label.fontSize *= 0.8f;
				img.label.Draw();
				
				var sendBtn_size = new Vector2(193 * k, 79 * k);
				// Send is active only when the best score is higher than the last score that was
				// sent; otherwise a disabled image is drawn in its place.
				if (Globals.bestScore > Globals.lastSendedScore)
				{
					btn.send.alpha = alpha06 * scoreAlpha;
					btn.send.rect = new Rect(Screen.width - sendBtn_size.x - 62 * k + scoreSendOffset.x
									, center_y - 97 * k + scoreSendOffset.y
									, sendBtn_size.x, sendBtn_size.y);
					if (btn.send.Clicked())
						menuBtn = 35;
				}
				else
				{
					img.sendDisabled.alpha = alpha035 * scoreAlpha;
					img.sendDisabled.rect = new Rect(Screen.width - sendBtn_size.x - 62 * k + scoreSendOffset.x
									, center_y - 97 * k + scoreSendOffset.y
									, sendBtn_size.x, sendBtn_size.y);
					img.sendDisabled.Draw();
				}
				
				var share_size = new Vector2(150 * k, 39 * k);
				img.share.alpha = alpha025 * scoreAlpha;
				img.share.rect = new Rect(Screen.width / 2f + 126 * k + scoreSendOffset.x, center_y + 35 * k + scoreSendOffset.y, share_size.x, share_size.y);
				img.share.Draw();
				
				var socialScoreBtn_size = new Vector2(72 * k, 72 * k);
				// Non-Russian layout: Facebook and Twitter both shift right by half a button,
				// which centres them where three buttons would otherwise sit.
				Vector2 fb_offset = Vector2.zero, twi_offset = Vector2.zero;
				if (Application.systemLanguage != SystemLanguage.Russian)
				{
					fb_offset = new Vector2(socialScoreBtn_size.x / 2, 0);
					twi_offset = new Vector2(socialScoreBtn_size.x / 2, 0);
				}
				btn.facebook.alpha = alpha06 * scoreAlpha;
				btn.facebook.rect = new Rect(Screen.width / 2f + 119 * k + scoreSocialOffset.x + fb_offset.x
									, center_y + 90 * k + scoreSocialOffset.y + fb_offset.y
									, socialScoreBtn_size.x, socialScoreBtn_size.y);
				if (btn.facebook.Clicked())
					menuBtn = 36;
				btn.twitter.alpha = alpha06 * scoreAlpha;
				btn.twitter.rect = new Rect(Screen.width / 2f + 208 * k + scoreSocialOffset.x + twi_offset.x
									, center_y + 90 * k + scoreSocialOffset.y + twi_offset.y
									, socialScoreBtn_size.x, socialScoreBtn_size.y);
				if (btn.twitter.Clicked())
					menuBtn = 37;
				if (Application.systemLanguage == SystemLanguage.Russian)
				{
					btn.vkontakte.alpha = alpha06 * scoreAlpha;
					btn.vkontakte.rect = new Rect(Screen.width / 2f + 297 * k + scoreSocialOffset.x
										, center_y + 90 * k + scoreSocialOffset.y
										, socialScoreBtn_size.x, socialScoreBtn_size.y);
					if (btn.vkontakte.Clicked())
						menuBtn = 38;
				}
				
				// Full-width lines just outside the 720k-tall band. With k=1 at 1280×720, they
				// fall at y=−3 and y=720, so they show only on screens taller than 16:9.
				img.whitePix.color = new Color(1, 1, 1, alpha014 * scoreAlpha);
				img.whitePix.rect = new Rect(0, center_y - 360 * k - lineSize.y, lineSize.x, lineSize.y);
				img.whitePix.Draw();
				img.whitePix.rect = new Rect(0, center_y + 360 * k, lineSize.x, lineSize.y);
				img.whitePix.Draw();
			}
		
			//**********************************************************************************************************
			// ОКНО ЗАГРУЗКИ ДАННЫХ НА СЕРВЕР
			//**********************************************************************************************************
			var uploadingWindow_size = new Vector2(608 * uploadingWindowScale.x * k, 352 * uploadingWindowScale.y * k);
			// Upload window. Its size and inner layout scale with uploadingWindowScale: it grows
			// from 0 to 1 when shown and to 1.5 while fading out. Its visibility depends only on
			// Globals.uploadingScoreState, not on any panel alpha.
			var uploadingWindowPos = new Vector2(Screen.width / 2f - uploadingWindow_size.x / 2 + uploadingWindowOffset.x
								, center_y - uploadingWindow_size.y / 2 + uploadingWindowOffset.y);
			var cx = uploadingWindowPos.x + uploadingWindow_size.x / 2;
			var cy = uploadingWindowPos.y + uploadingWindow_size.y / 2;
			
			img.uploadingWindow.alpha = 0.96f * uploadingWindowAlpha;
			img.uploadingWindow.rect = new Rect(uploadingWindowPos.x
								, uploadingWindowPos.y
								, uploadingWindow_size.x
								, uploadingWindow_size.y);
			
			var str_size = new Vector2(261 * uploadingWindowScale.x * k, 48 * uploadingWindowScale.y * k);
			img.uploading.alpha = 0.6f * uploadingWindowAlpha;
			img.uploading.rect = new Rect(cx - str_size.x / 2, cy - 72 * uploadingWindowScale.y * k, str_size.x, str_size.y);		
			var compStr_size = new Vector2(382 * uploadingWindowScale.x * k, 48 * uploadingWindowScale.y * k);
			img.uploadingComp.alpha = 0.6f * uploadingWindowAlpha;
			img.uploadingComp.rect = new Rect(cx - compStr_size.x / 2, cy - 72 * uploadingWindowScale.y * k, compStr_size.x, compStr_size.y);		
			var failStr_size = new Vector2(296 * uploadingWindowScale.x * k, 48 * uploadingWindowScale.y * k);
			img.uploadingFail.alpha = 0.6f * uploadingWindowAlpha;
			img.uploadingFail.rect = new Rect(cx - failStr_size.x / 2, cy - 72 * uploadingWindowScale.y * k, failStr_size.x, failStr_size.y);		
			
			var sendIndicator_size = new Vector2(64 * uploadingWindowScale.x * k, 64 * uploadingWindowScale.y * k);
			img.sendIndicator.color = new Color(1, 1, 1, 1 * uploadingWindowAlpha);
			img.sendIndicator.rect = new Rect(cx - sendIndicator_size.x / 2 + uploadingWindowOffset.x
									, cy + 9 * uploadingWindowScale.y * k + uploadingWindowOffset.y
									, sendIndicator_size.x, sendIndicator_size.y);
			
			// OK and Cancel share one position. Only one of them is drawn and polled, according to
			// whether the upload succeeded or failed.
			var okWhite_size = new Vector2(219 * uploadingWindowScale.x * k * 0.8f, 82 * uploadingWindowScale.y * k * 0.8f);
			btn.okWhite.alpha = alpha05 * uploadingWindowAlpha;
			btn.okWhite.rect = new Rect(cx - okWhite_size.x / 2 + uploadingWindowOffset.x, cy + 16 * uploadingWindowScale.y * k + uploadingWindowOffset.y, okWhite_size.x, okWhite_size.y);
			
			var cancelWhite_size = new Vector2(219 * uploadingWindowScale.x * k * 0.8f, 82 * uploadingWindowScale.y * k * 0.8f);
			btn.cancelWhite.alpha = alpha05 * uploadingWindowAlpha;
			btn.cancelWhite.rect = new Rect(cx - cancelWhite_size.x / 2 + uploadingWindowOffset.x, cy + 16 * uploadingWindowScale.y * k + uploadingWindowOffset.y, cancelWhite_size.x, cancelWhite_size.y);
			
			// сама отправка данных
			if (Globals.uploadingScoreState == 1) // в процессе
			{
				img.uploadingWindow.Draw();
				img.uploading.Draw();
				img.sendIndicator.Draw(12);
			}
			else if (Globals.uploadingScoreState == 2) // успех
			{
				img.uploadingWindow.Draw();
				img.uploadingComp.Draw();
				// Code 321 closes the window and reloads the list, so the new score appears. Code
				// 322 only closes it.
				if (btn.okWhite.Clicked())
					menuBtn = 321;
			}
			else if (Globals.uploadingScoreState == 3) // не удалось
			{
				img.uploadingWindow.Draw();
				img.uploadingFail.Draw();
				if (btn.cancelWhite.Clicked())
					menuBtn = 322;
			}
	
			//**********************************************************************************************************
			// ПАНЕЛЬ ВЫХОДА
			//**********************************************************************************************************
			if (exitAlpha > 0)
			{
				// Exit confirmation. Yes (code 41) quits the application. No (code 42) returns to
				// the main panel.
				var exitBlur_size = new Vector2(230 * k, 185 * k);
				img.exitBlur.alpha = alpha025 * exitAlpha;
				img.exitBlur.rect = new Rect(Screen.width / 2f - exitBlur_size.x / 2 + exitOffset.x, center_y - 214 * k + exitOffset.y, exitBlur_size.x, exitBlur_size.y);
				img.exitBlur.Draw();
				var exit_size = new Vector2(300 * k, 177 * k);
				img.exit.alpha = alpha035 * exitAlpha;
				img.exit.rect = new Rect(Screen.width / 2f - exit_size.x / 2 + exitOffset.x, center_y - 178 * k + exitOffset.y, exit_size.x, exit_size.y);
				img.exit.Draw();
				var exitLine_size = new Vector2(660 * k, 3 * k);
				img.exitLine.alpha = alpha035 * exitAlpha;
				img.exitLine.rect = new Rect(Screen.width / 2f - exitLine_size.x / 2 + exitLineOffset.x, center_y - 9 * k + exitLineOffset.y, exitLine_size.x, exitLine_size.y);
				img.exitLine.Draw();
				
				var borderSize = new Vector2(Screen.width, 3 * k);
				img.whitePix.color = new Color(1, 1, 1, alpha014 * exitAlpha);
				img.whitePix.rect = new Rect(0, center_y - 340 * k, borderSize.x, borderSize.y);
				img.whitePix.Draw();
				img.whitePix.rect = new Rect(0, center_y + 340 * k - borderSize.y, borderSize.x, borderSize.y);
				img.whitePix.Draw();
				
				var yes_size = new Vector2(204 * k, 120 * k);
				btn.yes.alpha = alpha06 * exitAlpha;
				btn.yes.rect = new Rect(Screen.width / 2f - 381 * k + yesOffset.x, center_y + 15 * k + yesOffset.y, yes_size.x, yes_size.y);
				if (btn.yes.Clicked())
					menuBtn = 41;
				var no_size = new Vector2(204 * k, 120 * k);
				btn.no.alpha = alpha06 * exitAlpha;
				btn.no.rect = new Rect(Screen.width / 2f + 165 * k + noOffset.x, center_y + 15 * k + noOffset.y, no_size.x, no_size.y);
				if (btn.no.Clicked())
					menuBtn = 42;
			}

			//**********************************************************************************************************
			// ОКНО ИМЕНИ ИГРОКА
			//**********************************************************************************************************
			{
				// Name entry band. It is drawn on every pass without an alpha check, because its
				// colours are multiplied by nameConfirmAlpha and so are invisible at 0.
				var size = new Vector2(Screen.width, 360 * k);
				img.whitePix.color = new Color(0.2f, 0.2f, 0.2f, 0.7f * nameConfirmAlpha);
				img.whitePix.rect = new Rect(0 + nameConfirmOffset.x, center_y - 360 * k + nameConfirmOffset.y, size.x, size.y);
				img.whitePix.Draw();
				var borderSize = new Vector2(Screen.width, 3 * k);
				img.whitePix.color = new Color(1, 1, 1, 0.1f * nameConfirmAlpha);
				img.whitePix.rect = new Rect(0 + nameConfirmOffset.x, center_y - 340 * k + nameConfirmOffset.y, borderSize.x, borderSize.y);
				img.whitePix.Draw();
				img.whitePix.rect = new Rect(0 + nameConfirmOffset.x, center_y - 41 * k + nameConfirmOffset.y, borderSize.x, borderSize.y);
				img.whitePix.Draw();
				
				var txtSize = new Vector2(412 * k, 39 * k);
				img.nameConfirm.alpha = 0.4f * nameConfirmAlpha;
				img.nameConfirm.rect = new Rect(Screen.width / 2f - txtSize.x / 2 + nameConfirmOffset.x
								, center_y - 300 * k + nameConfirmOffset.y
								, txtSize.x, txtSize.y);
				img.nameConfirm.Draw();
				
				// Centres the name horizontally using its measured width.
				var textSize = img.scorePlayerName.style.CalcSize(new GUIContent(Globals.playerName));
				img.scorePlayerName.alpha = 0.7f * nameConfirmAlpha;
				img.scorePlayerName.position = new Vector2(Screen.width / 2f - textSize.x / 2 + nameConfirmOffset.x
								, center_y - 140 * k + nameConfirmOffset.y);
				img.scorePlayerName.fontSize = 58 * k;
				img.scorePlayerName.text = Globals.playerName;
				// The click result is ignored, because the name here is only displayed. The call
				// is kept for whatever drawing Clicked performs.
				img.scorePlayerName.Clicked();
			
				// Runs while the front-end is enabled. The returned text replaces the player name
				// on every pass, whether the keyboard was opened from the send flow or from the
				// name field (code 39). Enter gives code 999.
				Globals.playerName = keyboard.Run(Globals.playerName);
					if (keyboard.Enter())
						menuBtn = 999;
			}
		}
		
		
		//**********************************************************************************************************
		// В ИГРЕ НАЖАТИЕ КНОПКИ ESC
		//**********************************************************************************************************
		if (gameMenuEnabled)
		{
			// Pause menu shown during a run. Resume (9000) and Main menu (9001) are on the first
			// layer. The quit confirmation (Yes 9002, No 9003) fades in with quitMenuAlpha as the
			// pause layer fades out.
			btn.gameLogo.clickable = clickable;
			btn.siteLogo.clickable = clickable;
			btn.resume.clickable = clickable;
			btn.mainMenu.clickable = clickable;
			btn.yes.clickable = clickable;
			btn.no.clickable = clickable;
			img.screenGrad.alpha = alpha08 * screenGrad2Alpha;
			img.screenGrad.rect = new Rect(0, 0, Screen.width, Screen.height);
			img.screenGrad.Draw();
			
			var gameLogoMg_size = new Vector2(368 * k, 92 * k);
			btn.gameLogo.alpha = 0.2f * gameMenuAlpha;
			btn.gameLogo.maxScale = 1.0f;
			btn.gameLogo.rect = new Rect(Screen.width - gameLogoMg_size.x + logosOffset.x, center_y + 272 * k + logosOffset.y, gameLogoMg_size.x, gameLogoMg_size.y);
			if (btn.gameLogo.Clicked())
				menuBtn = 1001;
			
			var siteLogo_size = new Vector2(256 * k, 42 * k);
			btn.siteLogo.alpha = 0.5f * gameMenuAlpha;
			btn.siteLogo.rect = new Rect(27 * k + siteLogoOffset.x, center_y + 306 * k + siteLogoOffset.y, siteLogo_size.x, siteLogo_size.y);
			if (btn.siteLogo.Clicked())
				menuBtn = 1000;
			
			var pause_size = new Vector2(394 * k, 115 * k);
			img.pause.alpha = 0.3f * gameMenuAlpha;
			img.pause.rect = new Rect(center_x - pause_size.x / 2 + pauseOffset.x, center_y - 220 * k + pauseOffset.y, pause_size.x, pause_size.y);
			img.pause.Draw();
			
			var resume_size = new Vector2(190 * k, 66 * k);
			btn.resume.alpha = alpha06 * gameMenuAlpha;
			btn.resume.rect = new Rect(center_x - resume_size.x / 2 + resumeOffset.x, center_y + 20 * k + resumeOffset.y, resume_size.x, resume_size.y);
			if (btn.resume.Clicked())
				menuBtn = 9000;
			
			var mainMenu_size = new Vector2(264 * k, 66 * k);
			btn.mainMenu.alpha = alpha06 * gameMenuAlpha;
			btn.mainMenu.rect = new Rect(center_x - mainMenu_size.x / 2 + mainMenuOffset.x, center_y + 100 * k + mainMenuOffset.y, mainMenu_size.x, mainMenu_size.y);
			if (btn.mainMenu.Clicked())
				menuBtn = 9001;
				
			var quitMenu_size = new Vector2(897 * k, 96 * k);
			img.quitMainMenu.alpha = alpha05 * quitMenuAlpha;
			img.quitMainMenu.rect = new Rect(Screen.width / 2f - quitMenu_size.x / 2 + quitMenuOffset.x, center_y - 200 * k + quitMenuOffset.y, quitMenu_size.x, quitMenu_size.y);
			img.quitMainMenu.Draw();
			
			var exitLine_size = new Vector2(660 * k, 3 * k);
			img.exitLine.alpha = alpha02 * quitMenuAlpha;
			img.exitLine.rect = new Rect(Screen.width / 2f - exitLine_size.x / 2 + exitLineOffset.x, center_y - 50 * k + exitLine_size.y, exitLine_size.x, exitLine_size.y);
			img.exitLine.Draw();
			
			var borderSize = new Vector2(Screen.width, 3 * k);
			img.whitePix.color = new Color(1, 1, 1, alpha014 * quitMenuAlpha);
			img.whitePix.rect = new Rect(0, center_y - 340 * k, borderSize.x, borderSize.y);
			img.whitePix.Draw();
			img.whitePix.rect = new Rect(0, center_y + 340 * k - borderSize.y, borderSize.x, borderSize.y);
			img.whitePix.Draw();
			
			// Yes and No are drawn at 80% of their exit-panel size and placed symmetrically 165k
			// from the centre.
			var yes_size = new Vector2(204 * k * 0.8f, 120 * k * 0.8f);
			btn.yes.alpha = alpha06 * quitMenuAlpha;
			btn.yes.rect = new Rect(Screen.width / 2f - 165 * k - yes_size.x + yesOffset.x, center_y + 65 * k + yesOffset.y, yes_size.x, yes_size.y);
			if (btn.yes.Clicked())
				menuBtn = 9002;
			var no_size = new Vector2(204 * k * 0.8f, 120 * k * 0.8f);
			btn.no.alpha = alpha06 * quitMenuAlpha;
			btn.no.rect = new Rect(Screen.width / 2f + 165 * k + noOffset.x, center_y + 65 * k + noOffset.y, no_size.x, no_size.y);
			if (btn.no.Clicked())
				menuBtn = 9003;
		}
	}
	
	/// <summary>
	/// Acts on the code that OnGUI left in menuBtn, handles the Escape key, syncs the input lock
	/// with the keyboard's visibility, and finally clears menuBtn. Each branch usually pairs a Hide
	/// coroutine with no delay and a Show coroutine delayed 0.2 s, so the old panel fades over 0.25
	/// s while the new one starts shortly after.
	/// </summary>
	public void Update()
	{
		//**********************************************************************************************************
		// НАЖАТИЕ
		//**********************************************************************************************************
		if (menuBtn == 1)
		{
			// Starts a run: switches the state to game, resets and shows the timer, speeds the
			// track up, starts the level, and resumes the music if it is enabled. The menu fades
			// and stops being drawn after 0.3 s.
			Globals.gameState = State.game;
			Globals.timer.ResetTimer();
			Globals.track.StopAllCoroutines();
			Globals.track.StartCoroutine(Globals.track.SetSpeed(5.0f, 1.0f));
			Globals.levelGen.StartLevel();
			StartCoroutine(Globals.timer.Show(0.15f));
			if (Globals.music != 0)
			{
				Globals.soundtrack.StopAllCoroutines();
				Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(false, 0.3f));
			}
			
			StartCoroutine(HideMain(4.0f, 0));
			StartCoroutine(GradientFade(0, 4.0f, 0));
			StartCoroutine(MenuEnabled(false, 0.3f));
		}

		// Called on every frame. The ring eases 10% of the remaining distance per frame, so while
		// Play is held its x offset goes 10, 19, 27.1 and so on toward 100.
		if (menuBtn == 111)
			AnimRingButtons(new Vector2(100, 0));
		else
			AnimRingButtons(Vector2.zero);
			
		if (menuBtn == 2)
		{
			StartCoroutine(HideMain(4.0f, 0));
			StartCoroutine(ShowSettings(4.0f, 0.2f));
		}
		
		if (menuBtn == 3)
		{
			StartCoroutine(HideMain(4.0f, 0));
			StartCoroutine(ShowScores(4.0f, 0.2f));
			// The list is requested for whatever period is currently selected, in parallel with
			// the slide-in.
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
		}
		
		if (menuBtn == 21)
		{
			StartCoroutine(HideSettings(4.0f, 0));
			StartCoroutine(ShowMain(4.0f, 0.2f));
			Sys.SaveParameters();
		}
		
		if (menuBtn == 22)
			Sys.SetDefaultParameters();
		
		// Codes 23–29 and 2010 flip the matching setting to the other value. Only graphics changes
		// apply at once, through Sys.ChangeQuality; everything is saved when the panel is left
		// with OK or Escape.
		if (menuBtn == 23)
			Globals.controlType = 1;
		if (menuBtn == 24)
			Globals.controlType = 0;
		
		if (menuBtn == 25)
			Globals.sound = 0;
		if (menuBtn == 26)
			Globals.sound = 1;
		
		if (menuBtn == 27)
			Globals.music = 0;
		if (menuBtn == 28)
			Globals.music = 1;
		
		if (menuBtn == 29)
		{
			Globals.graphics = 0;
			Sys.ChangeQuality();
		}
		if (menuBtn == 2010)
		{
			Globals.graphics = 1;
			Sys.ChangeQuality();
		}
		
		if (menuBtn == 31)
		{
			StartCoroutine(HideScores(4.0f, 0));
			StartCoroutine(ShowMain(4.0f, 0.2f));
		}
		if (menuBtn == 32 && !btn.scoreList.period.Equals("today"))
		{
			btn.scoreList.period = "today";
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
			btn.month.isPressed = false;
			btn.allTime.isPressed = false;
		}
		if (menuBtn == 33 && !btn.scoreList.period.Equals("month"))
		{
			btn.scoreList.period = "month";
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
			btn.today.isPressed = false;
			btn.allTime.isPressed = false;
		}
		if (menuBtn == 34 && !btn.scoreList.period.Equals("alltime"))
		{
			btn.scoreList.period = "alltime";
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
			btn.today.isPressed = false;
			btn.month.isPressed = false;
		}
		
		// If Globals.nameChanged is 0, the player first confirms a name through the keyboard;
		// otherwise the score is posted at once.
		if (menuBtn == 35)
			if (Globals.nameChanged == 0)
				StartCoroutine(SendScoreAfterKeyboard());
			else
				SendScoreImmediately();
			
		if (menuBtn == 5)
			Application.OpenURL("https://www.facebook.com/examplestudio");
		if (menuBtn == 6)
			Application.OpenURL("https://twitter.com/ExampleStudio");
		if (menuBtn == 7)
			Application.OpenURL("http://vk.com/examplestudio");
		if (menuBtn == 36)
		{
			var appId = "YOUR_FACEBOOK_APP_ID";
        	// The share text embeds the best score in its formatted form.
        	StartCoroutine(Sys.ShareFacebook(appId, "http://www.studio.example", "Death Pipe", "studio.example", "I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?"));
		}
		if (menuBtn == 37)
		{
			var url = "http://twitter.com/intent/tweet";
        	// Each query value is URL-escaped separately before joining, so spaces and punctuation
        	// in the message survive.
        	var twitter_url = url + "?text=" + WWW.EscapeURL("I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?") 
        	+ "&url=" + WWW.EscapeURL("http://www.studio.example") + "&related=" + WWW.EscapeURL("@ExampleStudio") + "&lang=" + WWW.EscapeURL("en");
        	Application.OpenURL(twitter_url);
        }
        if (menuBtn == 38)
			StartCoroutine(Sys.ShareVk("http://www.studio.example", "Death Pipe", "I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?"));
		
		if (menuBtn == 39)
			StartCoroutine(keyboard.Show(0.25f));
		
		if (menuBtn == 4)
		{
			StartCoroutine(HideMain(4.0f, 0));
			StartCoroutine(ShowExit(4.0f, 0.2f));
		}
		
		if (menuBtn == 41)
			Application.Quit();
		if (menuBtn == 42)
		{
			StartCoroutine(HideExit(4.0f, 0));
			StartCoroutine(ShowMain(4.0f, 0.2f));
		}
		
		if (menuBtn == 1000)
			Application.OpenURL("http://www.studio.example");

		if (menuBtn == 1001)
			Application.OpenURL("http://studio.example/index.php?page=projects&p=deathpipe");

		// If the name band is fully shown, this Enter belongs to the send flow: the band and
		// keyboard close only for a non-empty name, and SendScoreAfterKeyboard does the posting.
		// Otherwise the keyboard was opened from the name field: a non-empty name is saved, and an
		// empty one is replaced by the stored PlayerName.
		if (menuBtn == 999)
			if (nameConfirmAlpha == 1.0f)
			{
				if (Globals.playerName.Length > 0)
				{
					StartCoroutine(HideNameConfirm(4.0f, 0));
					StartCoroutine(keyboard.Hide(0.25f));
				}
			}
			else
			{
				if (Globals.playerName.Length > 0)
					Sys.SaveName();
				else
					Globals.playerName = PlayerPrefs.GetString("PlayerName");
				StartCoroutine(keyboard.Hide(0.25f));
			}
				
		
		if (menuBtn == 321)
		{
			StartCoroutine(HideUploadingWindow(4.0f, 0));
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
		}
		if (menuBtn == 322)
			StartCoroutine(HideUploadingWindow(4.0f, 0));
		
		
		// Resume simply unpauses. Main menu swaps the pause layer for the quit confirmation.
		if (menuBtn == 9000)
			PauseGame(false);
		
		if (menuBtn == 9001)
		{
			StartCoroutine(HideGameMenu(4.0f, 0));
			StartCoroutine(ShowQuitMenuConfirm(4.0f, 0));
		}
		
		// Leaving a run: the game is stopped and scored, the pause gradient is removed at once,
		// and the pause menu stays drawn for 0.3 s while it fades. The menu gradient jumps
		// straight to full and the main panel fades back in.
		if (menuBtn == 9002)
		{
			StopGame();
			StartCoroutine(HideQuitMenuConfirm(4.0f, 0));
			StartCoroutine(GradientMenuFade(0, 0, 0));
			StartCoroutine(GameMenuEnabled(false, 0.3f));
			StartCoroutine(ShowMain(4.0f, 0.2f));
			StartCoroutine(GradientFade(1, 0, 0));
			StartCoroutine(MenuEnabled(true, 0));
		}
		
		if (menuBtn == 9003)
		{
			StartCoroutine(HideQuitMenuConfirm(4.0f, 0));
			StartCoroutine(ShowGameMenu(4.0f, 0));
		}
		
		//**********************************************************************************************************
		// НАЖАТИЕ КЛАВИШИ ESC
		//**********************************************************************************************************
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape acts on panels only when input is unlocked, and only on a panel that is fully
			// open, so a press during a transition does nothing. The front-end checks are
			// exclusive; the quit confirmation and the pause toggle are checked separately.
			if (clickable)
			{
				if (mainAlpha == 1)
				{
					StartCoroutine(HideMain(4.0f, 0));
					StartCoroutine(ShowExit(4.0f, 0.2f));
				}
				else if (settingsAlpha == 1)
				{
					StartCoroutine(HideSettings(4.0f, 0));
					StartCoroutine(ShowMain(4.0f, 0.2f));
					Sys.SaveParameters();
				}
				else if (scoreAlpha == 1)
				{
					StartCoroutine(HideScores(4.0f, 0));
					StartCoroutine(ShowMain(4.0f, 0.2f));
				}
				else if (exitAlpha == 1)
				{
					StartCoroutine(HideExit(4.0f, 0));
					StartCoroutine(ShowMain(4.0f, 0.2f));
				}
				if (quitMenuAlpha == 1)
				{
					StartCoroutine(HideQuitMenuConfirm(4.0f, 0));
					StartCoroutine(ShowGameMenu(4.0f, 0));
				}
				
				// During a run, Escape toggles pause, but only when the pause menu is fully shown
				// or fully hidden.
				if (Globals.gameState == State.game)
				{
					if (gameMenuAlpha == 1)
						PauseGame(false);
					else if (gameMenuAlpha == 0)
						PauseGame(true);
				}
			}
			
			// These run even while input is locked. That matters because a visible keyboard sets
			// clickable to false, so this is how the player backs out of name entry. Closing the
			// keyboard this way throws away the edited name and restores the stored one.
			if (nameConfirmAlpha == 1)
				StartCoroutine(HideNameConfirm(4.0f, 0));
				
			if (keyboard.Visible())
			{
				StartCoroutine(keyboard.Hide(0.25f));
				Globals.playerName = UnityEngine.PlayerPrefs.GetString("PlayerName");
			}
		}
		
		// Reacts only when visibility changes, so that on other frames the transition coroutines
		// stay in control of clickable.
		if (isKeyboard != keyboard.Visible())
		{
			isKeyboard = keyboard.Visible();
			clickable = !isKeyboard;
		}
		// Cleared on every frame, so each click is acted on once.
		menuBtn = 0;
	}
	
	/// <summary>
	/// Ends a run: returns to menu state, clears and recolours the track at menu speed, restores
	/// normal time, and hides the timer. The run's score is kept for the main panel, and the game
	/// counter, which makes that panel show it, is incremented before the score is saved.
	/// </summary>
	public void StopGame()
	{
		Globals.gameState = State.menu;
		Globals.track.StopAllCoroutines();
		Globals.track.StartCoroutine(Globals.track.SetSpeed(0.8f, 0.5f));
		Globals.track.Clear();
		Globals.track.SetDefaultColors();
		// Pushes the next colour change far ahead and restarts the colour sequence, so the next
		// run begins from the first colour.
		Globals.gameColors.nextChangeDistance = 10000;
		Globals.gameColors.nextColorPoint = 0;
		Time.timeScale = 1;
		StartCoroutine(Globals.timer.Hide(0.01f));
		menuScore = Globals.score;
		Globals.gameCounter++;
		Sys.SaveScore();
	}
	
	/// <summary>
	/// Lerps Time.timeScale from start to end over 1/timeScale real seconds. If the game state
	/// changes midway, it stops at once and forces the time scale to 0 for menu or pause, or to 1
	/// for a run.
	/// </summary>
	public IEnumerator TimeLerp(float start, float end, float timeScale)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup;
		var oldGameState = Globals.gameState;
		var forceExit = false;
		clickable = false;
		while(!flag)
		{
			// Real time is used because Time.timeScale, which this coroutine changes, would
			// otherwise distort its own clock.
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			Time.timeScale = Mathf.Lerp(start, end, val);
			
			if (Globals.gameState != oldGameState)
			{
				forceExit = true;
				flag = true;
				if (Globals.gameState == State.menu || Globals.gameState == State.pause)
				{
					print("wd");
					Time.timeScale = 0;
				}
				if (Globals.gameState == State.game)
				{
					print("wd");
					Time.timeScale = 1;
				}
			}
			
			Debug.Log(Time.timeScale);
			yield return null;
		}
	}
	
	/// <summary>
	/// Waits delay real seconds, checked once per frame, and then sets Time.timeScale to scale.
	/// </summary>
	public IEnumerator TimeScaleDelay(float scale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		while(!flag)
		{
			if (Time.realtimeSinceStartup > timer)
				flag = true;
			
			yield return null;
		}
	
		Time.timeScale = scale;
	}
	
	/// <summary>
	/// Pausing happens only when the pause menu is not already enabled: time and the track stop,
	/// the pause menu and its gradient appear, the timer hides, and the music pauses if enabled.
	/// Unpausing reverses these steps, and the pause menu is disabled 0.3 s later, once its 0.25 s
	/// fade has finished.
	/// </summary>
	public void PauseGame(bool state)
	{
		if (state)
		{
			if (!gameMenuEnabled)
			{
				Time.timeScale = 0;
				Globals.track.StopAllCoroutines();
				Globals.track.StartCoroutine(Globals.track.SetSpeed(0, 0));
				StartCoroutine(ShowGameMenu(4.0f, 0));
				StartCoroutine(GradientMenuFade(1, 4.0f, 0));
				StartCoroutine(GameMenuEnabled(true, 0));
				StartCoroutine(Globals.timer.Hide(0.2f));
				if (Globals.music != 0)
				{
					Globals.soundtrack.StopAllCoroutines();
					Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(true, 0.1f));
				}
			}
		}
		else
		{
			Time.timeScale = 1;
			Globals.track.StopAllCoroutines();
			Globals.track.StartCoroutine(Globals.track.SetSpeed(5, 0.3f));
			StartCoroutine(HideGameMenu(4.0f, 0));
			StartCoroutine(GameMenuEnabled(false, 0.3f));
			StartCoroutine(GradientMenuFade(0, 4.0f, 0));
			StartCoroutine(Globals.timer.Show(0.2f));
			if (Globals.music != 0)
			{
				Globals.soundtrack.StopAllCoroutines();
				Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(false, 0.1f));
			}
		}
	}
	
	/// <summary>
	/// Send flow when the name has not been set: opens the name band over the score panel with the
	/// keyboard, waits for Enter with a non-empty name, then posts the score and shows the upload
	/// window. Escape abandons it without posting, and Update's own Escape handling closes the band
	/// and keyboard.
	/// </summary>
	public IEnumerator SendScoreAfterKeyboard()
	{
		var flag = false;
		var skip = false;
		
		StartCoroutine(ShowNameConfirm(4.0f, 0));
		StartCoroutine(keyboard.Show(0.25f));
		while (!flag)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				skip = true;
				break;
			}
						
			// Enter on an empty name is ignored, so the loop keeps waiting.
			if (keyboard.Enter())
				if (Globals.playerName.Length > 0)
					flag = true;
			yield return null;
		}
		
		// Input stays locked once the upload window is shown; only its own OK or Cancel can
		// dismiss it.
		if (!skip)
		{
			clickable = false;
			StartCoroutine(Sys.PostScoresData());
			StartCoroutine(ShowUploadingWindow(4.0f, 0));
			StartCoroutine(keyboard.Hide(0.25f));
			Debug.Log("Scores data is sended after keyboard");
		}
	}
	
	/// <summary>
	/// Posts the score without asking for a name, and locks input behind the upload window.
	/// </summary>
	public void SendScoreImmediately()
	{
		clickable = false;
		StartCoroutine(Sys.PostScoresData());
		StartCoroutine(ShowUploadingWindow(4.0f, 0));
		Debug.Log("Scores data is sended immediately");
	}
	
	/// <summary>
	/// Waits delay real seconds, then reloads the score list for the current period.
	/// </summary>
	public IEnumerator GetScoreDelay(float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		while(!flag)
		{
			if (Time.realtimeSinceStartup > timer)
				flag = true;
			
			yield return null;
		}
		
		StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
	}
	
	/// <summary>
	/// Waits delay real seconds, then writes state into the shared game state.
	/// </summary>
	public IEnumerator SetGameState(int state, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		var oldAlpha = screenGradAlpha;
		while(!flag)
		{
			if (Time.realtimeSinceStartup > timer)
				flag = true;
			
			yield return null;
		}

		Globals.gameState = state;
	}
	
	/// <summary>
	/// Sets menuEnabled after delay real seconds. With delay 0 the loop is skipped, so the flag
	/// changes synchronously inside the StartCoroutine call, with no frame of lag.
	/// </summary>
	public IEnumerator MenuEnabled(bool state, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (delay == 0)
			flag = true;
		
		while(!flag)
		{
			if (Time.realtimeSinceStartup > timer)
				flag = true;
			
			yield return null;
		}

		menuEnabled = state;
	}
	
	/// <summary>
	/// Same timing as MenuEnabled, applied to the pause-menu flag.
	/// </summary>
	public IEnumerator GameMenuEnabled(bool state, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (delay == 0)
			flag = true;
		
		while(!flag)
		{
			if (Time.realtimeSinceStartup > timer)
				flag = true;
			
			yield return null;
		}

		gameMenuEnabled = state;
	}
	
	/// <summary>
	/// Fades the menu gradient from its current value to alpha over 1/timeScale real seconds after
	/// delay. A timeScale of 0 means the value is set immediately, with no animation.
	/// </summary>
	public IEnumerator GradientFade(float alpha, float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		var oldAlpha = screenGradAlpha;
		if (timeScale == 0)
		{
			flag = true;
			screenGradAlpha = alpha;
		}
		
		while(!flag)
		{
			// Before the delay has passed, val is negative and Lerp clamps it to 0. For example,
			// with timeScale 4 and delay 0.2 the value holds for 0.2 s and arrives at 0.45 s.
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			screenGradAlpha = Mathf.Lerp(oldAlpha, alpha, val);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Same fade as GradientFade, applied to the pause-menu gradient.
	/// </summary>
	public IEnumerator GradientMenuFade(float alpha, float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		var oldAlpha = screenGrad2Alpha;
		if (timeScale == 0)
		{
			flag = true;
			screenGrad2Alpha = alpha;
		}
		
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			screenGrad2Alpha = Mathf.Lerp(oldAlpha, alpha, val);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Moves 10% of the way toward v2 each call, so the motion settles smoothly at any rate it is
	/// called.
	/// </summary>
	public void AnimRingButtons(Vector2 v2)
	{
		ringAnimOffset = Vector2.Lerp(ringAnimOffset, v2, 0.1f);
	}

	/// <summary>
	/// The transition coroutines below share one pattern: optionally play the attached AudioSource
	/// if sound is on, lock input, then each frame compute val = (realtime − start − delay) ×
	/// timeScale and lerp alpha and offsets with it. Mathf.Lerp clamps val, so the last frame
	/// writes the exact end value, which the Escape checks for exactly 1 or 0 depend on. Finally
	/// input is unlocked.
	/// </summary>
	public IEnumerator HideMain(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		// Coroutines resume after Update, so reapplying this value each frame overrides
		// AnimRingButtons and freezes the ring where it was while the panel fades out.
		var startRingAnimOffset = ringAnimOffset;
		
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			mainAlpha = Mathf.Lerp(1f, 0f, val);
			ringAnimOffset = startRingAnimOffset;
			ringOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), val);
			socialOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 200), val);
			logosOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), val);
			mainScoreOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), val);

			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the main panel in and slides the ring, social, logo and score groups back from 200
	/// units away.
	/// </summary>
	public IEnumerator ShowMain(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		
		clickable = false;
		// Clears any leftover hold animation so that the ring appears in its resting place.
		ringAnimOffset = Vector2.zero;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			mainAlpha = Mathf.Lerp(0f, 1f, val);
			ringOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, val);
			socialOffset = Vector2.Lerp(new Vector2(0, 200), Vector2.zero, val);
			logosOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, val);
			mainScoreOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, val);
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the exit confirmation out while its title rises, its line drops slightly, and Yes and
	/// No slide apart.
	/// </summary>
	public IEnumerator HideExit(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			exitAlpha = Mathf.Lerp(1f, 0f, val);
			exitOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -200), val);
			exitLineOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 10), val);
			yesOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			noOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);

			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Reverse of HideExit: the exit confirmation fades in and its parts slide into place.
	/// </summary>
	public IEnumerator ShowExit(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			exitAlpha = Mathf.Lerp(0f, 1f, val);
			exitOffset = Vector2.Lerp(new Vector2(0, -200), Vector2.zero, val);
			exitLineOffset = Vector2.Lerp(new Vector2(0, 10), Vector2.zero, val);
			yesOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			noOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the score panel out, with each group sliding away in its own direction.
	/// </summary>
	public IEnumerator HideScores(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			scoreAlpha = Mathf.Lerp(1f, 0f, val);
			scoreListOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 400), val);
			scoreHeaderOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), val);
			scoreBackOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), val);
			scorePlayerScoreOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, -100), val);
			scoreSendOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			scoreSocialOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 100), val);

			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Reverse of HideScores: the score panel fades in and its groups slide back into place.
	/// </summary>
	public IEnumerator ShowScores(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			scoreAlpha = Mathf.Lerp(0f, 1f, val);
			scoreListOffset = Vector2.Lerp(new Vector2(0, 400), Vector2.zero, val);
			scoreHeaderOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, val);
			scoreBackOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, val);
			scorePlayerScoreOffset = Vector2.Lerp(new Vector2(100, -100), Vector2.zero, val);
			scoreSendOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			scoreSocialOffset = Vector2.Lerp(new Vector2(100, 100), Vector2.zero, val);
			yield return null;
		}
		clickable = true;
	}
	
	/// <summary>
	/// Swaps the name band back for the score panel: the score panel fades in as the band slides
	/// off to the left by a full screen width.
	/// </summary>
	public IEnumerator HideNameConfirm(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			scoreAlpha = Mathf.Lerp(0f, 1f, val);
			nameConfirmAlpha = Mathf.Lerp(1f, 0f, val);
			nameConfirmOffset = Vector2.Lerp(Vector2.zero, new Vector2(-Screen.width, 0), val);
			yield return null;
		}
		clickable = true;
	}
	
	/// <summary>
	/// Swaps the score panel for the name band: the band slides in from one screen width to the
	/// left as the score panel fades out.
	/// </summary>
	public IEnumerator ShowNameConfirm(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			scoreAlpha = Mathf.Lerp(1f, 0f, val);
			nameConfirmAlpha = Mathf.Lerp(0f, 1f, val);
			nameConfirmOffset = Vector2.Lerp(new Vector2(-Screen.width, 0), Vector2.zero, val);
			yield return null;
		}
		clickable = true;
	}
	
	/// <summary>
	/// Fades the upload window out while enlarging it to 1.5×. Once it is gone, the upload state is
	/// reset to 0 so that OnGUI stops drawing the window, and input is unlocked again.
	/// </summary>
	public IEnumerator HideUploadingWindow(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		clickableUploadWindow = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			uploadingWindowAlpha = Mathf.Lerp(1f, 0f, val);
			uploadingWindowScale = Vector2.Lerp(Vector2.one, Vector2.one * 1.5f, val);
			yield return null;
		}
		Globals.uploadingScoreState = 0;
		clickable = true;
		clickableUploadWindow = false;
	}
	
	/// <summary>
	/// Grows the upload window from zero size to full size as it fades in. Only at the end are its
	/// OK and Cancel buttons enabled; everything else stays locked.
	/// </summary>
	public IEnumerator ShowUploadingWindow(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		clickableUploadWindow = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			uploadingWindowAlpha = Mathf.Lerp(0f, 1f, val);
			uploadingWindowScale = Vector2.Lerp(Vector2.zero, Vector2.one, val);
			yield return null;
		}
		clickable = false;
		clickableUploadWindow = true;
	}
	
	/// <summary>
	/// Fades the settings panel out, with its headings, controls, slider and confirm buttons each
	/// sliding in their own direction.
	/// </summary>
	public IEnumerator HideSettings(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			settingsAlpha = Mathf.Lerp(1f, 0f, val);
			txtOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), val);
			controlOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			soundOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 50), val);
			musicOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 50), val);
			graphOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			sensOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), val);
			siteLogoOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			confirmOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), val);

			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Reverse of HideSettings: the settings panel fades in and its parts slide back into place.
	/// </summary>
	public IEnumerator ShowSettings(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			settingsAlpha = Mathf.Lerp(0f, 1f, val);
			txtOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, val);
			controlOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			soundOffset = Vector2.Lerp(new Vector2(-100, 50), Vector2.zero, val);
			musicOffset = Vector2.Lerp(new Vector2(100, 50), Vector2.zero, val);
			graphOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			sensOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, val);
			siteLogoOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			confirmOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, val);
			yield return null;
		}
		clickable = true;
	}
	
	/// <summary>
	/// Fades the pause menu out, sliding its title, Resume and Main menu buttons and the logos
	/// apart.
	/// </summary>
	public IEnumerator HideGameMenu(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			gameMenuAlpha = Mathf.Lerp(1f, 0f, val);
			pauseOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), val);
			resumeOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			mainMenuOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			logosOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			siteLogoOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Reverse of HideGameMenu: the pause menu fades in and its parts slide back into place.
	/// </summary>
	public IEnumerator ShowGameMenu(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			gameMenuAlpha = Mathf.Lerp(0f, 1f, val);
			pauseOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, val);
			resumeOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			mainMenuOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			logosOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			siteLogoOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the quit confirmation out. It shares yesOffset, noOffset and exitLineOffset with the
	/// exit panel, which is safe because the two are never shown at the same time.
	/// </summary>
	public IEnumerator HideQuitMenuConfirm(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		if (Globals.sound != 0)
			audio.Play();
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			quitMenuAlpha = Mathf.Lerp(1f, 0f, val);
			quitMenuOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), val);
			yesOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), val);
			noOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			exitLineOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), val);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the quit confirmation in. The line slides in from the left, the opposite side from
	/// where HideQuitMenuConfirm moves it.
	/// </summary>
	public IEnumerator ShowQuitMenuConfirm(float timeScale, float delay)
	{
		var flag = false;
		var timer = Time.realtimeSinceStartup + delay;
		clickable = false;
		while(!flag)
		{
			var val = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp(0f, 1f, val) == 1)
				flag = true;
			
			quitMenuAlpha = Mathf.Lerp(0f, 1f, val);
			quitMenuOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, val);
			yesOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			noOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, val);
			exitLineOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, val);
			yield return null;
		}
		clickable = true;
	}
}
