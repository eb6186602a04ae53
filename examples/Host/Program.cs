// Host for the game on the engine stand-in (stubs/UnityEngine, not Unity): sets the screen and
// paths, hands the prefab table to Resources, creates the GameLauncher object and runs frames at
// 30 fps while it reads commands from standard input, one a line:
//   click X Y            press at X,Y (GUI pixels, y down from the top) for a frame, release
//   drag X1 Y1 X2 Y2     press at the start, move in steps, release at the end
//   key NAME[+NAME]      KeyCodes (Escape, Return, LeftControl+Z, ...) held together for one frame
//   type TEXT            text for the focused text field
//   wait N               N seconds of frames
//   alert BUTTON         the button tapped on the next native alert (e.g. Quit)
//   signin               the person is signed in to Game Center (reports still fail, no match)
//   screen               print what the last OnGUI pass drew
//   prefs                print the PlayerPrefs file
//   quit                 stop (so do the end of input and Application.Quit)
// Usage: dotnet run --project examples/Host -- Game|BLEED [--save DIR]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class GameHost
{
	const int Fps = 30;

	static int Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "Game";
		string save = null;
		for (int i = 1; i + 1 < args.Length; i++)
			if (args[i] == "--save") save = args[i + 1];
		if (mode != "Game" && mode != "BLEED")
		{
			Console.Error.WriteLine("usage: Host Game|BLEED [--save DIR]");
			return 2;
		}
		Start(mode, save);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Queue<Action> frames = new Queue<Action>();
		Stopwatch clock = Stopwatch.StartNew();
		long frame = 0;
		while (!Application.quitRequested)
		{
			while (frames.Count == 0)
			{
				string line;
				if (lines.TryTake(out line))
				{
					if (!Command(line.Trim(), frames)) return 0;
				}
				else if (lines.IsCompleted) return 0;
				else break;
			}
			if (frames.Count > 0) frames.Dequeue()();
			EngineLoop.Step(1f / Fps);
			frame++;
			int ahead = (int)(frame * 1000 / Fps - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		return 0;
	}

	/// <summary>
	/// The host's part of the start: screen, paths, the prefab table, and one GameLauncher object
	/// with the launch mode; the game's own code does the rest.
	/// </summary>
	public static void Start(string mode, string save)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Screen.width = 960;
		Screen.height = 640;
		Application.dataPath = Path.Combine(FindRepoRoot(), "Game", "Data");
		Application.persistentDataPath = Path.GetFullPath(save ?? Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game"));
		Directory.CreateDirectory(Application.persistentDataPath);
		Resources.prefabTable = PrefabTable.Build();

		GameObject launcherObject = new GameObject("GameLauncher");
		GameLauncher launcher = (GameLauncher)launcherObject.AddComponent(typeof(GameLauncher));
		launcher.launchMode = mode == "BLEED" ? LaunchModeEnum.LaunchMode_BLEED : LaunchModeEnum.LaunchMode_Game;
	}

	/// <summary>
	/// Runs commands as typed ones, without waiting for real time, on the game already started;
	/// returns false once the game or a command quits.
	/// </summary>
	public static bool Run(params string[] commands)
	{
		Queue<Action> frames = new Queue<Action>();
		foreach (string line in commands)
		{
			if (!Command(line.Trim(), frames)) return false;
			while (frames.Count > 0 && !Application.quitRequested)
			{
				frames.Dequeue()();
				EngineLoop.Step(1f / Fps);
			}
			if (Application.quitRequested) return false;
		}
		return true;
	}

	// Turns one command into the input of the coming frames; false on quit.
	static bool Command(string line, Queue<Action> frames)
	{
		string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return true;
		try
		{
			switch (p[0])
			{
				case "click":
				{
					float x = F(p[1]), y = F(p[2]);
					frames.Enqueue(() => { Input.SetMouseGui(x, y); Input.SetMouseButton(0, true); });
					frames.Enqueue(() => Input.SetMouseButton(0, false));
					break;
				}
				case "drag":
				{
					float x1 = F(p[1]), y1 = F(p[2]), x2 = F(p[3]), y2 = F(p[4]);
					const int steps = 10;
					frames.Enqueue(() => { Input.SetMouseGui(x1, y1); Input.SetMouseButton(0, true); });
					for (int i = 1; i <= steps; i++)
					{
						float t = i / (float)steps;
						frames.Enqueue(() => Input.SetMouseGui(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t));
					}
					frames.Enqueue(() => Input.SetMouseButton(0, false));
					break;
				}
				case "key":
				{
					// NAME or NAME+NAME...: the keys held together for one frame.
					KeyCode[] keys = Array.ConvertAll(p[1].Split('+'), k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true));
					frames.Enqueue(() => { foreach (KeyCode key in keys) { Input.SetKey(key, true); if (key == KeyCode.Backspace) Input.TypeText("\b"); } });
					frames.Enqueue(() => { foreach (KeyCode key in keys) Input.SetKey(key, false); });
					break;
				}
				case "type":
				{
					string text = line.Substring(line.IndexOf(' ') + 1);
					frames.Enqueue(() => Input.TypeText(text));
					break;
				}
				case "wait":
				{
					int n = (int)Math.Round(F(p[1]) * Fps);
					for (int i = 0; i < n; i++) frames.Enqueue(() => { });
					break;
				}
				case "alert":
					// The button the person taps on the next native alert (the alert stand-in shows none).
					EtceteraAndroid.nextAlertButton = line.Substring(line.IndexOf(' ') + 1);
					break;
				case "signin":
					// The person is signed in to Game Center; the stand-in still reaches no one.
					GameCenterBinding.signedIn = true;
					break;
				case "screen":
					Console.Write("--- screen ---\n" + EngineLoop.ScreenText + "--- end ---\n");
					break;
				case "prefs":
					Console.Write(File.Exists(PlayerPrefs.FilePath) ? File.ReadAllText(PlayerPrefs.FilePath) : "(no PlayerPrefs file)\n");
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("bad command: " + line);
		}
		return true;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The folder holding Game/Data, looked for upwards from here and from the program.
	static string FindRepoRoot()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Game", "Data"))) return d.FullName;
		return Directory.GetCurrentDirectory();
	}
}
