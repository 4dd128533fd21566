/*
 * Sets up the scenes, loads the splash and then drives the game with text commands. Lines come
 * first from each file named on the command line, then from standard input. Execute turns each
 * line into EngineHost input calls followed by frame runs. Screen and Objects print text views of
 * EngineHost's current state. Scenes.Register runs first because it registers the splash scene
 * that LoadScene asks for and sets the prefs path and gateway.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the splash and plays the game by typed commands, one a
/// line, from standard input (or from the files named on the command line first).
/// Settings: GAME_GATEWAY (the score server's base URL), GAME_PREFS (the PlayerPrefs file).
/// </summary>
public static class Program
{
	const string Help = "commands: run N | wait SECONDS | click X Y | hold X Y | release | key Escape|Menu [FRAMES] | type TEXT"
		+ " | drag X0 Y0 X1 Y1 [FRAMES] | offline | online | screen | objects | help | quit";

	public static void Main(string[] args)
	{
		Scenes.Register(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt",
			Environment.GetEnvironmentVariable("GAME_GATEWAY"));
		Console.WriteLine(Help);
		EngineHost.LoadScene(ViewManager.SPLASH);
		// Files run in argument order; a quit inside a file returns from Main without reading
		// standard input.
		foreach (string file in args)
			foreach (string line in File.ReadAllLines(file))
				if (!Execute(line)) return;
		string input;
		// ReadLine gives null at the end of input, which ends the session the same way quit does.
		while ((input = Console.ReadLine()) != null)
			if (!Execute(input)) return;
	}

	/// <summary>Runs one command; false on quit.</summary>
	public static bool Execute(string line)
	{
		// Only spaces separate words, so a tab stays inside a word.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped, and the session goes on.
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		// The invariant culture makes "0.5" parse in any locale. A missing argument throws
		// IndexOutOfRangeException, which the catch below reports.
		Func<int, float> f = i => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
		try {
			switch (w[0]) {
			case "run": EngineHost.Run(w.Length > 1 ? int.Parse(w[1]) : 1); break;
			// Seconds become frames at 0.02 s each, rounded up: wait 0.05 gives 2.5, so 3 frames.
			case "wait": EngineHost.Run((int)Math.Ceiling(f(1) / 0.02f)); break;
			case "click": EngineHost.Click(f(1), f(2)); EngineHost.Run(2); break;
			case "hold": EngineHost.MouseDown(f(1), f(2)); EngineHost.Run(1); break;
			case "release": EngineHost.MouseUp(); EngineHost.Run(1); break;
			// An unknown key name throws ArgumentException from Enum.Parse, and the match is
			// case-sensitive.
			case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w.Length > 2 ? int.Parse(w[2]) : 1); EngineHost.Run(1); break;
			// The text is cut from the raw line after "type" so that inner spaces survive. A bare
			// "type" sends an empty string.
			case "type": EngineHost.TypeText(line.Trim().Substring(4).Trim()); EngineHost.Run(1); break;
			case "drag":
				// Without a count the drag takes 10 frames, and two more frames run after it.
				int frames = w.Length > 5 ? int.Parse(w[5]) : 10;
				EngineHost.Drag(f(1), f(2), f(3), f(4), frames);
				EngineHost.Run(frames + 2);
				break;
			case "offline": EngineHost.Reachability = NetworkReachability.NotReachable; break;
			case "online": EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "screen": Console.WriteLine(Screen()); break;
			case "objects": Console.WriteLine(Objects()); break;
			case "help": Console.WriteLine(Help); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command; " + Help); break;
			}
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			// Only format, index and argument errors are reported here; any other exception leaves
			// Execute and ends Main.
			Console.WriteLine("bad command: " + line + "; " + Help);
		}
		return true;
	}

	/// <summary>What a person would see and hear: the scene, the GUI, the visible sprites and the music.</summary>
	public static string Screen()
	{
		List<string> lines = new List<string> { "scene: " + EngineHost.CurrentScene + "  time: " + Time.time.ToString("0.00") };
		foreach (GuiRecord r in EngineHost.Gui)
			lines.Add("  " + (r.InWindow ? "window " : "") + r);
		foreach (GameObject go in EngineHost.Objects) {
			LinkedSpriteManager sm = (LinkedSpriteManager)go.GetComponent(typeof(LinkedSpriteManager));
			// Only objects with a LinkedSpriteManager list sprites. Hidden sprites and sprites
			// without a client are left out.
			if (sm != null)
				foreach (Sprite s in sm.sprites)
					if (!s.hidden && s.client)
						lines.Add("  sprite " + s.client.name + " at " + s.client.transform.position + " layer " + s.drawLayer
							+ (s.CurrentAnimation != null ? " anim " + s.CurrentAnimation : ""));
			AudioSource a = (AudioSource)go.GetComponent(typeof(AudioSource));
			// An AudioSource counts as music only while it is playing a clip.
			if (a != null && a.isPlaying && a.clip != null)
				lines.Add("  music " + a.clip.name + " volume " + a.volume.ToString("0.00"));
		}
		return string.Join(Environment.NewLine, lines);
	}

	public static string Objects()
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in EngineHost.Objects)
			lines.Add("  " + go.name + (go.tag != null && go.tag != "Untagged" ? " [" + go.tag + "]" : "") + " at " + go.transform.position);
		return string.Join(Environment.NewLine, lines);
	}
}
