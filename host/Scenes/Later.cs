// Scene groups that their own files build; a scene not built by any of them loads empty.
using UnityEngine;

public static partial class Scenes
{
	static partial void TournamentScenes();
	static partial void PenaltyScenes();
	static partial void FreeKickScenes();
	static partial void ArcadeScenes();

	static void AddLater()
	{
		TournamentScenes();
		PenaltyScenes();
		FreeKickScenes();
		ArcadeScenes();
		foreach (string name in new[] { "TeamSelectScene", "GroupsScene", "TournamentScene", "KnockOutScene", "GameSettingsScene", "PenaltyScene", "FreeKickScene", "ArcadeScene", "PracticeScene" })
			if (!EngineLoop.Scenes.ContainsKey(name)) Add(name, () => { });
	}
}
