/*
 * Plain serializable containers that group the assets and UI controls Data exposes in the
 * inspector. They are not MonoBehaviours, so each appears as a nested group under Data. Their
 * fields are filled in the inspector rather than in code.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonsCollection
{
	public ButtonPlay play;
	
	public Button settings;
	public Button scores;
	public Button exit;

	public Button twitter;
	public Button facebook;
	public Button vkontakte;
	public Button siteLogo;
	
	public Button gameLogo;

	public Button tilt;
	public Button touch;

	public Button soundOn;
	public Button soundOff;

	public Button musicOn;
	public Button musicOff;

	public Button graphicsHigh;
	public Button graphicsLow;

	public Button ok;
	public Button cancel;

	public Button okWhite;
	public Button cancelWhite;

	public Button defaultBtn;

	public Button yes;
	public Button no;

	public Switcher today;
	public Switcher month;
	public Switcher allTime;

	public Button send;
	public Button sendDisabled;

	public Button back;

	public Button resume;
	public Button mainMenu;

	public Slider sensSlider;

	public ScrollingList scoreList;
}

[Serializable]
public class ImageCollection
{
	public Pixel whitePix;
	public Image blackPix;
	public Image screenGrad;

	public Image controls;
	public Image audio;
	public Image graphics;

	public Image sensivity;

	public Image gameLogo;
	public Image siteLogo;

	public Image scoreListBorder;
	public Image scoreHeader;

	public Image yourBestScore;

	public Image share;

	public TextLable mainScore;
	public Image bestScore;

	public TextLable mainBest;

	public PlayerNameField scorePlayerName;
	public TextLable label;
	public Image sendDisabled;

	public Image nameConfirm;
	public Image nameConfirmBg;

	public Indicator sendIndicator;

	public Image uploadingWindow;
	public Image uploading;
	public Image uploadingComp;
	public Image uploadingFail;

	public Image yourScore;

	public Image score;

	public Image name;

	public Image best;
	public Image last;

	public Image followUs;

	public Image pause;
	public Image quitMainMenu;
	public Image exit;
	public Image exitBlur;
	public Image exitLine;
}

[Serializable]
public class DesignCollection
{
}

[Serializable]
public class Fonts
{
	public Font normal;
	public Font semiBold;
}

[Serializable]
public class SoundCollection
{
	public AudioClip crash ;
	public AudioClip menuSwoosh ;

	public AudioClip stormTheme01 ;
}

[Serializable]
public class Obstacles
{
	public GameObject type01;
	public GameObject type02;
	public GameObject type03;
	public GameObject type04;
	public GameObject type05;
	public GameObject type06;
	public GameObject type07;
	public GameObject type08;
	public GameObject type09;
	public GameObject type10;
	public GameObject type11;
}

[Serializable]
public class ObstacleTextures
{
	public Texture[] cube;
	public Texture[] triangle;
}

[Serializable]
public class ObstacleMaterials
{
	public Material cube;
	public Material triangle;
}

[Serializable]
public class Other
{
	public GameObject cloud ;
	public GameObject explosion ;
}

[Serializable]
public class LightMaterials
{
	public Material[] themeStorm;
	public Material[] themeChristmas;
	public Material[] themeBlackMetal;
	public Material[] themeWhitePlastic;

	public Material oldSequenceMaterial;
	public Material sequenceMaterial;
}

[Serializable]
public class QualityMaterials
{
	public Material tube;

	public Material cube;
	public Material triangle;
}

[Serializable]
public class Shaders
{
	public Shader tubeHigh;
	public Shader tubeLow;

	public Shader obstacleHigh;
	public Shader obstacleLow;
}
