// The host's commands (see README): each becomes the player's input to the running scene, then the
// player loop runs on in game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class HostGame
{
	/// <summary>Game time that runs after each touch, click or key, so that its effect shows.</summary>
	public const float AfterInput = 0.1f;

	/// <summary>Starts the game afresh at SplashScene, with its data under dataPath (or the default).</summary>
	public static void Boot(string dataPath = null)
	{
		EngineLoop.Reset();
		if (dataPath != null) Application.persistentDataPath = dataPath;
		Scenes.Register();
		EngineLoop.LoadNow(EngineLoop.LevelNames[0]);
	}

	public static string Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		try
		{
			switch (w[0])
			{
				case "help": return "press Script.method | click TEXT | swipe x1 y1 x2 y2 | tap x y | key Escape | slide Script.field VALUE | drag Script.field DX | wait SECONDS | show | quit";
				case "wait": EngineLoop.Wait(F(w[1])); return "";
				case "show": return Show();
				case "key":
					Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					EngineLoop.Wait(AfterInput);
					return "";
				case "press": return After(Kit.Press(w[1]));
				case "click": return After(Kit.Click(line.Trim().Substring(6).Trim()));
				case "slide": return After(Kit.Slide(w[1], F(w[2])));
				case "drag": return After(Kit.Drag(w[1], F(w[2])));
				case "tap":
					EasyTouch.Tap(new Vector2(F(w[1]), F(w[2])));
					return After("");
				case "swipe":
					EasyTouch.Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), 6);
					return After("");
				default: return "unknown command: " + w[0];
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad command: " + line;
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static string After(string reply) { if (reply.Length == 0) EngineLoop.Wait(AfterInput); return reply; }

	/// <summary>The scene, the text of its active labels, the buttons that can be pressed and where the ball is on screen.</summary>
	public static string Show()
	{
		var labels = UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).Select(l => l.name + "=" + l.text.Replace("\n", " "));
		GameObject ball = GameObject.Find("ball");
		Vector3 p = ball != null && Camera.main != null ? Camera.main.WorldToScreenPoint(ball.transform.position) : Vector3.zero;
		return "scene: " + Application.loadedLevelName + "\nlabels: " + string.Join(" | ", labels) + "\nbuttons: " + string.Join(" ", Kit.ActiveButtons()) + (p.z > 0f ? string.Format(CultureInfo.InvariantCulture, "\nball on screen: {0:F0} {1:F0}", p.x, p.y) : "");
	}
}
