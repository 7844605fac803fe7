// ArcadeScene (ArcadeScript, its ball HUD and end panel, the free-kick keeper whose body stops the ball,
// its ExtraLife and ExtraScore pickups, the wall of FreeKick.cs's blocks) and PracticeScene
// (PracticeScript), on the match parts of Match.cs.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static void ArcadeScenes() { Add("ArcadeScene", Arcade); Add("PracticeScene", Practice); }

	static void Practice() { Match.Prefabs(); FreeKickParts(Kit.Add<PracticeScript>("PracticeController")); }

	/// <summary>The match parts around c; the free-kick ball rests at the height the scripts place it.</summary>
	static Match.Parts FreeKickParts(MonoBehaviour c)
	{
		Match.Parts p = Match.Build(c);
		p.Ball.GetComponent<SphereCollider>().radius = 0.08f;
		Match.Set(c, "BallTriggerForFK", Kit.Obj("BallTriggerForFK"));
		return p;
	}

	/// <summary>A pickup the shot breaks: a trigger with its "crack" animation and fading sprites.</summary>
	static GameObject Pickup(string name, string text)
	{
		GameObject g = Kit.Obj(name, null, false);
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.isTrigger = true; b.size = Vector3.one * 0.6f;
		g.AddComponent<Animator>().AddState("crack", "Base Layer.Crack", 1f);
		Kit.Obj("Shell", g).AddComponent<SpriteRenderer>();
		Kit.Label(name, g, text).gameObject.AddComponent<SpriteRenderer>();
		Kit.Sound("sound", g);
		return g;
	}

	static void Arcade()
	{
		Match.Prefabs();
		FreeKickPrefabs();
		GameObject gk = (GameObject)Resources.Load("Characters/" + GameProperties.locationType + "_freekickAIGK");
		BoxCollider body = gk.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 0.9f, 0f); body.size = new Vector3(0.8f, 1.8f, 0.4f);
		gk.tag = "GKCollider";
		ArcadeScript c = Kit.Add<ArcadeScript>("ArcadeController");
		Match.Parts p = FreeKickParts(c);
		BallController bc = p.BallController;
		c.PlayerShotCounter = 3;
		c.Block = Kit.Obj("Block");
		c.BarrageContainerPrefab = Kit.Prefab("BarrageContainer");

		FreeKickGKScript k = Kit.Add<FreeKickGKScript>("AIFreeKickGK", null, false);
		k.ArcadeController = c.gameObject; k.GoalPostCamera = p.GoalPostCamera; k.Ball = p.Ball;
		bc.mExtraLifePowerup = k.ExtraLife = Pickup("ExtraLife", "EXTRA BALL");
		bc.mExtraScorePowerup = k.ExtraScore = Pickup("ExtraScore", "EXTRA SCORE");
		c.AIFreeKickGK = bc.AIFreeKickGK = c.GetComponent<CustomizerScript>().mAIGK = k.gameObject;

		ArcadeHudScript hud = Kit.Add<ArcadeHudScript>("ArcadeHud", p.UIRoot);
		hud.mScoreLabel = Kit.Label("Score", hud.gameObject, "000");
		hud.mHighScoreLabel = Kit.Label("HighScore", hud.gameObject);
		hud.mScoreIndicatorList = new List<GameObject>();
		for (int i = 1; i <= 3; i++)
		{
			GameObject ring = Kit.Obj("Ball" + i, hud.gameObject);
			Kit.Label("Ball" + i, Kit.Add<UITexture>("BallTexture", ring).gameObject, "ball");
			hud.mScoreIndicatorList.Add(ring);
		}
		bc.mHud.SetActive(false);
		bc.mHud = hud.gameObject;

		ArcadeGameEndedScript e = Kit.Add<ArcadeGameEndedScript>("ArcadeGameEndedPanel", p.UI.transform.Find("Panels").gameObject, false);
		e.mScoreLabel = Kit.Label("YourScore", e.gameObject);
		e.mHighScoreLabel = Kit.Label("HighScoreMessage", e.gameObject);
		foreach (string b in new[] { "Restart", "Quit", "Share" }) Kit.Button(b + "Button", e.gameObject, e, "on" + b + "Clicked", b.ToUpper());
		c.ArcadeGameEndedPanel = e.gameObject;
	}
}
