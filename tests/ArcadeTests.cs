/*
 * Plays the arcade and practice modes through scripted commands: boot, menu presses, waits, and
 * swipes whose screen ends come from world points run through the main camera. Small helpers turn
 * a target on the goal line into a swipe string, read label texts by object name, and read private
 * fields by reflection so that state can be compared as strings. The arcade tests follow scoring,
 * the ball counter, the game-over panel and the stored high score across a restart, then what the
 * two pickups do to the multiplier and the balls, then the schedule by which difficulty rises. The
 * practice test checks that shots alternate between possible goals and sure misses and that the
 * ball spot moves between shots.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ArcadeTests
{
	static GameObject Ball { get { return GameObject.Find("ball"); } }
	/// <summary>
	/// The last label with that name gives its text, and null comes back when none is found; the
	/// tests read null as a ball icon that is gone.
	/// </summary>
	static string Label(string name) { return Object.FindObjectsOfType<UILabel>().Where(l => l.name == name).Select(l => l.text).LastOrDefault(); }

	/// <summary>A swipe from the ball's screen point to the screen point of (x, y) on the goal line.</summary>
	static string Shot(float x, float y = 1f)
	{
		// Both ends pass through WorldToScreenPoint, so the swipe follows the camera's pose; x
		// runs across the goal and y is the height, and y = 8 is what these tests use for a shot
		// that misses.
		Vector3 s = Camera.main.WorldToScreenPoint(Ball.transform.position), g = Camera.main.WorldToScreenPoint(new Vector3(x, y, Match.GoalZ));
		// The invariant culture writes the numbers with a dot, whatever the machine's culture is.
		return string.Format(CultureInfo.InvariantCulture, "swipe {0} {1} {2} {3}", s.x, s.y, g.x, g.y);
	}

	static ArcadeScript StartArcade()
	{
		Play.Boot();
		Play.Do("wait 5", "press MainMenuScript.onArcadeClicked", "press GameSettingsSceneScript.onPlayClicked", "wait 8");
		Assert.Equal("ArcadeScene", Play.Scene);
		return Play.Find<ArcadeScript>();
	}

	static void MissUntilTheEnd(ArcadeScript c)
	{
		// Tries at most eight missed shots and stops once the game-ended panel is active; the
		// assertion fails if eight were not enough.
		for (int i = 0; i < 8 && !c.ArcadeGameEndedPanel.activeSelf; i++) Play.Do(Shot(0f, 8f), "wait 6");
		Assert.True(c.ArcadeGameEndedPanel.activeSelf);
	}

	[Fact]
	public void ArcadeRunsToGameOverAndKeepsTheHighScoreOnlyWhenBeaten()
	{
		ArcadeScript c = StartArcade();
		Assert.Equal(new[] { "ball", "ball", "ball" }, new[] { "Ball1", "Ball2", "Ball3" }.Select(Label));
		Play.Do(Shot(0f), "wait 6");
		Assert.Equal(1, c.PlayerScore);
		Assert.Equal("001", Label("Score"));
		// After a goal the counter still reads 3, so a scoring shot does not use up a ball.
		Assert.Equal(3, c.PlayerShotCounter);
		MissUntilTheEnd(c);
		Assert.Equal(0, c.PlayerShotCounter);
		Assert.Null(Label("Ball1"));
		Assert.Equal("Your Score : 1", Label("YourScore"));
		Assert.Equal("New High Score!", Label("HighScoreMessage"));
		Assert.Equal(1, PlayerPrefs.GetInt("ArcadeHighScore"));

		Play.Do("press ArcadeGameEndedScript.onRestartClicked", "wait 8");
		c = Play.Find<ArcadeScript>();
		// After the restart the score is back to 000 while the high score of 1 shows as 001.
		Assert.Equal(new[] { "000", "001" }, new[] { Label("Score"), Label("HighScore") });
		MissUntilTheEnd(c);
		// The second run scores 0, which does not beat 1, so the kept high score is shown and the
		// stored value stays 1.
		Assert.Equal("High Score : 1", Label("HighScoreMessage"));
		Assert.Equal(1, PlayerPrefs.GetInt("ArcadeHighScore"));
		Play.Do("press ArcadeGameEndedScript.onQuitClicked");
		Assert.Equal("MainMenuScene", Play.Scene);
		Play.NoErrors();
	}

	/// <summary>A shot whose flight is put just before the pickup and sent on slowly (no bend) through it into the goal.</summary>
	static void Through(GameObject pickup)
	{
		Play.Do(Shot(0f), "wait 1.2");
		// Puts the ball 0.4 on the +z side of the pickup and sends it at 8 per second toward -z,
		// so it reaches the pickup in about 0.05 s; the swipe and the 1.2 s wait come first so
		// that a real shot is under way when it is moved.
		Ball.transform.position = pickup.transform.position + new Vector3(0f, 0f, 0.4f);
		Ball.rigidbody.velocity = new Vector3(0f, 0f, -8f);
		Play.Do("wait 6");
	}

	/// <summary>The keeper's shot regions, each as its min and max x and y.</summary>
	static string Regions(FreeKickGKScript k)
	{
		// RegionArray is private, so it is read by reflection, and every element is written as
		// "minX,maxX,minY,maxY" so that two snapshots compare as plain strings.
		var a = (System.Array)typeof(FreeKickGKScript).GetField("RegionArray", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(k);
		return string.Join(" ", a.Cast<object>().Select(r => string.Join(",", "minX maxX minY maxY".Split(' ').Select(f => r.GetType().GetField(f).GetValue(r)))));
	}

	/// <summary>
	/// The shot counter, then the number of ball icons still shown; "4/3" means the counter has
	/// gone past the three icons.
	/// </summary>
	static string Balls(ArcadeScript c) { return c.PlayerShotCounter + "/" + new[] { "Ball1", "Ball2", "Ball3" }.Count(n => Label(n) != null); }

	[Fact]
	public void ExtraScoreRaisesTheMultiplierToFourThenGivesOneBallAndExtraLifeCapsTheBallsAtFour()
	{
		ArcadeScript c = StartArcade();
		BallController bc = Ball.GetComponent<BallController>();
		FreeKickGKScript k = c.AIFreeKickGK.GetComponent<FreeKickGKScript>();
		string regions = Regions(k);
		Play.Do(Shot(0f), "wait 6");
		var seen = new List<string>();
		for (int i = 0; i < 5; i++)
		{
			int score = c.PlayerScore;
			Assert.True(k.ExtraScore.activeSelf);
			Through(k.ExtraScore);
			seen.Add("x" + bc.mScoreMultiplier + " +" + (c.PlayerScore - score) + " " + Balls(c));
		}
		// The multiplier rises on each pass and the goal counts at the new value (x2 gives +2).
		// Once it is at x4, a pass gives +5 and lifts the counter from 3 to 4, and a further pass
		// leaves it at 4 with three icons.
		Assert.Equal(new[] { "x2 +2 3/3", "x3 +3 3/3", "x4 +4 3/3", "x4 +5 4/3", "x4 +5 4/3" }, seen);
		k.SpawnExtraLife();
		Through(k.ExtraLife);
		string capped = Balls(c);
		Play.Do(Shot(0f, 8f), "wait 6");
		string missed = Balls(c);
		k.SpawnExtraLife();
		Through(k.ExtraLife);
		// An extra life at 4 leaves 4/3, a miss drops to 3 and hides one icon (3/2), and the next
		// extra life brings back 4/3.
		Assert.Equal(new[] { "4/3", "3/2", "4/3" }, new[] { capped, missed, Balls(c) });
		// Neither pickup changes the keeper's shot regions.
		Assert.Equal(regions, Regions(k));
		Play.NoErrors();
	}

	[Fact]
	public void PracticeShowsGoalOrMissFromEverNewSpots()
	{
		Play.Boot();
		Play.Do("wait 5", "press MainMenuScript.onPracticeClicked", "wait 8");
		Assert.Equal("PracticeScene", Play.Scene);
		var spots = new HashSet<Vector3>();
		string shown = "";
		for (int i = 0; i < 6; i++)
		{
			spots.Add(Ball.transform.position);
			// Even shots aim at height 1 and may score, while odd ones aim at 8 and must miss;
			// this is the pattern the regex below expects.
			Play.Do(Shot(0f, i % 2 == 0 ? 1f : 8f), "wait 6");
			string show = HostGame.Show();
			// Each shot is logged as G, M or "-" from the host's shown text, with "-" meaning that
			// neither message appeared.
			shown += show.Contains("GOAL!") ? "G" : show.Contains("MISSED!") ? "M" : "-";
		}
		Assert.Matches("^[GM]M[GM]M[GM]M$", shown);
		Assert.Contains("G", shown);
		Assert.Equal("PracticeScene", Play.Scene);
		Assert.Equal(6, Play.Find<PracticeScript>().TotalShots);
		// More than three distinct spots out of six shots shows that the ball spot keeps moving.
		Assert.True(spots.Count > 3);
		Play.NoErrors();
	}

	/// <summary>Whether the ball of this turn has touched what plays that sound (the flag is cleared when the next turn is set).</summary>
	static bool Touched(string soundFlag) { return (bool)typeof(BallController).GetField(soundFlag, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Ball.GetComponent<BallController>()); }

	[Fact]
	public void DifficultyStepsEverySixToEightGoalsKeeperFirstThenWallsThatBlock()
	{
		ArcadeScript c = StartArcade();
		GameObject keeper = c.AIFreeKickGK.transform.Find("indoor_freekickAIGK(Clone)").gameObject;
		Assert.False(keeper.activeSelf);
		Assert.Empty(c.BlockList);
		var steps = new List<int> { 0 };
		var states = new List<string>();
		for (int g = 1; g <= 70; g++)
		{
			// TotalGoals is set directly rather than scored, and the goal count of every rise is
			// recorded, with 0 as the starting point.
			c.TotalGoals = g;
			if (!c.DecideIfDifficultyShouldBeIncreased()) continue;
			c.IncreaseDifficulty();
			c.ArrangeFieldAccordingToTurn();
			steps.Add(g);
			states.Add(keeper.activeSelf + ":" + c.CurrentDifficultyLevel + ":" + c.BlockList.Count);
			// When steps holds four entries (0 plus three rises), a real shot checks that the
			// keeper jumps at level 2.
			if (steps.Count != 4) continue;
			FreeKickGKScript k = c.AIFreeKickGK.GetComponent<FreeKickGKScript>();
			Play.Do(Shot(0f), "wait 2");
			Assert.Equal("True:2", k.isJumped + ":" + k.GoalKeeperLevel);
			Play.Do("wait 5");
		}
		// Every gap between rises, counted from 0, lies between 6 and 8, so the eight rises
		// expected below fall between goal 48 and goal 64, within the 70 tried.
		Assert.All(steps.Skip(1).Zip(steps, (a, b) => a - b), d => Assert.InRange(d, 6, 8));
		// Each entry is keeper active : level : wall count; the level holds at 3 when the first
		// wall comes and at 5 when the second one does.
		Assert.Equal(new[] { "True:0:0", "True:1:0", "True:2:0", "True:3:0", "True:3:1", "True:4:1", "True:5:1", "True:5:2" }, states);
		Vector3 ball = Ball.transform.position, w = c.BlockList[0].transform.position;
		int shots = c.PlayerShotCounter;
		// Extends the line from the ball through the wall's x and z to the goal plane. For
		// example, ball at x 0, z -50 and wall at x 1, z -54 with the goal at z -60 gives 0 + 1 ×
		// (-10) / (-4) = 2.5.
		Play.Do(Shot(ball.x + (w.x - ball.x) * (Match.GoalZ - ball.z) / (w.z - ball.z), 0.5f), "wait 2");
		Assert.True(Touched("bBallBlockSoundPlayed"));
		Play.Do("wait 5");
		// A shot that the wall blocks costs one ball.
		Assert.Equal(shots - 1, c.PlayerShotCounter);
		Play.NoErrors();
	}
}
