// Test helper: starts the host afresh on its own data folder and types commands as a player would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A fresh game at the splash screen; a data folder is kept when given, so a second start reads it back.</summary>
	public static string Boot(string dataPath = null, int seed = 1)
	{
		dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "futsal-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Debug.Echo = false;
		Debug.Lines.Clear();
		UnityEngine.Random.seed = seed;
		HostGame.Boot(dataPath);
		return dataPath;
	}

	/// <summary>Runs the commands; a command the scene cannot take fails the test.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			string reply = HostGame.Run(c);
			Assert.True(reply.Length == 0 || c == "show", c + ": " + reply);
		}
	}

	/// <summary>A 5on5 match of Brazil against Germany (or the opponent given), opened from the menu with that kick's button, its intro over.</summary>
	public static T Match<T>(string kick, string scene, int seed, string opponent = "Germany") where T : UnityEngine.Object
	{
		Boot(null, seed);
		GameProperties.team = "Brazil"; GameProperties.opposingTeam = opponent;
		Do("wait 5", "press MainMenuScript.onMatchClicked", "press PlayModeScript." + kick, "press GameSettingsSceneScript.onPlayClicked", "wait 8");
		Assert.Equal(scene, Scene);
		return Find<T>();
	}

	public static string Scene { get { return Application.loadedLevelName; } }
	public static void NoErrors() { Assert.Empty(EngineLoop.Errors.Select(e => e.ToString())); }
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
}
