// One test per thing the game offers, played through the host as a player would.
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class PlayTests
{
	/// <summary>
	/// Russian locale for LANG; the start panel and share tests that expect a vkontakte button or a
	/// VK dialog run under it.
	/// </summary>
	const string Ru = "ru_RU.UTF-8";

	/// <summary>
	/// Formats a score the way the screen prints it: invariant N0 groups thousands with commas,
	/// which become spaces, so 1234567 gives "1 234 567".
	/// </summary>
	static string Points(int score) => score.ToString("N0", CultureInfo.InvariantCulture).Replace(',', ' ');
	/// <summary>
	/// Inverse of Points: drops the group spaces, so "12 345" gives 12345.
	/// </summary>
	static int Score(string text) => int.Parse(text.Replace(" ", ""));
	/// <summary>
	/// Prefs values carry a type prefix such as "i:", "f:" or "s:"; [2..] drops it, so "i:5000"
	/// gives 5000.
	/// </summary>
	static int Best(string prefs) => int.Parse(Game.Prefs(prefs)["PlayerBestScore"][2..]);
	/// <summary>
	/// The five settings' typed values in a fixed order (control type, sensitivity, sound, music,
	/// graphics), which the settings assertions rely on.
	/// </summary>
	static string[] Settings(string prefs) => new[] { "SettingsControlType", "SettingsSensivity", "SettingsSound", "SettingsMusic", "SettingsGraphics" }
		.Select(k => Game.Prefs(prefs)[k]).ToArray();
	/// <summary>
	/// [8..] drops the eight characters of "OpenURL " and leaves the address the game opened.
	/// </summary>
	static string[] Urls(string output) => output.Split('\n').Where(l => l.StartsWith("OpenURL ")).Select(l => l[8..]).ToArray();

	/// <summary>
	/// One second of game time lets the start panel appear before the first dump; the caller owns
	/// and disposes the returned Game.
	/// </summary>
	static Game Menu(string prefs, int proxy = 0, string lang = "en_US.UTF-8")
	{
		var g = new Game(prefs, proxy, lang);
		g.Send("wait 1").Screen();
		return g;
	}

	// Opens a panel from the current screen and looks at it.
	static Game Open(Game g, string button, double wait = 1)
	{
		// Click takes its coordinates from the previous dump, so a screen must already have been
		// taken; invariant formatting keeps "0.5" from becoming "0,5" in the command.
		g.Click(button).Send("wait " + wait.ToString(CultureInfo.InvariantCulture)).Screen();
		return g;
	}

	[Fact]
	public void Launch_FirstStartWritesDefaults_NextCountsLaunch_TamperedScoreIsReset()
	{
		// A path to a file that does not exist yet, so the game takes its first-start path.
		var prefs = Game.NewPrefs();
		Assert.Contains("FirstStart", Game.Run(prefs, "wait 0.1"));
		// Craft(0) writes the expected defaults: counter 1, both scores 0, name Player, and the
		// hash of "100Player".
		var defaults = File.ReadAllLines(Game.Craft(0)).ToDictionary(l => l.Split('\t')[0], l => l.Split('\t')[1]);
		Assert.Equal(defaults, Game.Prefs(prefs));

		// A second launch raises the counter to 2 and signs "2", "0", "0" and "Player" together,
		// giving "200Player".
		Assert.Contains("HashTest True", Game.Run(prefs, "wait 0.1"));
		Assert.Equal("i:2", Game.Prefs(prefs)["SystemCounter"]);
		Assert.Equal("s:" + Game.Hash("200Player"), Game.Prefs(prefs)["SystemHash"]);

		// Raising the best score without changing the hash makes the hash check fail; music is
		// also switched off to show that settings outlive the reset.
		File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("PlayerBestScore\ti:0", "PlayerBestScore\ti:99999")
			.Replace("SettingsMusic\ti:1", "SettingsMusic\ti:0"));
		Assert.DoesNotContain("HashTest True", Game.Run(prefs, "wait 0.1"));
		var reset = Game.Prefs(prefs);
		// The failed check resets counter and best score and signs the reset values again.
		Assert.Equal(("i:1", "i:0", "s:" + Game.Hash("100Player")), (reset["SystemCounter"], reset["PlayerBestScore"], reset["SystemHash"]));
		Assert.Equal("i:0", reset["SettingsMusic"]); // settings are kept
	}

	[Fact]
	public void StartPanel_ListsItsButtonsAndOpensItsLinks()
	{
		using var g = Menu(Game.NewPrefs(), lang: Ru);
		foreach (var name in new[] { "play", "settings", "scores", "exit", "gameLogo", "siteLogo", "followUs", "facebook", "twitter", "vkontakte" })
			Assert.True(g.Shows(name), name);
		// Each click only sends a command; the opened URLs are read after End closes the input and
		// drains the output.
		foreach (var name in new[] { "facebook", "twitter", "vkontakte", "gameLogo", "siteLogo" })
			g.Click(name);
		Assert.Equal(new[] { "https://www.facebook.com/examplestudio", "https://twitter.com/ExampleStudio", "http://vk.com/examplestudio",
			"http://studio.example/index.php?page=projects&p=deathpipe", "http://www.studio.example" }, Urls(g.Send("wait 0.1").End()));
	}

	[Fact]
	public void Run_CountsTheScore_GeneratesObstacles_SteersByTilt()
	{
		using var g = Menu(Game.NewPrefs());
		Open(g, "play", 0.5);
		// Once the run has started, the start panel's play button no longer counts as visible.
		Assert.False(g.Shows("play"));
		// tm is the TextMesh that shows the running score.
		int before = Score(g.Mesh("tm"));
		// Half a second of tilt turns the camera pivot by 162 degrees. Ended from the pause menu
		// (before the first obstacle, due after 2.1 s), the autopilot turns it back at half a degree a
		// frame, over 5 s, and prints "HUI" when level: at once had the tilt not turned it.
		g.Send("tilt 0.5; wait 0.5; tilt 0; key Escape; wait 0.5").Screen();
		// The half second of play before the pause added points.
		Assert.True(Score(g.Mesh("tm")) > before, g.Mesh("tm"));
		Open(g, "mainMenu", 0.5).Click("yes");
		// Output lines from this index on belong to the return to the menu.
		int back = g.Read;
		// Eight one-second steps outlast the five-second turn back, and each screen dump ends with
		// one guitext line.
		var lines = g.Send(string.Concat(Enumerable.Repeat("wait 1; screen; ", 8))).End().Split('\n').ToList();
		Assert.Contains(lines, l => l is "16" or "17" or "18"); // the generator's first pattern of obstacles
		int level = lines.IndexOf("HUI");
		Assert.True(level > back, "no HUI after the run");
		// Four or more dumps before HUI means the pivot took at least four seconds to level, which
		// only happens if the tilt turned it.
		Assert.True(lines.Skip(back).Take(level - back).Count(l => l.StartsWith("guitext")) >= 4, "the tilt did not turn the camera");
	}

	[Fact]
	public void Crash_EndsTheRun_SavesTheBestScore_StartPanelShowsIt()
	{
		var prefs = Game.NewPrefs();
		using (var g = Menu(prefs))
		{
			Open(g, "play", 60); // by the scene's design a run left alone crashes within seconds
			// The crash prints these two lines one after the other.
			Assert.Contains("Play crash\nGameOver", g.Out);
			int best = Best(prefs);
			Assert.True(best > 1000, "best " + best);
			Assert.True(g.Shows("play") && g.Shows("score"));
			// A fresh dump is needed because the lines are counted in it; both texts use the same
			// grouping as Points.
			Assert.Equal(2, g.Screen().Count(l => l.StartsWith($"text \"{Points(best)}\""))); // this run's score and the best
			// The hash signs counter 1, the new best, sent 0 and the name.
			Assert.Equal("s:" + Game.Hash($"1{best}0Player"), Game.Prefs(prefs)["SystemHash"]);
		}
		// Relaunching on the same file shows the saved hash still checks and the start panel shows
		// the best score.
		using var next = Menu(prefs);
		Assert.Contains("HashTest True", next.Out);
		Assert.True(next.Shows("bestScore") && next.Shows(Points(Best(prefs))));
	}

	[Fact]
	public void Pause_StopsTime_ResumeGoesOn_MainMenuAsksYesOrNo()
	{
		var prefs = Game.NewPrefs();
		using var g = Menu(prefs);
		// Escape 0.8 s into the run opens the pause menu.
		g.Click("play").Send("wait 0.8; key Escape; wait 0.5").Screen();
		Assert.True(g.Shows("pause") && g.Shows("resume") && g.Shows("mainMenu"));
		var frozen = g.Mesh("tm");
		// Two seconds while paused leave the score text unchanged.
		g.Send("wait 2").Screen();
		Assert.Equal(frozen, g.Mesh("tm"));

		Open(g, "resume", 0.4);
		Assert.False(g.Shows("pause"));
		// The lower bound shows the score moved again; the upper bound shows it went on from the
		// frozen value and did not jump.
		Assert.InRange(Score(g.Mesh("tm")), Score(frozen) + 1, Score(frozen) + 1000); // goes on from where it stopped

		g.Send("key Escape; wait 0.5").Screen();
		Open(g, "mainMenu", 0.5);
		// The yes/no prompt replaces the pause buttons.
		Assert.True(g.Shows("quitMainMenu") && g.Shows("yes") && g.Shows("no") && !g.Shows("resume"));
		Open(g, "no", 0.5);
		Assert.True(g.Shows("resume") && !g.Shows("quitMainMenu"));
		Open(g, "mainMenu", 0.5);
		Open(g, "yes");
		Assert.True(g.Shows("play") && !g.Shows("pause"));
		int best = Best(prefs);
		// Leaving through the pause menu still saves the score, shown as the best on the start
		// panel.
		Assert.True(best > 0 && g.Shows(Points(best)), "score not saved: " + best);
		// No GameOver is printed, because the run did not crash.
		Assert.DoesNotContain("GameOver", g.Out);
	}

	[Fact]
	public void Settings_TogglesAndSliderSavedByOk_DefaultRestores()
	{
		var prefs = Game.NewPrefs();
		using var g = Open(Menu(prefs), "settings");
		// Each click switches one setting from its default to the other choice.
		foreach (var name in new[] { "tilt", "soundOn", "musicOn", "graphicsHigh" })
			g.Click(name);
		var bar = g.Box("sensSliderBar");
		// Pressing one pixel left of the bar's right end (centre x plus half the width, minus one)
		// sets sensitivity to its top value, saved as f:1.
		g.Send($"press {bar[0] + bar[2] / 2 - 1} {bar[1]}; release; wait 0.2").Screen();
		Assert.True(g.Shows("touch") && g.Shows("soundOff") && g.Shows("musicOff") && g.Shows("graphicsLow") && !g.Shows("tilt"));
		Open(g, "ok");
		// The file holds the new values only after ok.
		Assert.Equal(new[] { "i:1", "f:1", "i:0", "i:0", "i:0" }, Settings(prefs));

		Open(g, "settings");
		// defaultBtn restores the default choices on the panel; ok saves them again.
		Open(g, "defaultBtn", 0.2);
		Assert.True(g.Shows("tilt") && g.Shows("soundOn") && g.Shows("musicOn") && g.Shows("graphicsHigh"));
		Open(g, "ok");
		Assert.Equal(new[] { "i:0", "f:0.5", "i:1", "i:1", "i:1" }, Settings(prefs));
	}

	[Fact]
	public void ScoreTable_ShowsRowsForEachPeriod_OrConnectionError()
	{
		using var server = new Game.Server();
		server.Add("alice", 9000);
		using var g = Open(Menu(Game.NewPrefs(), server.Port), "scores");
		Assert.True(g.Shows("1  alice  9000"));
		// Each period fetches again: the row added meanwhile shows first.
		foreach (var (period, name, score) in new[] { ("month", "bob", 12000), ("allTime", "carol", 15000), ("today", "dave", 20000) })
		{
			// Each new score is higher than all before it, so it ranks first.
			server.Add(name, score);
			// The frame that asks shows the message, the next one the answer.
			Open(g, period, 0.02);
			// The 0.02 s wait catches the frame that asks: the loading message has replaced the
			// old rows.
			Assert.True(g.Shows("Loading...") && !g.Shows("1  alice  9000"), period);
			g.Send("wait 0.5").Screen();
			Assert.True(g.Shows($"1  {name}  {score}"), period);
		}
		// Three higher scores were added, so alice drops to fourth.
		Assert.True(g.Shows("4  alice  9000"));

		// Nothing listens on a free port, so the game's requests through that proxy fail.
		using var down = Open(Menu(Game.NewPrefs(), Game.FreePort()), "scores");
		Assert.True(down.Shows("Connection Error"));
	}

	[Fact]
	public void Upload_AsksForANameFirst_Succeeds_OrFails()
	{
		using var server = new Game.Server();
		// Best 5000, never sent, name never changed.
		var prefs = Game.Craft(5000);
		using (var g = Open(Open(Menu(prefs, server.Port), "scores"), "send"))
		{
			// A player who never changed the default name is asked for one before the upload.
			Assert.True(g.Shows("nameConfirm") && !g.Shows("uploadingWindow"));
			g.Click("q");
			Open(g, "enter");
			Assert.True(g.Shows("uploadingComp"));
			// After the upload the sent score equals the best, and the name is saved with the
			// added q.
			Assert.Equal(("i:5000", "s:Playerq"), (Game.Prefs(prefs)["PlayerLastSendedScore"], Game.Prefs(prefs)["PlayerName"]));
			Open(g, "okWhite");
			// Sending is disabled because the best score has already been sent.
			Assert.True(g.Shows("1  Playerq  5000") && g.Shows("sendDisabled") && !g.Shows("uploadingWindow"));
		}
		// Named before: sent at once; the server is down.
		var named = Game.Craft(5000, named: 1);
		// named: 1 skips the name prompt, so the upload starts at once and fails.
		using var f = Open(Open(Menu(named, Game.FreePort()), "scores"), "send");
		Assert.True(f.Shows("uploadingFail") && !f.Shows("nameConfirm"));
		Open(f, "cancelWhite");
		Assert.True(f.Shows("send") && !f.Shows("uploadingWindow"));
		// A failed upload leaves the sent score at 0.
		Assert.Equal("i:0", Game.Prefs(named)["PlayerLastSendedScore"]);
	}

	[Fact]
	public void PlayerName_KeysAndEnterSave_EmptyRestores_EscapeCancels()
	{
		var prefs = Game.NewPrefs();
		using (var g = Open(Open(Menu(prefs), "scores"), "Player", 0.5))
		{
			g.Click("a").Click("b");
			Open(g, "enter", 0.5);
			Assert.True(g.Shows("Playerab"));
			// Enter saves the name and marks it as changed.
			Assert.Equal(("s:Playerab", "i:1"), (Game.Prefs(prefs)["PlayerName"], Game.Prefs(prefs)["NameChanged"]));

			Open(g, "Playerab", 0.5);
			// Eight backspaces clear all of "Playerab"; entering the empty name keeps the previous
			// one.
			for (int i = 0; i < 8; i++)
				g.Click("backspace");
			Open(g, "enter", 0.5);
			Assert.True(g.Shows("Playerab"));

			Open(g, "Playerab", 0.5);
			g.Click("z").Send("wait 0.2").Screen();
			Assert.True(g.Shows("Playerabz"));
			// Escape drops the unsaved z and closes the prompt.
			g.Send("key Escape; wait 0.5").Screen();
			Assert.True(g.Shows("Playerab") && !g.Shows("nameConfirm"));
		}
		Assert.Equal("s:Playerab", Game.Prefs(prefs)["PlayerName"]);
		// The rename signed the hash again, so the next launch still passes the check.
		Assert.Contains("HashTest True", Game.Run(prefs, "wait 0.1"));
	}

	[Fact]
	public void Share_OpensTheThreeDialogsWithTheServersImage()
	{
		using var server = new Game.Server();
		using var g = Open(Menu(Game.Craft(5000), server.Port, Ru), "scores");
		foreach (var name in new[] { "facebook", "twitter", "vkontakte" })
			g.Click(name);
		var urls = Urls(g.Send("wait 0.1").End());
		// The image address the server returns, URL-encoded inside the Facebook and VK dialog
		// links.
		const string image = "http%3A%2F%2Fscores.example%2Fimg%2Fdeathpipe.png";
		Assert.Equal(3, urls.Length);
		Assert.StartsWith("http://www.facebook.com/dialog/feed?app_id=", urls[0]);
		Assert.Contains("&picture=" + image, urls[0]);
		// The tweet text carries the best score grouped with spaces, and each space is encoded as
		// '+'.
		Assert.StartsWith("http://twitter.com/intent/tweet?text=I+scored+5+000+points", urls[1]);
		Assert.StartsWith("http://vk.com/share.php?url=", urls[2]);
		Assert.Contains("&image=" + image, urls[2]);
	}

	[Fact]
	public void Exit_NoReturns_YesQuits()
	{
		using var g = Open(Menu(Game.NewPrefs()), "exit");
		Assert.True(g.Shows("yes") && g.Shows("no") && !g.Shows("play"));
		Open(g, "no");
		Assert.True(g.Shows("play") && !g.Shows("yes"));
		Open(g, "exit");
		// After yes, the wait and screen commands may find the game already gone.
		g.Click("yes").Send("wait 1; screen");
		// Quit is the last line the host prints.
		Assert.EndsWith("\nQuit", g.End());
	}
}
