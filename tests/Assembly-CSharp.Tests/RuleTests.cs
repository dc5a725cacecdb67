// The rules the game rests on, run in this process on the game's own classes (one class: they share
// the engine's static state), and the launch's range checks through the host.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

public class RuleTests
{
	/// <summary>
	/// Created once and shared by every test in the class.
	/// </summary>
	static GameObject off;

	// Objects under an inactive root: the player loop leaves them alone, the test calls them.
	static GameObject Off()
	{
		if (off == null)
		{
			off = new GameObject("off");
			off.SetActive(false);
		}
		// A child of an inactive root is inactive in the hierarchy, so only the test's own calls
		// run its code.
		var g = new GameObject("o");
		g.transform.parent = off.transform;
		return g;
	}

	static Data NewData()
	{
		var data = Off().AddComponent<Data>();
		// One storm material for theme 0, so code that reads the light materials of that theme
		// finds one.
		data.lightMaterials = new LightMaterials { themeStorm = new[] { new Material() } };
		Globals.data = data;
		Globals.gameTheme = 0;
		return data;
	}

	static Track NewTrack()
	{
		var track = Off().AddComponent<Track>();
		// 165 points, the length of the loop the obstacle numbering wraps on.
		track.points = Enumerable.Range(0, 165).Select(i => new GameObject("p" + i).transform).ToArray();
		foreach (var p in track.points)
			p.parent = track.transform;
		return Globals.track = track;
	}

	/// <summary>
	/// The obstacle placed under a track point; Single throws when the point has none or several.
	/// </summary>
	static Obstacle Placed(Transform point) => point.Cast<Transform>().Single().GetComponent<Obstacle>();

	/// <summary>
	/// Runs n frames of the player loop, which updates only active objects.
	/// </summary>
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
			PlayerLoop.RunFrame();
	}

	[Fact]
	public void Sys_FormatsScores_StepsAngles_ConvertsSettingsAndColours()
	{
		Assert.Equal(new[] { "0", "999", "1 000", "123 456", "1 234 567" },
			new[] { "0", "999", "1000", "123456", "1234567" }.Select(Sys.NormalizeTextScore));
		// 38 with step 5 gives 40 (nearest multiple); 370 gives 10 and -725 gives -5 (wrapped by
		// 360, sign kept); 359 with step 25 gives 350.
		Assert.Equal(new[] { 35f, 40f, -35f, 10f, -5f, 350f, 0f },
			new[] { (37f, 5f), (38f, 5f), (-37f, 5f), (370f, 5f), (-725f, 5f), (359f, 25f), (360f, 90f) }.Select(a => Sys.StepAngle(a.Item1, a.Item2)));
		// Only the positive values map to true; 0 and -1 give false.
		Assert.Equal(new[] { false, true, false, true }, new[] { 0, 1, -1, 2 }.Select(Sys.IntToBool));
		var c = Sys.RGBA(255, 255, 255, 200);
		Assert.Equal((1f, 1f, 1f, 200 / 255f), (c.r, c.g, c.b, c.a));
		c = Sys.RGBA(300, -5, 127.5f, 400);
		// Each channel is divided by 255 and clamped to 0..1: 127.5 gives 0.5, 300 gives 1, -5
		// gives 0.
		Assert.Equal((1f, 0f, 0.5f, 1f), (c.r, c.g, c.b, c.a));
	}

	[Fact]
	public void SaveScore_SavesOnlyABetterScore()
	{
		var path = Game.NewPrefs();
		// SaveScore writes to the file that PLAYERPREFS names in this process.
		Environment.SetEnvironmentVariable("PLAYERPREFS", path);
		(Globals.launchCounter, Globals.bestScore, Globals.lastSendedScore, Globals.playerName) = (3, 5000, 100, "Ann");
		foreach (var score in new[] { 5000, 4000 })
		{
			Globals.score = score;
			Sys.SaveScore();
		}
		// Neither 5000 (equal to the best) nor 4000 is better, so nothing is written.
		Assert.False(File.Exists(path));
		Globals.score = 6000;
		Sys.SaveScore();
		var prefs = Game.Prefs(path);
		// The hash signs counter 3, best 6000, sent 100 and name Ann.
		Assert.Equal(("i:6000", "s:" + Game.Hash("36000100Ann")), (prefs["PlayerBestScore"], prefs["SystemHash"]));
	}

	[Fact]
	public void GameColors_ChangeAtTheScoreThresholds()
	{
		NewData();
		NewTrack();
		var colors = Off().AddComponent<GameColors>();
		colors.colorList = new Color[200];
		colors.Start();
		// In the menu the threshold and the colour index stay at their start values, whatever the
		// score.
		Globals.gameState = State.menu;
		Globals.score = 20000;
		colors.Update();
		Assert.Equal((10000f, 0f), (colors.nextChangeDistance, colors.nextColorPoint));
		Globals.gameState = State.game;
		// 10000 does not pass the threshold, so nothing changes; each later score passes the
		// current threshold and moves it up, five changes in all.
		foreach (var (score, next) in new[] { (10000, 10000f), (10001, 25000f), (25001, 50000f), (50001, 100000f), (100001, 200000f), (200001, 300000f) })
		{
			Globals.score = score;
			colors.Update();
			Assert.Equal(next, colors.nextChangeDistance);
		}
		// The five changes move the colour index from 0 to 5.
		Assert.Equal(5f, colors.nextColorPoint);
		colors.nextColorPoint = 199;
		Globals.score = 300001;
		colors.Update(); // the 200th change takes the first colour again
		Assert.Equal(0f, colors.nextColorPoint);
	}

	[Fact]
	public void Settings_GraphicsSwapsShaders_ShowsOrHidesCloudsAndShadows()
	{
		var data = NewData();
		data.qualityMaterials = new QualityMaterials { tube = new Material(), cube = new Material(), triangle = new Material() };
		data.shaders = new Shaders { tubeHigh = new Shader(), tubeLow = new Shader(), obstacleHigh = new Shader(), obstacleLow = new Shader() };
		Globals.player = Off().AddComponent<Player>();
		var cloud = Off().AddComponent<Cloud>();
		cloud.transform.position = new Vector3(10, 10, 0);
		cloud.gameObject.AddComponent<Renderer>().material = new Material();
		var plane = Off().AddComponent<ShadowPlane>();
		plane.gameObject.AddComponent<Renderer>();
		var shadow = Off().AddComponent<ShadowProjector>();
		var projector = shadow.gameObject.AddComponent<Projector>();
		// Start runs under normal graphics before the loop changes the level.
		Globals.graphics = 1;
		cloud.Start();
		plane.Start();
		shadow.Start();
		// Low (0) against normal (1), high (2) and ultra (3), each from low.
		foreach (var graphics in new[] { 1, 0, 2, 0, 3, 0, 1 })
		{
			// Low graphics takes the low shaders; every other level takes the high ones.
			var (tube, obstacle) = graphics == 0 ? (data.shaders.tubeLow, data.shaders.obstacleLow) : (data.shaders.tubeHigh, data.shaders.obstacleHigh);
			Globals.graphics = graphics;
			// The shaders on the shared materials are swapped here; the Update calls set what is
			// shown.
			Sys.ChangeQuality();
			cloud.Update();
			plane.Update();
			shadow.Update();
			var q = data.qualityMaterials;
			Assert.True(q.tube.shader == tube && q.cube.shader == obstacle && q.triangle.shader == obstacle);
			bool on = graphics != 0; // cloud, shadow plane and shadow projector shown, or all hidden
			Assert.Equal(new[] { on, on, on }, new[] { cloud.renderer.enabled, plane.renderer.enabled, projector.enabled });
		}
	}

	[Fact]
	public void ShareTwitter_OpensTheTweetWithTheServersImage()
	{
		using var server = new Game.Server();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port); // read by the first request
		var stdout = Console.Out;
		var output = new StringWriter();
		// The game prints OpenURL to the console; the finally restores the console for later
		// tests.
		Console.SetOut(output);
		try
		{
			var share = Sys.ShareTwitter();
			// No player loop runs the coroutine, so it is stepped by hand, waiting for each
			// yielded WWW to finish.
			while (share.MoveNext())
				while (!((WWW)share.Current).isDone)
					Thread.Sleep(10);
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Equal("OpenURL http://twitter.com/intent/tweet?url=http%3A%2F%2Fscores.example%2Fimg%2Fdeathpipe.png", output.ToString().Trim());
	}

	// The generator puts an obstacle 30 points ahead of the nearest, numbered by its point; an obstacle
	// goes once the nearest point is one past it. Both wrap on the 165-point loop.
	[Fact]
	public void TrackPointNumbers_WrapAtTheLoopsEnd()
	{
		var data = NewData();
		var prefab = Off();
		// One prefab with no geometry serves as both obstacle types.
		prefab.AddComponent<Obstacle>().geometry = new Renderer[0];
		data.obstacles = new Obstacles { type01 = prefab, type08 = prefab };
		data.obstacleMaterials = new ObstacleMaterials { cube = new Material(), triangle = new Material() };
		data.obstacleTextures = new ObstacleTextures { cube = new Texture[5], triangle = new Texture[5] };
		var track = NewTrack();
		var camera = new GameObject("camera");
		camera.AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.parent = new GameObject("pivot").transform;
		camera.transform.parent.position = new Vector3(1000, 0, 0); // far from the obstacles: no sound

		var gen = Off().AddComponent<LevelGenerator>();
		gen.Start();
		Globals.gameState = State.game;
		gen.StartLevel();
		Frames(1);
		gen.Update(); // picks a pattern; obstacles follow a second later
		Frames(121);
		int Count(int point) => track.points[point].childCount;
		// Each obstacle goes 30 points ahead modulo 165: 134 gives 164, 135 gives 0, 150 gives 15.
		foreach (var (nearest, point) in new[] { (100, 130), (134, 164), (135, 0), (150, 15) })
		{
			track.nearestPointNumber = nearest;
			gen.Update();
			Assert.Equal(1, Count(point));
			Assert.Equal(point, Placed(track.points[point]).num);
		}
		// Nothing but these four obstacles was placed during the earlier frames.
		Assert.Equal(4, track.points.Sum(p => p.childCount));

		var obstacles = track.points.Where(p => p.childCount > 0).Select(Placed).ToArray();
		foreach (var o in obstacles)
			o.Start();
		// Nearest 0 is one past 164 after the wrap, so that obstacle goes; nearest 1 removes the
		// one at 0.
		foreach (var (nearest, gone) in new[] { (0, 164), (1, 0) })
		{
			track.nearestPointNumber = nearest;
			foreach (var o in obstacles)
				o.Update();
			// The point's child count is checked only after a frame has run.
			Frames(1);
			Assert.Equal(0, Count(gone));
		}
		Assert.Equal(2, Count(130) + Count(15));
		// Puts the global state back for the other tests.
		Globals.gameState = State.menu;
	}

	[Fact]
	public void Initialization_ResetsOnlySettingsOutOfRange()
	{
		string[] keys = { "SettingsControlType", "SettingsSensivity", "SettingsSound", "SettingsMusic", "SettingsGraphics" };
		string[] defaults = { "i:0", "f:0.5", "i:1", "i:1", "i:1" };
		// In the first two rows every value is out of range; in the third only the sensitivity is,
		// the rest already being defaults. The last two rows hold edge values that stay as stored
		// (null expected).
		foreach (var (stored, expected) in new[]
		{
			(new[] { "i:2", "f:1.5", "i:2", "i:-1", "i:3" }, defaults),
			(new[] { "i:-1", "f:NaN", "i:-1", "i:2", "i:-1" }, defaults),
			(new[] { "i:0", "f:-0.1", "i:1", "i:1", "i:1" }, defaults),
			(new[] { "i:1", "f:0", "i:0", "i:0", "i:0" }, null),
			(new[] { "i:1", "f:1", "i:0", "i:0", "i:0" }, null),
		})
		{
			var prefs = Game.Craft(0, 0, 0, keys.Select((k, i) => k + "\t" + stored[i]).ToArray());
			// Craft signs the file correctly, so the hash check passes and only the range checks
			// can change the settings.
			Assert.Contains("HashTest True", Game.Run(prefs, "wait 0.1"));
			Assert.Equal(expected ?? stored, keys.Select(k => Game.Prefs(prefs)[k]));
		}
	}
}
