// The scene, made in code: the objects the game's scripts find and the inspector values they read.
// Behaviour is the scripts'; Globals wires its static references itself.
using System;
using System.Reflection;
using UnityEngine;

static class Scene
{
	public const float TubeRadius = 2f;
	/// <summary>
	/// Track.Update assumes this many points, lerping the point number up to 164.
	/// </summary>
	public const int PointCount = 165;
	public const float PointSpacing = 2f;
	/// <summary>
	/// Must equal the 166.667f that Track.Update uses to wrap the clip time and count points.
	/// </summary>
	public const float MotorAnimLength = 166.667f;

	// Obstacle types type01..type11: blocks as (angle, sector) pairs in degrees around the tube,
	// angle 0 being the player's place at camera pivot angle 0.
	static readonly float[][] obstacleBlocks =
	{
		new float[] { 0, 30 },
		new float[] { 0, 90, 180, 90 },
		new float[] { 0, 45, 120, 45, 240, 45 },
		new float[] { 0, 60, 90, 60, 180, 60, 270, 60 },
		new float[] { 0, 90, 90, 90 },
		new float[] { 0, 120 },
		new float[] { 0, 45, 180, 45 },
		new float[] { 0, 30, 180, 30 },
		new float[] { 0, 90, 120, 90, 240, 90 },
		new float[] { 0, 45, 90, 45, 180, 45, 270, 45 },
		new float[] { 0, 60, 120, 60 },
	};

	static readonly Shader diffuse = new Shader { name = "Diffuse" };

	public static void Build()
	{
		Font normal = new Font { name = "normal" };

		// Prefabs stay dormant under an inactive root; the scripts instantiate copies.
		Transform prefabs = Obj("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		var obstacles = new Obstacles();
		AudioClip pass = new AudioClip { name = "obstaclePass", length = 0.4f };
		for (int i = 0; i < obstacleBlocks.Length; i++)
		{
			string name = "type" + (i + 1).ToString("00");
			// Each name must match a public field on Obstacles. For a missing one GetField returns
			// null and the SetValue call throws.
			typeof(Obstacles).GetField(name).SetValue(obstacles, ObstaclePrefab(name, obstacleBlocks[i], prefabs, pass));
		}
		GameObject explosion = Obj("explosion", prefabs, typeof(ExplosionAnim));
		Rend(explosion, "explosion");
		GameObject cloudPrefab = Obj("cloud", prefabs, typeof(Cloud));
		Rend(cloudPrefab, "cloud");

		GameObject globals = Obj("Globals", null, typeof(Globals), typeof(Data), typeof(Initialization), typeof(AudioSource));
		Data data = globals.GetComponent<Data>();
		data.button = Widgets<ButtonsCollection>(normal);
		data.button.today.isPressed = true;
		data.image = Widgets<ImageCollection>(normal);
		data.design = new DesignCollection();
		data.fonts = new Fonts { normal = normal, semiBold = new Font { name = "semiBold" } };
		data.sound = new SoundCollection
		{
			crash = new AudioClip { name = "crash", length = 1.5f },
			menuSwoosh = new AudioClip { name = "menuSwoosh", length = 0.4f },
			stormTheme01 = new AudioClip { name = "stormTheme01", length = 180f },
		};
		data.obstacles = obstacles;
		data.obstacleTextures = new ObstacleTextures { cube = Texs("cube", 5), triangle = Texs("triangle", 5) };
		data.obstacleMaterials = new ObstacleMaterials { cube = Mat("obstacleCube"), triangle = Mat("obstacleTriangle") };
		// The cube and triangle entries are the same Material instances as obstacleMaterials, so a
		// shader swap in Sys.ChangeQuality reaches the obstacles too.
		data.qualityMaterials = new QualityMaterials { tube = Mat("tube"), cube = data.obstacleMaterials.cube, triangle = data.obstacleMaterials.triangle };
		data.shaders = new Shaders
		{
			tubeHigh = new Shader { name = "tubeHigh" }, tubeLow = new Shader { name = "tubeLow" },
			obstacleHigh = new Shader { name = "obstacleHigh" }, obstacleLow = new Shader { name = "obstacleLow" },
		};
		data.other = new Other { cloud = cloudPrefab, explosion = explosion };
		data.lightMaterials = new LightMaterials
		{
			themeStorm = Mats("themeStorm", 3), themeChristmas = Mats("themeChristmas", 3),
			themeBlackMetal = Mats("themeBlackMetal", 3), themeWhitePlastic = Mats("themeWhitePlastic", 3),
			oldSequenceMaterial = Mat("oldSequence"), sequenceMaterial = Mat("sequence"),
		};

		GameObject menuObj = Obj("Menu", null, typeof(Menu), typeof(AudioSource));
		menuObj.GetComponent<AudioSource>().clip = data.sound.menuSwoosh;
		var keyboard = new Keyboard
		{
			symbols = new SpecialSymbols { space = Tex("space"), backspace = Tex("backspace"), shift = Tex("shift"), enter = Tex("enter") },
			key = Tex("key"),
		};
		keyboard.style.font = normal;
		menuObj.GetComponent<Menu>().keyboard = keyboard;

		GameObject timerObj = Obj("Timer", null, typeof(Timer));
		Timer timer = timerObj.GetComponent<Timer>();
		timer.tm = Text("tm", timerObj.transform, "");
		timer.tmClone = Text("tmClone", timerObj.transform, "");
		timer.tmScore = Text("tmScore", timerObj.transform, "SCORE");
		timer.tmScoreClone = Text("tmScoreClone", timerObj.transform, "SCORE");

		Transform motor = BuildTrack();
		Transform pivot = Obj("CameraPivot", motor, typeof(CameraControl)).transform;
		// Camera and player sit on the tube wall; the camera looks along the track with its up
		// towards the tube's axis.
		GameObject cam = Obj("Main Camera", pivot, typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.localPosition = new Vector3(0, TubeRadius, 0);
		cam.transform.localEulerAngles = new Vector3(0, 0, 180);
		Transform player = Obj("Player", pivot, typeof(Player)).transform;
		player.localPosition = new Vector3(0, TubeRadius, 0);
		// −90° about X turns the projector's forward from local +Z to local +Y, the direction of
		// the wall the player stands on.
		Obj("ShadowProjector", player, typeof(Projector), typeof(ShadowProjector), typeof(ShadowOptimizer)).transform.localEulerAngles = new Vector3(-90, 0, 0);
		Rend(Obj("ShadowPlane", player, typeof(ShadowPlane)), "shadowPlane");

		Obj("LevelGenerator", null, typeof(LevelGenerator));
		GameColors colors = Obj("GameColors", null, typeof(GameColors)).GetComponent<GameColors>();
		colors.colorList = new Color[200];
		for (int i = 0; i < 200; i++)
			colors.colorList[i] = new Color(Wave(i, 0), Wave(i, 2.1), Wave(i, 4.2), 1);

		AudioSource music = Obj("Soundtrack", null, typeof(Soundtrack), typeof(AudioSource)).GetComponent<AudioSource>();
		music.clip = data.sound.stormTheme01;
		music.loop = true;

		Transform menuBG = Obj("MenuBG", null, typeof(MenuBG)).transform;
		for (int i = 0; i < 6; i++)
		{
			GameObject quad = Obj("Quad" + i, menuBG, typeof(MenuBgQuad));
			// Two columns at x = ±10 and, through integer division, three rows at y = −8, 0 and 8,
			// all 20 ahead.
			quad.transform.localPosition = new Vector3(i % 2 == 0 ? -10 : 10, (i / 2 - 1) * 8, 20);
			Rend(quad, "menuBgQuad" + i);
		}

		Obj("Fps", null, typeof(Fps), typeof(GUIText));
		GameObject cloud = Obj("Cloud", null, typeof(Cloud));
		cloud.transform.position = new Vector3(0, 10, 0);
		Rend(cloud, "cloud");
	}

	// Track with its points on a circle in the XZ plane, PointSpacing apart, each facing the
	// direction of travel; its MotorAnim clip moves the Motor along them. Returns the Motor.
	static Transform BuildTrack()
	{
		GameObject trackObj = Obj("Track", null, typeof(Track), typeof(Animation));
		// Radius of the circle whose chords between neighbouring points are PointSpacing long. A
		// chord is 2r·sin(π/n), so r = 2 / 2 / sin(π/165) ≈ 52.5.
		float loopRadius = PointSpacing / 2 / (float)Math.Sin(Math.PI / PointCount);
		var points = new Transform[PointCount];
		for (int i = 0; i < PointCount; i++)
		{
			double a = 2 * Math.PI * i / PointCount;
			points[i] = Obj("Point" + i, trackObj.transform).transform;
			points[i].localPosition = new Vector3((float)Math.Cos(a) * loopRadius, 0, (float)Math.Sin(a) * loopRadius);
			// Tangent of the circle in the direction of increasing index, so each point faces the
			// next one.
			points[i].localRotation = Quaternion.LookRotation(new Vector3(-(float)Math.Sin(a), 0, (float)Math.Cos(a)), Vector3.up);
		}
		trackObj.GetComponent<Track>().points = points;

		Transform motor = Obj("Motor").transform;
		// Time 0 sits at point 164 heading to point 0, as Track.Update counts nearestPointNumber.
		var clip = new AnimationClip { name = "MotorAnim", length = MotorAnimLength };
		clip.pose = t =>
		{
			// The −1 puts time 0 between point 164 and point 0. For example, t = 83.33 gives f =
			// 0.5·165 − 1 = 81.5, halfway from point 81 to point 82.
			float f = t / MotorAnimLength * PointCount - 1;
			int i = (int)Math.Floor(f);
			// i is −1 for the first stretch of the clip, and C# % keeps the sign, so PointCount is
			// added before wrapping.
			Transform from = points[(i + PointCount) % PointCount], to = points[(i + 1) % PointCount];
			motor.position = Vector3.Lerp(from.position, to.position, f - i);
			motor.rotation = Quaternion.Lerp(from.rotation, to.rotation, f - i);
		};
		Animation anim = trackObj.GetComponent<Animation>();
		anim.AddClip(clip, "MotorAnim");
		anim.clip = clip;
		return motor;
	}

	// An obstacle root with one block per (angle, sector): a box on the tube wall wide and deep
	// enough to cover its sector at the player's radius.
	static GameObject ObstaclePrefab(string name, float[] blocks, Transform parent, AudioClip clip)
	{
		GameObject root = Obj(name, parent, typeof(Obstacle), typeof(AudioSource));
		root.GetComponent<AudioSource>().clip = clip;
		// Values come in pairs; an odd trailing value is dropped by the integer division.
		int count = blocks.Length / 2;
		var soundPoints = new Transform[count];
		var geometry = new Renderer[count];
		for (int i = 0; i < count; i++)
		{
			Transform block = Obj("block" + i, root.transform, typeof(BoxCollider)).transform;
			block.localEulerAngles = new Vector3(0, 0, blocks[2 * i]);
			// Rotating the wall offset by the block's own angle puts the block on the wall at that
			// angle, with its up pointing away from the axis.
			block.localPosition = block.localRotation * new Vector3(0, TubeRadius, 0);
			// Half the sector in radians. The box is as wide as the chord over the sector and as
			// tall as 2·radius·(1−cos half) plus 0.4. A 90° sector gives half = π/4, width ≈ 2.83,
			// height ≈ 1.57 and depth 0.6.
			double half = blocks[2 * i + 1] * Math.PI / 360;
			block.GetComponent<BoxCollider>().size = new Vector3(
				2 * TubeRadius * (float)Math.Sin(half), 2 * TubeRadius * (1 - (float)Math.Cos(half)) + 0.4f, 0.6f);
			soundPoints[i] = block;
			geometry[i] = Rend(block.gameObject, "block");
		}
		Obstacle obstacle = root.GetComponent<Obstacle>();
		obstacle.soundPoints = soundPoints;
		obstacle.geometry = geometry;
		return root;
	}

	// Fills every widget slot of a collection with blank art named after the slot.
	static T Widgets<T>(Font font) where T : new()
	{
		var collection = new T();
		foreach (FieldInfo field in typeof(T).GetFields())
		{
			// Every field type needs a public parameterless constructor, or
			// Activator.CreateInstance throws.
			object widget = Activator.CreateInstance(field.FieldType);
			string n = field.Name;
			// Field types matching no case are stored with their constructed defaults.
			switch (widget)
			{
				case Button b: b.content.texNormal = Tex(n); b.content.texActive = Tex(n + "Active"); b.maxScale = 1.1f; break;
				case Image i: i.texture = Tex(n); break;
				case Pixel p: p.texture = Tex(n); break; // also the Indicator
				case TextLable t: t.style.font = font; break;
				case Slider s: s.bar = Tex(n + "Bar"); s.thumb = Tex(n + "Thumb"); break;
				case ScrollingList l: l.background = Tex(n); l.style.font = font; break;
			}
			field.SetValue(collection, widget);
		}
		return collection;
	}

	/// <summary>
	/// A null parent leaves the object at the scene root; components are added in the order given.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static Renderer Rend(GameObject go, string material)
	{
		var r = (Renderer)go.AddComponent(typeof(Renderer));
		r.material = Mat(material);
		return r;
	}

	static TextMesh Text(string name, Transform parent, string text)
	{
		TextMesh tm = Obj(name, parent, typeof(TextMesh)).GetComponent<TextMesh>();
		tm.text = text;
		return tm;
	}

	static Texture Tex(string name) => new Texture { name = name };
	static Material Mat(string name) => new Material { name = name, shader = diffuse };

	static Texture[] Texs(string name, int count)
	{
		var a = new Texture[count];
		for (int i = 0; i < count; i++)
			a[i] = Tex(name + (i + 1));
		return a;
	}

	static Material[] Mats(string name, int count)
	{
		var a = new Material[count];
		for (int i = 0; i < count; i++)
			a[i] = Mat(name + (i + 1));
		return a;
	}

	static float Wave(int i, double phase) => 0.5f + 0.5f * (float)Math.Sin(i * 0.7 + phase);
}
