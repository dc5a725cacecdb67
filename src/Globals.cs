/*
 * Keeps game-wide settings, scores and scene references in static fields so any script can reach
 * them. The state codes that gameState is compared against are defined here too.
 */
using System;
using UnityEngine;

[Serializable]
public class State
{
	public static int menu ;
	public static int game = 1 ;
	public static int pause = 2 ;
	public static int gameOver = 3 ;
	public static int animation = 4 ;
}

/// <summary>
/// Static shared state; references here are null until Awake assigns them, so reading them earlier
/// throws.
/// </summary>
[Serializable]
public class Globals : MonoBehaviour
{
	public static Data data;
	public static Timer timer;
	public static Track track ;
	public static Menu menu ;
	public static LevelGenerator levelGen ;
	public static MenuBG menuBG ;
	public static GameColors gameColors ;
	public static Player player ;
	
	public static int gameTheme ;
	public static Color lightColor ;
	
	public static int gameState ;
	
	public static int uploadingScoreState ;
	
	public static float motorSpeed ;
	public static Camera menuCamera ;
	
	public static int score ;
	public static float lastScore ;
	
	public static AudioSource mainAudioSource ;
	public static AudioSource musicTheme ;
	
	public static Soundtrack soundtrack ;
	
	public static int gameCounter ;
	
	public static string defaultPlayerName ;
	public static int defaultControlType ;
	public static float defaultSensivity ;
	public static int defaultSound ;
	public static int defaultMusic ;
	public static int defaultGraphics ;
	public static int launchCounter ;
	
	public static int bestScore ;
	public static int lastSendedScore ;
	public static string playerName ;
	public static int nameChanged ;
	
	public static int controlType ;
	public static float sensivity ;
	public static int sound ;
	public static int music ;
	public static int graphics ;
	
	public static string regHash;

	/// <summary>
	/// Awake runs before Start on objects loaded with the scene, which lets Start methods elsewhere
	/// read these references. FindObjectOfType returns an active instance of the type or null when
	/// none exists. musicTheme dereferences soundtrack, so a scene without a Soundtrack throws
	/// here.
	/// </summary>
	public virtual void Awake()
	{
		data = (Data)GetComponent(typeof(Data));
		timer = (Timer)FindObjectOfType(typeof(Timer));
		track = (Track)FindObjectOfType(typeof(Track));
		menu = (Menu)FindObjectOfType(typeof(Menu));
		levelGen = (LevelGenerator)FindObjectOfType(typeof(LevelGenerator));
		menuBG = (MenuBG)FindObjectOfType(typeof(MenuBG));
		gameColors = (GameColors)FindObjectOfType(typeof(GameColors));
		player = (Player)FindObjectOfType(typeof(Player));
		soundtrack = (Soundtrack)FindObjectOfType(typeof(Soundtrack));
		// Camera.main is the enabled camera tagged MainCamera. CameraControl's neighbours
		// ButtonEmpty and its Push method aim rays and rotations from this camera.
		menuCamera = Camera.main;
		mainAudioSource = audio;
		musicTheme = soundtrack.audio;
	}
	
	
	public virtual void Update()
	{
	}
}
