using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each case starts as a fresh run of the game, with an empty prefs folder, a
/// reset engine and the game's static fields as they were at start-up.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<Tuple<FieldInfo, object>> initialStatics = Snapshot();
	protected readonly string prefsDir;

	protected GameTest()
	{
		prefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(prefsDir);
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", prefsDir);
		Restart();
	}

	/// <summary>Ends the run as a closed app would and starts a fresh one on the same prefs.</summary>
	protected void Restart()
	{
		EngineHost.Reset();
		foreach(var field in initialStatics)
			field.Item1.SetValue(null, field.Item2);
	}

	static List<Tuple<FieldInfo, object>> Snapshot()
	{
		var fields = new List<Tuple<FieldInfo, object>>();
		foreach(Type type in typeof(PlayerData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			foreach(FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if(!field.IsLiteral && !field.IsInitOnly)
					fields.Add(Tuple.Create(field, field.GetValue(null)));
		return fields;
	}

	/// <summary>Starts on the menu, once its first pane has slid in.</summary>
	protected static void Menu()
	{
		EngineHost.LoadScene("Menu");
		EngineHost.Wait(1f);
	}

	/// <summary>A tap that changes the pane, then the slide.</summary>
	protected static void Go(string name)
	{
		Tap(name);
		EngineHost.Wait(0.6f);
	}

	protected static GameObject Find(string name)
	{
		GameObject found = EngineHost.Find(name);
		Assert.True(found != null, "no object " + name);
		return found;
	}

	protected static void Tap(string name)
	{
		EngineHost.Tap(Find(name));
		EngineHost.Step(2);
	}

	protected static string Text(string name)
	{
		return Find(name).GetComponent<TextMesh>().text;
	}

	protected static bool Shows(string text)
	{
		return EngineHost.VisibleTexts().Any(t => t.Item2.Contains(text));
	}

	/// <summary>Fails a case in which a script threw, as the engine logs it instead of throwing.</summary>
	public void Dispose()
	{
		try { Directory.Delete(prefsDir, true); } catch(IOException) { }
		Assert.Empty(EngineHost.Errors);
	}
}
