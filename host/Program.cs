// The start: builds the scene, then runs the game's frames from device commands read on standard
// input, one a line, until its end or until the game quits.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	class BadCommand : Exception { }

	static void Main()
	{
		Scene.Build();
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
		{
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0)
				continue;
			try { Run(a); }
			catch (BadCommand) { Console.WriteLine("error: bad command: " + line.Trim()); }
		}
	}

	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "wait": Frames((int)Math.Round(Number(a, 1) * 60)); break;
			case "click": Mouse(a); Input.SetMouseButton(true); Frames(1); Input.SetMouseButton(false); Frames(1); break;
			case "press": Mouse(a); Input.SetMouseButton(true); Frames(1); break;
			case "release": Input.SetMouseButton(false); Frames(1); break;
			case "key":
				KeyCode key;
				if (a.Length < 2 || !Enum.TryParse(a[1], true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
					throw new BadCommand();
				Input.PressKey(key);
				Frames(1);
				break;
			case "tilt":
				Vector3 acc = Input.acceleration;
				acc.x = Number(a, 1);
				Input.acceleration = acc;
				break;
			case "screen": Console.Write(ScreenRecord.Dump()); break;
			default: throw new BadCommand();
		}
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !PlayerLoop.quit; i++)
			PlayerLoop.RunFrame();
	}

	// Commands give top-left pixels, the engine's mousePosition counts from the bottom left.
	static void Mouse(string[] a)
	{
		Input.mousePosition = new Vector3(Number(a, 1), Screen.height - Number(a, 2), 0);
	}

	static float Number(string[] a, int i)
	{
		float v;
		if (a.Length <= i || !float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v))
			throw new BadCommand();
		return v;
	}
}
