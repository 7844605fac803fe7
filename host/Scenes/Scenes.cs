// The scenes in build order, each built by the host as its scene file would hold it (the match and
// tournament scenes in their own files). Scenes that hold no script of this project load empty.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Both EngineLoop collections are cleared first, so a repeated call starts the table from
	/// scratch. Prefabs are registered before any builder, so Prefabs.Music is set before
	/// MainMenu's builder reads it. The order of the Add calls sets the order of LevelNames, so
	/// moving a line moves that scene's place in the list.
	/// </summary>
	public static void Register()
	{
		EngineLoop.Scenes.Clear();
		EngineLoop.LevelNames.Clear();
		Prefabs.Register();
		Add("SplashScene", Splash);
		Add("MainMenuScene", MainMenu);
		Add("PlayModeScene", PlayMode);
		Add("TournamentContinueScene", TournamentContinue);
		// Each of these four names gets a builder that does nothing, so loading one gives an empty
		// scene.
		foreach (string empty in new[] { "TutorialScene", "FieldSelectScene", "PracticeFieldSelectScene", "VersusScene" }) Add(empty, () => { });
		TournamentScenes();
		PenaltyScenes();
		FreeKickScenes();
		ArcadeScenes();
	}

	/// <summary>
	/// A repeated name replaces the earlier builder but keeps its first place in LevelNames, so no
	/// name is listed twice.
	/// </summary>
	static void Add(string name, Action builder)
	{
		EngineLoop.Scenes[name] = builder;
		if (!EngineLoop.LevelNames.Contains(name)) EngineLoop.LevelNames.Add(name);
	}

	/// <summary>The database object each scene that reads the tournament holds.</summary>
	internal static SimpleSQL.SimpleSQLManager Database() { return Kit.Add<SimpleSQL.SimpleSQLManager>("DBManager"); }

	/// <summary>The back key's handler and its click sound, with the popups it closes first.</summary>
	static BackButtonScript Back(GameObject continuePopup = null, GameObject tournamentPopup = null)
	{
		// Each call adds a new BackButton object. Both popups default to null, and callers may use
		// the returned script as a button target, as KnockOut does.
		BackButtonScript b = Kit.Add<BackButtonScript>("BackButton");
		b.BackButtonClickSound = Kit.Sound("BackButtonClickSound").gameObject;
		b.TournamentContinuePopup = continuePopup;
		b.TournamentPopup = tournamentPopup;
		return b;
	}

	static void Splash()
	{
		SplashSceneScript s = Kit.Add<SplashSceneScript>("SplashScene");
		s.mBackgroundTexture = Kit.Add<UITexture>("Background", s.gameObject);
		s.mFadeTexture = Kit.Add<UITexture>("FadeTexture", s.gameObject, false).gameObject;
	}

	static void MainMenu()
	{
		MainMenuScript m = Kit.Add<MainMenuScript>("MainMenu");
		m.dbManager = Database();
		m.mFadeTexture = Kit.Add<UITexture>("FadeTexture", m.gameObject).gameObject;
		m.musicPref = Prefabs.Music;
		// Each name N yields a button NButton that calls onNClicked and shows N upper-cased; for
		// example, "Cup" gives CupButton, onCupClicked and the label CUP.
		foreach (string b in new[] { "Cup", "Match", "Arcade", "Practice", "Quick", "Shop", "Tutorial", "Options", "Facebook", "Twitter" })
			Kit.Button(b + "Button", m.gameObject, m, "on" + b + "Clicked", b.ToUpper());
		m.mGameExitPanel = Kit.Obj("GameExitPanel", m.gameObject, false);
		Kit.Label("Question", m.mGameExitPanel, "EXIT?");
		Kit.Button("YesButton", m.mGameExitPanel, m, "onExitClicked", "YES");
		Kit.Button("CancelButton", m.mGameExitPanel, m, "onExitCancelClicked", "CANCEL");
		m.mCredits = Kit.Obj("CreditsPanel", m.gameObject, false);
		Kit.Label("Credits", m.mCredits, "CREDITS");
		// No controller is passed, so this panel gets none of the resume, restart, quit or abandon
		// buttons. The credits panel made above is reused, and the same panel is stored as
		// mPausePanel.
		OptionsScript o = Options(m.gameObject, null, m.mCredits);
		m.mPausePanel = o.gameObject;
		Back();
	}

	/// <summary>The options panel (the pause panel in a match): sliders, tips, credits and the match's buttons.</summary>
	internal static OptionsScript Options(GameObject parent, GameObject controller, GameObject credits)
	{
		OptionsScript o = Kit.Add<OptionsScript>("OptionsPanel", parent, false);
		o.mSceneController = controller;
		o.mSoundSlider = Slider("SoundSlider", o, "onSoundValueChanged");
		o.mMusicSlider = Slider("MusicSlider", o, "onMusicValueChanged");
		// A null credits argument makes a new CreditsPanel under the parent; in either case the
		// credits back button below is wired onto whichever panel is used.
		o.mCreditsPanel = credits ?? Kit.Obj("CreditsPanel", parent, false);
		o.mAbandonPanel = Kit.Obj("AbandonPanel", parent, false);
		o.mStaticSound = Kit.Sound("StaticSound", parent);
		o.mTipsDisabledTexture = Kit.Add<UITexture>("TipsDisabledTexture", o.gameObject).gameObject;
		o.mTipHandTexture = Kit.Add<UITexture>("TipHandTexture", o.gameObject);
		Kit.Button("BackButton", o.gameObject, o, "onBackClicked", "BACK");
		Kit.Button("CreditsButton", o.gameObject, o, "onCreditsClicked", "CREDITS");
		Kit.Button("TipsButton", o.gameObject, o, "onTipsClicked", "TIPS");
		Kit.Button("CreditsBackButton", o.mCreditsPanel, o, "onCreditsBackClicked", "BACK");
		// The resume, restart and quit buttons, and the two abandon-panel buttons, are added only
		// when a scene controller is given.
		if (controller != null)
		{
			Kit.Button("ResumeButton", o.gameObject, o, "onResumeClicked", "RESUME");
			Kit.Button("RestartButton", o.gameObject, o, "onRestartClicked", "RESTART");
			Kit.Button("QuitButton", o.gameObject, o, "onQuitClicked", "QUIT");
			Kit.Button("AbandonOkButton", o.mAbandonPanel, o, "onAbandonOkClicked", "OK");
			Kit.Button("AbandonBackButton", o.mAbandonPanel, o, "onAbandonBackClicked", "BACK");
		}
		return o;
	}

	/// <summary>
	/// The slider goes on the target's own object, and its change event calls the named method on
	/// that target through Kit.Handler.
	/// </summary>
	static UISlider Slider(string name, MonoBehaviour target, string method)
	{
		UISlider s = Kit.Add<UISlider>(name, target.gameObject);
		s.onChange.Add(Kit.Handler(target, method));
		return s;
	}

	static void PlayMode()
	{
		PlayModeScript p = Kit.Add<PlayModeScript>("PlayMode");
		Kit.Button("PenaltyButton", p.gameObject, p, "onPenaltyClick", "PENALTY");
		Kit.Button("FreeKickButton", p.gameObject, p, "onFreeKickClick", "FREE KICK");
		Back();
	}

	static void TournamentContinue()
	{
		TournamentContinueSceneScript t = Kit.Add<TournamentContinueSceneScript>("TournamentContinue");
		Kit.Button("ContinueButton", t.gameObject, t, "onContinueClicked", "CONTINUE");
		Kit.Button("NewButton", t.gameObject, t, "onNewClicked", "NEW");
		t.newTournamentPanel = Kit.Obj("NewTournamentPanel", t.gameObject, false);
		Kit.Label("Question", t.newTournamentPanel, "START A NEW TOURNAMENT?");
		Kit.Button("OkButton", t.newTournamentPanel, t, "onOkClicked", "OK");
		Kit.Button("CancelButton", t.newTournamentPanel, t, "onCancelClicked", "CANCEL");
		// The new-tournament panel is passed to the back handler as its continue popup.
		Back(t.newTournamentPanel);
	}
}
