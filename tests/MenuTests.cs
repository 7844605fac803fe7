// Jobs 1–7: splash, main menu start-up and routing, options, back key, play mode, tournament continue.
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Boots with optional saved data and a seed, waits 5 s and checks for the main menu; the
	/// splash test below shows the switch happens before 4.1 s.
	/// </summary>
	static void ToMenu(string data = null, int seed = 1) { Play.Boot(data, seed); Play.Do("wait 5"); Assert.Equal("MainMenuScene", Play.Scene); }

	[Fact]
	public void SplashFadesThenOpensTheMenuAfterFourSeconds()
	{
		Play.Boot();
		// At 3.5 s the splash is still up and its fade texture is more than 0.3 opaque.
		Play.Do("wait 3.5");
		Assert.Equal("SplashScene", Play.Scene);
		Assert.True(GameObject.Find("FadeTexture").GetComponent<UITexture>().alpha > 0.3f);
		while (Play.Scene == "SplashScene") Play.Do("wait 0.01");
		UITexture fade = GameObject.Find("FadeTexture").GetComponent<UITexture>();
		// The menu opens fully covered by a black fade, which is part clear 1 s later and gone
		// after 2.1 s.
		Assert.True(Time.time < 4.1f && fade.alpha == 1f);
		Play.Do("wait 1");
		Assert.InRange(fade.alpha, 0.01f, 0.99f);
		Assert.Equal(Color.black.r, fade.color.r);
		Play.Do("wait 1.1");
		Assert.Equal(0f, fade.alpha);
		Play.NoErrors();
	}

	[Fact]
	public void StartUpSavesDefaultsKeepsOneMusicAndReadsTheTournamentBack()
	{
		string data = Play.Boot();
		Play.Do("wait 5");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal("on", PlayerPrefs.GetString("GameTips"));
		// Writes a tournament row straight into the database; leaving the menu and coming back
		// makes the menu read it in again, giving stage 2 and "penalty".
		Play.Find<MainMenuScript>().dbManager.Execute("INSERT INTO Player (CurrentTeam, TournamentStage, GameType) VALUES (?, ?, ?)", "Spain", 2, "penalty");
		Play.Do("press MainMenuScript.onMatchClicked", "key Escape");
		Assert.Equal("MainMenuScene", Play.Scene);
		// Re-entering the menu must not add a second object tagged Music.
		Assert.Single(GameObject.FindGameObjectsWithTag("Music"));
		Assert.Equal(2, GameProperties.tournamentStage);
		Assert.Equal("penalty", GameProperties.playMode);
		Play.Do("press MainMenuScript.onCupClicked");
		Assert.Equal("TournamentContinueScene", Play.Scene);
	}

	[Theory]
	[InlineData("onMatchClicked", "PlayModeScene", "5on5")]
	[InlineData("onArcadeClicked", "GameSettingsScene", "arcade")]
	[InlineData("onPracticeClicked", "PracticeScene", "practice")]
	[InlineData("onTutorialClicked", "TutorialScene", null)]
	[InlineData("onCupClicked", "PlayModeScene", "tournament")]
	public void MenuButtonsOpenTheirScenes(string handler, string scene, string mode)
	{
		ToMenu();
		// Stage 0 sends Cup to PlayModeScene, whereas stage 2 sent it to TournamentContinueScene
		// in the start-up test.
		GameProperties.tournamentStage = 0;
		Play.Do("press MainMenuScript." + handler);
		Assert.Equal(scene, Play.Scene);
		// The tutorial row passes null, which skips the mode check.
		if (mode != null) Assert.Equal(mode, GameProperties.gameMode);
	}

	[Fact]
	public void QuickPicksTeamsPitchBallAndModeThenOpensTheMatch()
	{
		ToMenu(null, 7);
		Play.Do("press MainMenuScript.onQuickClicked");
		// The scene chosen follows the drawn kick type: PenaltyScene for "penalty", FreeKickScene
		// otherwise.
		Assert.Equal(GameProperties.playMode == "penalty" ? "PenaltyScene" : "FreeKickScene", Play.Scene);
		Assert.Equal("5on5", GameProperties.gameMode);
		Assert.StartsWith("Futsal0", GameProperties.location);
		Assert.InRange(GameProperties.BallNumber, 1, 8);
		Assert.True(TeamContainer.mTeamDictionary.ContainsKey(GameProperties.opposingTeam));
	}

	[Fact]
	public void ExitAsksAndCancelCloses()
	{
		ToMenu();
		// Escape opens the exit panel; Cancel closes it, and a second Escape followed by Exit
		// starts the quit.
		Play.Do("key Escape", "press MainMenuScript.onExitCancelClicked");
		Assert.False(Play.Find<MainMenuScript>().mGameExitPanel.activeSelf);
		Play.Do("key Escape", "press MainMenuScript.onExitClicked");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void OptionsSetVolumesAndTipsAndKeepThemForTheNextStart()
	{
		string data = Play.Boot();
		Play.Do("wait 5", "press MainMenuScript.onOptionsClicked", "slide OptionsScript.mMusicSlider 0.2", "slide OptionsScript.mSoundSlider 0.8", "press OptionsScript.onTipsClicked");
		Assert.Equal(0.2f, GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume, 3);
		// With the sound slider at 0.8, the static sound plays at 0.4.
		Assert.Equal(0.4f, Play.Find<OptionsScript>().mStaticSound.volume, 3);
		Play.Do("press OptionsScript.onCreditsClicked", "press OptionsScript.onCreditsBackClicked", "press OptionsScript.onBackClicked");
		Assert.False(Play.Find<MainMenuScript>().mPausePanel.activeSelf);
		// Booting again from the data saved by the first boot brings back sound 0.8, music 0.2 and
		// tips off.
		ToMenu(data);
		Assert.Equal(0.8f, GameProperties.SoundVolume, 3);
		Assert.Equal(0.2f, GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume, 3);
		Play.Do("press MainMenuScript.onOptionsClicked");
		Assert.True(Play.Find<OptionsScript>().mTipsDisabledTexture.activeSelf);
	}

	[Fact]
	public void EscapeClosesMenuPanelsBeforeAnythingElse()
	{
		ToMenu();
		// With credits open, the first Escape closes only the credits and leaves options up; the
		// second closes options without opening the exit panel.
		Play.Do("press MainMenuScript.onOptionsClicked", "press OptionsScript.onCreditsClicked", "key Escape");
		MainMenuScript m = Play.Find<MainMenuScript>();
		Assert.True(m.mPausePanel.activeSelf && !m.mCredits.activeSelf);
		Play.Do("key Escape");
		Assert.False(m.mPausePanel.activeSelf || m.mGameExitPanel.activeSelf);
	}

	[Fact]
	public void PlayModeStoresTheKickAndOpensSettingsOrTeamSelect()
	{
		ToMenu();
		Play.Do("press MainMenuScript.onMatchClicked", "press PlayModeScript.onPenaltyClick");
		Assert.Equal("GameSettingsScene", Play.Scene);
		Assert.Equal("penalty", GameProperties.playMode);
		// The play-mode scene records itself as the level to go back to.
		Assert.Equal("PlayModeScene", GameProperties.previousLevel);
		ToMenu();
		GameProperties.tournamentStage = 0;
		// On the cup path with stage 0, choosing free kick leads to team select instead of game
		// settings.
		Play.Do("press MainMenuScript.onCupClicked", "press PlayModeScript.onFreeKickClick");
		Assert.Equal("TeamSelectScene", Play.Scene);
		Assert.Equal("freekick", GameProperties.playMode);
	}

	[Fact]
	public void TournamentContinueGoesByStageAndNewAsksFirst()
	{
		ToMenu();
		GameProperties.tournamentStage = 5;
		// Continue at stage 5 opens KnockOutScene, while at stage 2 it opens TournamentScene
		// further down.
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onContinueClicked");
		Assert.Equal("KnockOutScene", Play.Scene);
		ToMenu();
		GameProperties.tournamentStage = 2;
		// Escape while the new-tournament question is open stays in the continue scene.
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onNewClicked", "key Escape");
		Assert.Equal("TournamentContinueScene", Play.Scene);
		Play.Do("press TournamentContinueSceneScript.onNewClicked", "press TournamentContinueSceneScript.onCancelClicked", "press TournamentContinueSceneScript.onContinueClicked");
		Assert.Equal("TournamentScene", Play.Scene);
		ToMenu();
		GameProperties.tournamentStage = 2;
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onNewClicked", "press TournamentContinueSceneScript.onOkClicked");
		Assert.Equal("PlayModeScene", Play.Scene);
	}

	[Fact]
	public void BackKeyGoesWhereEachSceneSays()
	{
		ToMenu();
		GameProperties.tournamentStage = 3;
		// Escape from PlayModeScene on the cup path goes back to the continue scene, and the next
		// Escape goes to the menu.
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onNewClicked", "press TournamentContinueSceneScript.onOkClicked", "key Escape");
		Assert.Equal("TournamentContinueScene", Play.Scene);
		Play.Do("key Escape");
		Assert.Equal("MainMenuScene", Play.Scene);
		// Escape in GameSettingsScene goes back to PlayModeScene.
		Play.Do("press MainMenuScript.onMatchClicked", "press PlayModeScript.onPenaltyClick", "key Escape");
		Assert.Equal("PlayModeScene", Play.Scene);
	}
}
