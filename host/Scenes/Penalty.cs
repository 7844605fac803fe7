// PenaltyScene: FiveonFivePenaltyScript with the match parts (Match.cs) and the two penalty keepers.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// PenaltyScenes is called from Register, which sets this scene's place in LevelNames; the
	/// Penalty builder runs only when the scene is loaded.
	/// </summary>
	static void PenaltyScenes() { Add("PenaltyScene", Penalty); }

	static void Penalty()
	{
		Match.Prefabs();
		FiveonFivePenaltyScript c = Kit.Add<FiveonFivePenaltyScript>("PenaltyController");
		Match.Parts p = Match.Build(c);
		CustomizerScript cz = c.GetComponent<CustomizerScript>();
		// The chained assignment hands one keeper object to three places: the controller, the
		// customizer and the ball controller from Match.Build. All three then refer to the same
		// instance.
		c.PlayerPenaltyGK = cz.mPlayerGK = p.BallController.PlayerPenaltyGK = Keeper("PlayerPenaltyGK", c, p);
		// Only the player's keeper gets the PlayerGK tag; the AI keeper's tag is not set here.
		c.PlayerPenaltyGK.tag = "PlayerGK";
		c.AIPenaltyGK = cz.mAIGK = p.BallController.AIPenaltyGK = Keeper("AIPenaltyGK", c, p);
	}

	static GameObject Keeper(string name, FiveonFivePenaltyScript c, Match.Parts p)
	{
		PenaltyGKScript k = Kit.Add<PenaltyGKScript>(name);
		k.FiveOnFivePenaltyController = c.gameObject;
		k.GoalPostCamera = p.GoalPostCamera;
		// Seven line renderers go under a single DebugLines child of the keeper, each stored in
		// its own field of the keeper script.
		GameObject lines = Kit.Obj("DebugLines", k.gameObject);
		k.LineRendererTopY = Kit.Add<LineRenderer>("TopY", lines); k.LineRendererBottomY = Kit.Add<LineRenderer>("BottomY", lines);
		k.LineRendererX1 = Kit.Add<LineRenderer>("X1", lines); k.LineRendererX2 = Kit.Add<LineRenderer>("X2", lines);
		k.LineRendererX3 = Kit.Add<LineRenderer>("X3", lines); k.LineRendererX4 = Kit.Add<LineRenderer>("X4", lines);
		k.LineRendererX5 = Kit.Add<LineRenderer>("X5", lines);
		return k.gameObject;
	}
}
