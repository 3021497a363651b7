/*
 * Drives the game from standard input. It loads the scene named by the first argument, or Menu,
 * and waits one second. Then it runs each typed line as a command and waits 0.6 s after it, until
 * input ends or quit is typed. Run maps the first word to an EngineHost action, with Find and
 * Number turning later words into an object and a float. Any exception is printed as an error, and
 * the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: starts the engine stand-in, loads a scene and turns typed commands into a player's
/// taps, tilts and keys, advancing frames in between.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Puts the Game assembly among the loaded ones, so that the scene's component types can be
		// found by name.
		System.Reflection.Assembly.Load("Game");
		EngineHost.Reset();
		EngineHost.LoadScene(args.Length > 0 ? args[0] : "Menu");
		EngineHost.Wait(1f);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so "tap  Play" and "tap Play" are the same
			// command.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;
			try
			{
				if(!Run(words))
					return 0;
			}
			catch(Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			// Lets a pane's half-second slide finish, as a player's next tap would.
			EngineHost.Wait(0.6f);
		}
		EngineHost.Quit();
		return 0;
	}

	static bool Run(string[] words)
	{
		switch(words[0])
		{
			case "tap":
				// The object name is all words after the command, so names with spaces work for
				// tap and press.
				EngineHost.Tap(Find(string.Join(" ", words, 1, words.Length - 1)));
				break;
			case "press":
				EngineHost.Press(Find(string.Join(" ", words, 1, words.Length - 1)));
				break;
			case "release":
				EngineHost.Release();
				break;
			case "drag":
				// Here the name is a single word, followed by two numbers; missing words throw and
				// are printed as an error.
				EngineHost.Drag(Find(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "tilt":
				EngineHost.Tilt(Number(words[1]));
				break;
			case "key":
				if(words[1] != "escape")
					throw new ArgumentException("unknown key " + words[1]);
				EngineHost.KeyDown(KeyCode.Escape);
				break;
			case "wait":
				EngineHost.Wait(Number(words[1]));
				break;
			case "show":
				foreach(var text in EngineHost.VisibleTexts())
					Console.WriteLine(text.Item1 + ": " + text.Item2.Replace("\n", " | "));
				Console.WriteLine("buttons: " + string.Join(", ", EngineHost.VisibleButtons()));
				break;
			case "pause":
				EngineHost.Pause();
				break;
			case "resume":
				EngineHost.Resume();
				break;
			case "quit":
				EngineHost.Quit();
				return false;
			default:
				throw new ArgumentException("unknown command " + words[0]);
		}
		return true;
	}

	static GameObject Find(string name)
	{
		GameObject found = EngineHost.Find(name);
		if(found == null)
			throw new ArgumentException("no object " + name);
		return found;
	}

	static float Number(string word)
	{
		// Invariant culture, so "0.5" parses the same on any system locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}
}
