// The host's part: starts the scene (Scene.cs), steps frames at the engine stand-in's fixed time
// step and takes typed commands from standard input, one a line (see README), printing what
// happens: log lines, sounds, texts shown, game states, input schemes, the cursor and levels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using TorvoLor.Framework;

/// <summary>
/// Runs the example as a text loop: Scene.Start builds the scene, then each input line's first word
/// picks a command. Commands that press keys, pad buttons or the pointer step one frame through
/// Frame, which advances the engine, ends the pad's frame and calls Report. Report compares labels,
/// level, input scheme and cursor with the static fields and prints only changes.
/// </summary>
public static class Program
{
	static HashSet<string> _labels = new HashSet<string>();
	static InputScheme _scheme;
	static bool _cursor = true;
	static string _level = string.Empty;

	public static void Main()
	{
		// Routes the engine's log and sound output to the console, before Scene.Start, so nothing
		// from the first frame is missed.
		Debug.output = line => Console.WriteLine("log: " + line);
		AudioSource.played = (clip, volume) => Console.WriteLine("sound: " + (clip != null ? clip.name : "none"));
		Scene.Start();
		Report();
		Console.WriteLine("state: " + Game.Instance.state);
		// Subscribed after the first state is printed, so later changes are printed as they
		// happen.
		Game.Instance.stateChanged += state => Console.WriteLine("state: " + state);
		InControl.InputDevice pad = InControl.InputManager.ActiveDevice;
		string line;
		// Ends at the end of input, or once the game has asked to quit.
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			// Repeated spaces give no empty words, and a blank line is skipped without being
			// echoed.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			Console.WriteLine("> " + line);
			switch (words[0]) {
			case "frames":
				// A count of zero or less steps no frame.
				for (int i = int.Parse(words[1]); i > 0; i--)
					Frame();
				break;
			case "key":
				Input.Press(words[1]);
				Frame();
				break;
			case "pad":
				if (words[1] == "Stick")
					pad.SetDirection(new Vector2(Number(words[2]), Number(words[3])));
				else
					pad.Press(words[1]);
				Frame();
				break;
			// Steps no frame; the axes take effect on the next command that does.
			case "axis":
				Input.SetAxis("Horizontal", Number(words[1]));
				Input.SetAxis("Vertical", Number(words[2]));
				break;
			case "point":
				Input.mousePosition = Pointer(words);
				Frame();
				break;
			case "click":
				Input.Click(0, Pointer(words));
				Frame();
				break;
			case "touch":
				Input.touchCount = 1;
				Input.Click(0, Pointer(words));
				Frame();
				break;
			case "gui":
				foreach (GUI.Element element in GUI.drawn)
					Console.WriteLine("  " + element);
				break;
			case "where":
				Where(words[1]);
				break;
			case "quit":
				return;
			default:
				Console.WriteLine("unknown command " + words[0]);
				break;
			}
		}
	}

	static void Frame()
	{
		Engine.Step();
		InControl.InputManager.ActiveDevice.EndFrame();
		Report();
	}

	static void Report()
	{
		// Only labels that were not drawn in the last report are printed, so a text shown for many
		// frames is printed once.
		HashSet<string> labels = new HashSet<string>(GUI.drawn.Where(e => e.kind == "label" && e.text.Length > 0).Select(e => e.text));
		foreach (string text in labels.Where(t => !_labels.Contains(t)))
			Console.WriteLine("shown: " + text);
		_labels = labels;
		if (Application.loadedLevelName != _level)
			Console.WriteLine("level: " + Application.loadedLevelName);
		_level = Application.loadedLevelName;
		if (Game.Instance.inputController.inputScheme != _scheme)
			Console.WriteLine("input: " + Game.Instance.inputController.inputScheme);
		_scheme = Game.Instance.inputController.inputScheme;
		if (Screen.showCursor != _cursor)
			Console.WriteLine(Screen.showCursor ? "cursor: shown" : "cursor: hidden");
		_cursor = Screen.showCursor;
	}

	static float Number(string word)
	{
		// Invariant culture, so "0.5" parses the same in every locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Typed points are screen pixels from the top left, as `gui` prints them.
	/// </summary>
	static Vector3 Pointer(string[] words)
	{
		// Flips y, since the engine's pointer counts from the bottom: with a height of 600, "click
		// 100 50" gives (100, 550).
		return new Vector3(Number(words[1]), Screen.height - Number(words[2]), 0f);
	}

	static void Where(string name)
	{
		GameObject target = GameObject.Find(name);
		// Without a main camera there is no screen point to print, so it also counts as not found.
		if (target == null || Camera.main == null)
		{
			Console.WriteLine(name + " not found");
			return;
		}
		Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
		// Prints the screen point with y from the top, like typed points.
		Console.WriteLine(name + " at " + (Vector2)target.transform.position + ", screen " + new Vector2(screen.x, Screen.height - screen.y)
			+ string.Concat(target.GetComponentsInChildren<SpriteRenderer>().Select(s => ", " + s.name + " alpha " + s.color.a.ToString("0.00") + (s.enabled ? "" : " hidden"))));
	}
}
