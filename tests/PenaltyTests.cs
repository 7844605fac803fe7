// Jobs 13, 15, 19 and the 5on5 result panel of 16: the penalty match played through the host.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SimpleSQL;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the penalty scene through the Play helper and the host's text commands: most tests boot a
/// fresh game with Start, open a match from the menu, then send swipe, tap, wait and press
/// commands. They check the host's Show text, live components and private fields read by
/// reflection. A few tests call the scene script's winner checks directly on a bare component after
/// Play.Boot, with no scene loaded. The host is one shared static game, so each test relies on Boot
/// resetting it and on the disabled test parallelism.
/// </summary>
public class PenaltyTests
{
	// From the ball's screen point (640, 166): up to the middle of the goal, and far wide of the right post.
	internal const string Goal = "swipe 640 166 560 480", Wide = "swipe 640 166 100 425";

	/// <summary>
	/// Receives the row of indoor_penalty_statistics read with SELECT *; only these four properties
	/// are compared.
	/// </summary>
	class Stats { public int MatchesWon { get; set; } public int MatchesLost { get; set; } public int GoalsFor { get; set; } public int GoalsAgainst { get; set; } }

	/// <summary>
	/// The seed goes to UnityEngine.Random through Play.Boot, so the opponent's shots repeat from
	/// run to run; tests that need other outcomes pass their own seed.
	/// </summary>
	static FiveonFivePenaltyScript Start(int seed = 3) { return Play.Match<FiveonFivePenaltyScript>("onPenaltyClick", "PenaltyScene", seed); }

	/// <summary>
	/// GetField returns null for a wrong name, so a misspelt field fails here with a
	/// NullReferenceException rather than a failed assertion.
	/// </summary>
	static T Private<T>(object o, string field) { return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }
	/// <summary>
	/// Invariant culture keeps the decimal point a dot whatever the machine's locale, so the host
	/// can parse the coordinates.
	/// </summary>
	static string Tap(Vector3 world) { Vector3 s = Camera.main.WorldToScreenPoint(world); return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", s.x, s.y); }
	/// <summary>
	/// Re-read on every use, so each assertion sees the screen as it is at that moment.
	/// </summary>
	static string Shows { get { return HostGame.Show(); } }

	[Fact]
	public void MatchIsPlayedWithSwipesAndTapsToTheResultPanel()
	{
		var c = Start(2);
		// At most 24 turns are tried; a found GameObject converts to true, so the loop also stops
		// as soon as the end cut-scene's button exists.
		for (int turn = 0; turn < 24 && !GameObject.Find("CutSceneTapButton"); turn++)
		{
			string now = c.CurrentTurn;
			// The stress overlay's button is pressed first, before the dive or kick of this turn
			// is sent.
			if (GameObject.Find("StressTapButton")) Play.Do("press FiveonFivePenaltyScript.onStressAnimationTap");
			// turn counts both sides' turns, so the wide swipe falls on turns 2, 6, 10 and so on,
			// which gives the player some misses as well as goals.
			Play.Do("wait 0.6", now == "GK" ? "tap 640 237" : turn % 4 == 2 ? Wide : Goal);
			// Polls in half-second steps, at most 30 seconds, until the turn changes or the match
			// ends.
			for (int i = 0; i < 60 && c.CurrentTurn == now && !GameObject.Find("CutSceneTapButton"); i++) Play.Do("wait 0.5");
			// Scores are zero-padded to two digits with D2: a score of 3 shows as "03".
			Assert.Contains("OwnScore=" + c.PlayerScore.ToString("D2") + " | OpposingTeam=Germany | OpposingScore=" + c.AIScore.ToString("D2"), Shows);
		}
		// A shoot-out must end with a winner, never level.
		Assert.NotEqual(c.PlayerScore, c.AIScore);
		Assert.True(c.PlayerShotCounter <= 1 && c.AIShotCounter <= 1 && c.TotalShots > 10);
		// Tapping the cut-scene opens the result panel, which also writes the statistics row.
		Play.Do("press FiveonFivePenaltyScript.onCutSceneTap");
		bool won = c.PlayerScore > c.AIScore;
		Assert.Contains("Team1Name=BRA | Team1Score=" + c.PlayerScore + " | Team2Name=GER | Team2Score=" + c.AIScore + " | Congrats=" + (won ? "Congratulations!" : "Too Bad!"), Shows);
		// Boot gave this test a fresh data folder, so the first row holds only this one match.
		Stats s = Play.Find<GameEndedScript>().dbManager.Query<Stats>("SELECT * FROM indoor_penalty_statistics")[0];
		Assert.Equal(new[] { won ? 1 : 0, won ? 0 : 1, c.PlayerScore, c.AIScore }, new[] { s.MatchesWon, s.MatchesLost, s.GoalsFor, s.GoalsAgainst });
		// The result panel leaves the game paused at time scale 0.
		Assert.Equal(0f, Time.timeScale);
		// Restart reloads the match, so the HUD's own score is back at "00".
		Play.Do("press GameEndedScript.onRestartClicked", "wait 1");
		Assert.Equal("00", Play.Find<HudScript>().mOwnScoreLabel.text);
		Play.Do("press FiveonFivePenaltyScript.onPauseClicked", "press OptionsScript.onQuitClicked", "wait 1");
		Assert.Equal("MainMenuScene", Play.Scene);
		Play.NoErrors();
	}

	[Fact]
	public void LowShotRollsAlongTheGroundIntoTheGoal()
	{
		Start();
		// The swipe ends at 330, below Goal's 480, so the shot stays low.
		Play.Do("swipe 640 166 640 330", "wait 3");
		Assert.Contains("OwnScore=01", Shows);
		Assert.Contains("Label=GOAL!", Shows);
		// Three seconds later the ball still sits above a height of 0.07.
		Assert.True(Play.Find<BallController>().transform.position.y > 0.07f);
		Play.NoErrors();
	}

	[Fact]
	public void ReplayPlaysAfterTheShotWithItsControlsThenTheNextTurnFollows()
	{
		var c = Start();
		EZReplayManager r = EZReplayManager.get;
		// 4.6 seconds after the goal the scene has switched to replay mode by itself.
		Play.Do(Goal, "wait 4.6");
		Assert.Equal(ViewMode.REPLAY, r.getCurrentMode());
		Assert.Contains("Label=REPLAY | Label=CONTINUE | FlashingReplay=REPLAY", Shows);
		// The replay is already playing when the controls open, so the first press of play pauses
		// it and the second resumes it.
		Play.Do("press FiveonFivePenaltyScript.onReplayClicked", "press FiveonFivePenaltyScript.onReplayPlayClicked");
		Assert.Equal(ActionMode.PAUSE, r.getCurrentAction());
		Play.Do("press FiveonFivePenaltyScript.onReplayPlayClicked", "wait 0.5");
		Assert.Equal(ActionMode.PLAY, r.getCurrentAction());
		// By now the replay has moved past position 20 of more than 150 recorded positions.
		Assert.True(r.recorderPosition > 20 && r.maxPositions > 150);
		// Moving the slider pauses the replay and seeks to that fraction; integer division means,
		// for 301 positions, position 150.
		Play.Do("slide FiveonFivePenaltyScript.ReplayProgressSlider 0.5");
		Assert.Equal(ActionMode.PAUSE, r.getCurrentAction());
		Assert.Equal(r.maxPositions / 2, r.recorderPosition);
		// While paused, the play button's icon reads ">".
		Assert.Contains("Icon=>", Shows);
		Play.Do("press FiveonFivePenaltyScript.onCamSelectButtonClicked");
		Assert.NotNull(GameObject.Find("WideCamera1"));
		// Stop rewinds to position 0.
		Play.Do("press FiveonFivePenaltyScript.onReplayStopClicked");
		Assert.Equal(0, r.recorderPosition);
		// Quitting the replay returns to live play, with the turn passed to the keeper and the
		// score kept.
		Play.Do("press FiveonFivePenaltyScript.onReplayQuitClicked", "wait 0.2");
		Assert.Equal(ViewMode.LIVE, r.getCurrentMode());
		Assert.Equal("GK", c.CurrentTurn);
		Assert.Contains("OwnScore=01", Shows);
		// After the keeper's turn, with no tap, the next replay starts; Continue skips it and
		// gives the next kick to the player.
		Play.Do("wait 8.5");
		Assert.Equal(ViewMode.REPLAY, r.getCurrentMode());
		Play.Do("press FiveonFivePenaltyScript.onContinueClicked", "wait 0.2");
		Assert.Equal("Ball", c.CurrentTurn);
		Play.NoErrors();
	}

	[Fact]
	public void SceneHelpersSitWhereTheirFieldsSayAndRun()
	{
		var c = Start();
		// Start waited out the intro, so its skip button is gone.
		Assert.Null(GameObject.Find("SkipIntroButton"));
		Assert.Same(c.gameObject, c.ballCamera.GetComponent<AnimationEventListener>().mSceneController);
		Play.Do(Goal, "wait 10");
		// The stress camera is switched on by hand; one short wait later its UIViewport has set
		// its rect.
		c.PlayerStressCamera.gameObject.SetActive(true);
		Play.Do("wait 0.1");
		UIViewport v = c.PlayerStressCamera.GetComponent<UIViewport>();
		Assert.True(v.sourceCamera.orthographic && v.topLeft.IsChildOf(c.UIRoot.transform));
		// The viewport is less than half the screen wide and starts above mid-height.
		Assert.True(c.PlayerStressCamera.rect.width < 0.5f && c.PlayerStressCamera.rect.y > 0.5f);
		// The true argument includes inactive children, so the kicker's IK controller is found
		// even while hidden.
		IkController ik = c.PlayerKicker.GetComponentsInChildren<IkController>(true)[0];
		Assert.Same(ik.GetComponent<Animator>(), Play.Find<BallController>().PlayerKickerAnimator);
		Assert.Contains("OnAnimatorIK", Debug.Lines);
		IkController live = Play.Find<IkController>();
		// With look enabled, one frame is enough for the Animator to take the new look-at target.
		live.mLookEnabled = true;
		live.mTarget = new Vector3(1f, 2f, 3f);
		Play.Do("wait 0.05");
		Assert.Equal(live.mTarget, live.GetComponent<Animator>().lookAtPosition);
		TransformLock tl = c.PlayerPenaltyGK.GetComponentsInChildren<TransformLock>(true)[0];
		// The keeper's lock keeps its local height at exactly 0.
		Assert.True(tl.bLockPositionY && tl.transform.localPosition.y == 0f);
		ShadowController sh = Play.Find<ShadowController>();
		Assert.True(sh.mDayShadows.activeSelf && !sh.mNightShadows.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void SwipeBecomesASmoothedPathAndAForceWithinItsLimits()
	{
		var c = Start();
		BallController b = Play.Find<BallController>();
		Vector3 ball = b.transform.position;
		// The speed change from the minimum force applied for one fixed physics step: Δv = F · dt
		// / m.
		float min = b.mForceMagnitudeMinLimit * b.mForceFactor * Time.fixedDeltaTime / b.rigidbody.mass;
		// A near-instant swipe of 0.001 seconds along a hand-made path.
		b.kick(new List<Vector3> { ball, ball + new Vector3(0f, 1f, -3f), new Vector3(0f, 1.5f, Match.GoalZ) }, 0.001f, "PlayerKicker");
		// Such a fast swipe is expected to land within 2% of 2.5 times the minimum speed.
		Assert.InRange(Speed(b), min * 2.5f * 0.98f, min * 2.5f * 1.02f);
		// Waits out the rest of the turn, the keeper's turn with its tap and the next turn, until
		// the player kicks again.
		Play.Do("wait 12", "wait 1", "tap 640 237", "wait 12");
		Assert.Equal("Ball", c.CurrentTurn);
		Play.Do(Goal);
		// mDrawPointList holds the swipe's raw points and mPointList the smoothed path the ball
		// follows.
		List<Vector3> raw = Private<List<Vector3>>(b, "mDrawPointList"), path = Private<List<Vector3>>(b, "mPointList");
		// Every raw point has been projected onto the goal plane at z = GoalZ.
		Assert.True(raw.Count >= 6 && raw.TrueForAll(p => Mathf.Abs(p.z - Match.GoalZ) < 1e-3f));
		Assert.InRange(path.Count, 40, 41);
		// The path starts one raw.Count-th of the way from the ball towards the first raw point;
		// with 8 raw points, an eighth of the way.
		Assert.True((path[0] - (ball + (raw[0] - ball) / raw.Count)).magnitude < 1e-3f);
		// The path ends within 0.1 of the last raw point.
		Assert.True((path[path.Count - 1] - raw[raw.Count - 1]).magnitude < 0.1f);
		// The Goal swipe is slow enough that its speed is within 2% of the minimum.
		Assert.InRange(Speed(b), min * 0.98f, min * 1.02f);
		Assert.True(b.rigidbody.velocity.y > 0f && b.rigidbody.velocity.z < -10f);
	}

	static float Speed(BallController b)
	{
		// The force reaches the rigidbody only on a later physics step, so up to 120 engine frames
		// are stepped until it moves; if it never moves, 0 is returned.
		for (int i = 0; i < 120 && b.rigidbody.velocity == Vector3.zero; i++) EngineLoop.Frame();
		return b.rigidbody.velocity.magnitude;
	}

	[Theory]
	[InlineData(Goal, 1, "GOAL!")]
	[InlineData(Wide, 0, "MISSED!")]
	public void GoalTriggerTellsAGoalFromAMiss(string swipe, int score, string indicator)
	{
		var c = Start();
		Play.Do(swipe, "wait 3");
		Assert.Equal(score, c.PlayerScore);
		Assert.Contains("OwnScore=0" + score, Shows);
		// The own-shot marker records "goal" or "miss" before the pause label and the indicator.
		Assert.Contains("Own1=" + (score == 1 ? "goal" : "miss") + " | Label=PAUSE | Label=" + indicator, Shows);
	}

	/// <summary>The ball's touch handler called as EasyTouch calls it, at height y above the ball's screen point, then a frame.</summary>
	static void Touch(BallController b, string handler, float y)
	{
		// GetMethod returns null for a wrong handler name, and Invoke then throws.
		typeof(BallController).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(b, new object[] { new Gesture { position = new Vector2(640f, y), pickObject = b.gameObject } });
		Play.Do("wait 0.02");
	}

	[Fact]
	public void ASwipeCancelledAfterItsCountdownStartedDoesNotCutTheNextSwipeShort()
	{
		Start();
		BallController b = Play.Find<BallController>();
		// Starts a swipe, moves it up, then back below its starting point, which cancels it.
		Touch(b, "On_SwipeStart", 166f); Touch(b, "On_Swipe", 330f); Touch(b, "On_Swipe", 100f);
		Play.Do("wait 0.5");
		// A new swipe starts 0.5 seconds into the cancelled swipe's countdown and is then held for
		// 1.2 seconds.
		Touch(b, "On_SwipeStart", 166f);
		Play.Do("wait 1.2");
		Touch(b, "On_Swipe", 330f); Touch(b, "On_SwipeEnd", 330f);
		// The kick still happens, so the first swipe's countdown did not end the second swipe.
		Assert.True(Private<bool>(b, "mBIsKicked"));
		Play.NoErrors();
	}

	[Theory]
	[InlineData("onPenaltyClick", "PenaltyScene")]
	[InlineData("onFreeKickClick", "FreeKickScene")]
	public void KeeperOfATeamUnderTwentyPlaysAtTheFirstLevel(string kick, string scene)
	{
		// MonoBehaviour is used only because this helper needs a type; the two kick modes load
		// different keeper scripts.
		Play.Match<MonoBehaviour>(kick, scene, 1, "UAE");
		// Only one of the two keeper types exists in either scene; both are gathered so the same
		// check serves both.
		var levels = Object.FindObjectsOfType<PenaltyGKScript>().Select(k => k.GoalKeeperLevel).Concat(Object.FindObjectsOfType<FreeKickGKScript>().Select(k => k.GoalKeeperLevel)).ToList();
		// Guards against All passing when no keeper was found.
		Assert.NotEmpty(levels);
		Assert.All(levels, l => Assert.Equal(1, l));
	}

	[Fact]
	public void KeeperDivesToTheRegionTapped()
	{
		var c = Start();
		Play.Do(Wide, "wait 10", "wait 1");
		Assert.Equal("GK", c.CurrentTurn);
		// Taps a point on the goal plane, 1 unit across and 1 unit up.
		Play.Do(Tap(new Vector3(1f, 1f, Match.GoalZ)));
		Animator gk = c.PlayerPenaltyGK.GetComponentInChildren<Animator>();
		Assert.True(gk.GetCurrentAnimatorStateInfo(0).IsName("Penalty_indoor_2AL"));
	}

	[Theory]
	[InlineData(1, 3, 1, 2, true, "AI", false)]
	[InlineData(2, 3, 1, 2, false, "", true)]
	[InlineData(4, 2, 1, 1, true, "Player", false)]
	[InlineData(3, 3, 0, 1, false, "", true)]
	public void EarlyWinnerOrLastShot(int player, int ai, int playerLeft, int aiLeft, bool decided, string winner, bool lastShot)
	{
		Play.Boot();
		// A bare component on a new GameObject, so only the decision logic runs, without the
		// scene.
		var c = new GameObject("c").AddComponent<FiveonFivePenaltyScript>();
		c.PlayerScore = player; c.AIScore = ai; c.PlayerShotCounter = playerLeft; c.AIShotCounter = aiLeft;
		// For example, 1 against 3 with 1 shot left: the player can reach at most 2, so AI wins. 2
		// against 3 with 1 left can still draw level, so there is no winner yet and a last shot
		// remains possible.
		Assert.Equal(decided, c.CheckSpecialCasesAndDecideWinner());
		if (decided) Assert.Equal(winner, Private<string>(c, "mWinner"));
		Assert.Equal(lastShot, Private<bool>(c, "bLastShotPossibility"));
	}

	[Theory]
	[InlineData(3, 2, "Player", 0)]
	[InlineData(4, 5, "AI", 0)]
	[InlineData(4, 4, "", 1)]
	public void AfterTheShotsTheScoreDecidesOrSuddenDeathAddsAShotEach(int player, int ai, string winner, int shotsAdded)
	{
		Play.Boot();
		var c = new GameObject("c").AddComponent<FiveonFivePenaltyScript>();
		// With no shots left, a level score such as 4–4 adds one sudden-death shot to each side;
		// otherwise the higher score wins.
		c.PlayerScore = player; c.AIScore = ai; c.PlayerShotCounter = c.AIShotCounter = 0;
		c.CheckScoreAndDecideWinner();
		Assert.Equal(winner, Private<string>(c, "mWinner"));
		Assert.Equal(new[] { shotsAdded, shotsAdded }, new[] { c.PlayerShotCounter, c.AIShotCounter });
	}
}
