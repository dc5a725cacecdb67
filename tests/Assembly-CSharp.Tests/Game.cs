// Drives the built host as a process: device commands in, printed lines out; plus the score server
// stand-in and the PlayerPrefs file the game keeps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

sealed class Game : IDisposable
{
	static readonly string Bin = Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
	// bin/<Configuration>/net10.0: the host and the server are built alongside in the same configuration.
	static readonly string Config = Path.GetFileName(Path.GetDirectoryName(Bin));
	static readonly string Repo = FindRepo(Bin);
	static readonly string Tmp = Directory.CreateTempSubdirectory("pipe-tests").FullName;
	static readonly Regex Item = new Regex(@"^(?:texture (\S+?)(?:Active)?|text ""(.*)"") center (\S+) (\S+) size (\S+) (\S+) alpha (\S+)$");

	static Game() => AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Tmp, true);

	readonly Process p;
	readonly List<string> output = new List<string>();
	List<string> dump = new List<string>();

	// proxy: the port the game's requests go to (0: none); lang: LANG, "ru..." for the Russian menu.
	public Game(string prefs, int proxy = 0, string lang = "en_US.UTF-8")
	{
		p = Start("host", "Host", "", psi =>
		{
			psi.Environment["PLAYERPREFS"] = prefs;
			psi.Environment["LANG"] = lang;
			foreach (var k in new[] { "HTTP_PROXY", "all_proxy", "ALL_PROXY", "no_proxy", "NO_PROXY" })
				psi.Environment.Remove(k);
			psi.Environment["http_proxy"] = proxy == 0 ? "" : "http://127.0.0.1:" + proxy;
		});
	}

	static Process Start(string folder, string name, string args, Action<ProcessStartInfo> env = null)
	{
		var psi = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Repo, folder, "bin", Config, "net10.0", name + ".dll")}\" {args}")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		env?.Invoke(psi);
		var proc = Process.Start(psi);
		proc.ErrorDataReceived += (s, e) => { };
		proc.BeginErrorReadLine();
		return proc;
	}

	static string FindRepo(string dir)
	{
		while (!Directory.Exists(Path.Combine(dir, ".ci")) && !File.Exists(Path.Combine(dir, "README.md")))
			dir = Path.GetDirectoryName(dir) ?? throw new InvalidOperationException("repository not found");
		return dir;
	}

	// Commands separated by ';'.
	public Game Send(string commands)
	{
		try
		{
			foreach (var c in commands.Split(';'))
				p.StandardInput.WriteLine(c.Trim());
			p.StandardInput.Flush();
		}
		catch (IOException) { } // the game has quit
		return this;
	}

	static string Line(StreamReader r)
	{
		var t = r.ReadLineAsync();
		return t.Wait(30000) ? t.Result : null;
	}

	// Reads printed lines until one contains text; false at the end of output.
	public bool Until(string text)
	{
		string l;
		while ((l = Line(p.StandardOutput)) != null)
		{
			output.Add(l);
			if (l.Contains(text))
				return true;
		}
		return false;
	}

	// The `screen` dump (it ends with the Fps GUIText), kept for Shows and Click.
	public List<string> Screen()
	{
		int from = output.Count;
		Send("screen");
		Assert.True(Until("guitext "), Out);
		return dump = output.Skip(from).ToList();
	}

	Match Find(string name) => dump.Select(l => Item.Match(l)).LastOrDefault(m => m.Success
		&& m.Groups[1].Value + m.Groups[2].Value == name && float.Parse(m.Groups[7].Value, CultureInfo.InvariantCulture) > 0);

	// Whether the last screen drew a texture (or its Active state) or a text of that name, visibly.
	public bool Shows(string name) => Find(name) != null;

	public Game Click(string name)
	{
		var m = Find(name);
		Assert.True(m != null, name + " is not on screen:\n" + string.Join("\n", dump));
		return Send($"click {m.Groups[3]} {m.Groups[4]}");
	}

	// Centre x, y and size w, h of a visible item in the last screen.
	public float[] Box(string name) => Enumerable.Range(3, 4).Select(i => float.Parse(Find(name).Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();

	// Text of a TextMesh in the last screen.
	public string Mesh(string name) => dump.Select(l => Regex.Match(l, $"^textmesh {name} \"(.*)\"")).Last(m => m.Success).Groups[1].Value;

	public string Out => string.Join("\n", output);
	public int Read => output.Count; // lines read so far

	// Closes the input and returns everything printed.
	public string End()
	{
		try { p.StandardInput.Close(); } catch (IOException) { }
		string l;
		while ((l = Line(p.StandardOutput)) != null)
			output.Add(l);
		p.WaitForExit(30000);
		return Out;
	}

	public void Dispose()
	{
		try { p.Kill(true); } catch (InvalidOperationException) { }
		p.Dispose();
	}

	// One launch with these commands; everything printed.
	public static string Run(string prefs, string commands, int proxy = 0)
	{
		using var g = new Game(prefs, proxy);
		return g.Send(commands).End();
	}

	public static string NewPrefs() => Path.Combine(Tmp, Guid.NewGuid() + ".txt");

	public static Dictionary<string, string> Prefs(string path) => File.ReadAllLines(path).Where(l => l.Contains('\t'))
		.ToDictionary(l => l[..l.IndexOf('\t')], l => l[(l.IndexOf('\t') + 1)..]);

	public static string Hash(string fields) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(
		Encoding.UTF8.GetBytes(fields + "REG_SECRET_PLACEHOLDER"))).ToLowerInvariant();

	// A saved game as the game writes it, with a matching hash; extra "Key\tt:value" lines override.
	public static string Craft(int best, int sent = 0, int named = 0, params string[] extra)
	{
		var path = NewPrefs();
		File.WriteAllLines(path, new[] { "SystemCounter\ti:1", $"PlayerBestScore\ti:{best}", $"PlayerLastSendedScore\ti:{sent}",
			"PlayerName\ts:Player", $"NameChanged\ti:{named}", "SystemHash\ts:" + Hash($"1{best}{sent}Player"), "SettingsControlType\ti:0",
			"SettingsSensivity\tf:0.5", "SettingsSound\ti:1", "SettingsMusic\ti:1", "SettingsGraphics\ti:1" }.Concat(extra));
		return path;
	}

	public static int FreePort()
	{
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	// The score server stand-in on a free port.
	public sealed class Server : IDisposable
	{
		public readonly int Port = FreePort();
		readonly Process p;

		public Server()
		{
			p = Start("stubs/ScoreServer", "ScoreServer", Port.ToString());
			Assert.Contains("listening", Line(p.StandardOutput));
		}

		public void Add(string name, int score)
		{
			using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
			http.GetStringAsync($"http://127.0.0.1:{Port}/adduserstats.php?game=deathpipe&name={name}&score={score}").Wait();
		}

		public void Dispose()
		{
			try { p.Kill(true); } catch (InvalidOperationException) { }
			p.Dispose();
		}
	}
}
