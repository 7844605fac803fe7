// Job 14: the free-kick match played through the host, then its rules: ball spots, walls, keeper dives.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FreeKickTests
{
	/// <summary>
	/// The seed goes to the match setup, and 1 is the default.
	/// </summary>
	static FiveonFiveFreekickScript Start(int seed = 1) { return Play.Match<FiveonFiveFreekickScript>("onFreeKickClick", "FreeKickScene", seed); }

	/// <summary>
	/// Reaches private instance fields of the match script so that tests can read or set its state.
	/// </summary>
	static FieldInfo Field(string name) { return typeof(FiveonFiveFreekickScript).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic); }
	static string Screen(string command, params Vector3[] world)
	{
		// Appends the screen x and y of each world point to the command, so "tap" with one point
		// becomes "tap x y" written with dots.
		return command + string.Concat(world.Select(w => Camera.main.WorldToScreenPoint(w)).Select(s => string.Format(CultureInfo.InvariantCulture, " {0} {1}", s.x, s.y)));
	}
	/// <summary>A swipe from the ball's screen point to the point (x, 1) of the goal line.</summary>
	static string Shot(FiveonFiveFreekickScript c, float x) { return Screen("swipe", c.Ball.transform.position, new Vector3(x, 1f, Match.GoalZ)); }
	/// <summary>
	/// True when layer 0 of the first Animator under the object is in any of the named states.
	/// </summary>
	static bool In(GameObject g, params string[] states) { AnimatorStateInfo s = g.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0); return states.Any(s.IsName); }

	[Fact]
	public void MatchIsPlayedFromTheMenuWithItsSpotsWallsAndDivesToTheResultPanel()
	{
		var c = Start(4);
		var spots = new List<Vector3>();
		GameObject wall = null;
		bool dived = false, jumped = false;
		// Plays at most 30 turns and stops early once the cut-scene button exists, which marks the
		// end of the match.
		for (int turn = 0; turn < 30 && !GameObject.Find("CutSceneTapButton"); turn++)
		{
			string now = c.CurrentTurn;
			spots.Add(c.Ball.transform.position);
			// Exactly one wall stands each turn, and it is a different object from the previous
			// turn's, so the wall is rebuilt every turn.
			Assert.NotSame(wall, Assert.Single(c.BlockList));
			wall = c.BlockList[0];
			if (GameObject.Find("StressTapButton")) Play.Do("press FiveonFiveFreekickScript.onStressAnimationTap");
			// On the keeper's turn a tap at (1, 1, -59.7) asks for a dive; otherwise the shot aims
			// at x 8 on turns 2, 6, 10 and so on, and at x 0 on the others.
			Play.Do("wait 0.6", now == "GK" ? Screen("tap", new Vector3(1f, 1f, -59.7f)) : Shot(c, turn % 4 == 2 ? 8f : 0f), "wait 0.6");
			if (now == "GK") dived |= In(c.PlayerFreeKickGK, "JumpAnimations.Freekick_indoor_2AL");
			else jumped |= In(wall, "JumpAnimations.block1jump", "JumpAnimations.block2jump", "JumpAnimations.backJump");
			// Waits in 0.5 s steps, up to 30 s, for the turn to change or the match to end.
			for (int i = 0; i < 60 && c.CurrentTurn == now && !GameObject.Find("CutSceneTapButton"); i++) Play.Do("wait 0.5");
			// The scores are padded to two digits in the host's display, so 3 shows as "03".
			Assert.Contains("OwnScore=" + c.PlayerScore.ToString("D2") + " | OpposingTeam=Germany | OpposingScore=" + c.AIScore.ToString("D2"), HostGame.Show());
		}
		Assert.True(dived && jumped);
		// Turns 0 and 1, 2 and 3, and so on kick from the same spot, yet over the match at least
		// three spots appear.
		for (int i = 0; i + 1 < spots.Count; i += 2) Assert.Equal(spots[i], spots[i + 1]);
		Assert.True(spots.Distinct().Count() > 2);
		Assert.NotEqual(c.PlayerScore, c.AIScore);
		// The match ends with each side's shot counter at 1 or below after more than ten shots in
		// all.
		Assert.True(c.PlayerShotCounter <= 1 && c.AIShotCounter <= 1 && c.TotalShots > 10);
		Play.Do("press FiveonFiveFreekickScript.onCutSceneTap");
		Assert.Contains("Team1Name=BRA | Team1Score=" + c.PlayerScore + " | Team2Name=GER | Team2Score=" + c.AIScore + " | Congrats=" + (c.PlayerScore > c.AIScore ? "Congratulations!" : "Too Bad!"), HostGame.Show());
		Play.NoErrors();
	}

	[Fact]
	public void BallSpotIsTakenInARegionOfTheFieldOnWholeMetres()
	{
		var c = Start();
		List<FieldRegion> regions = RegionContainer.mRegionDictionary["futsalBigField"];
		var kinds = new HashSet<string>();
		for (int i = 0; i < 60; i++)
		{
			c.InitializeFreekickField();
			var r = (FieldRegion)Field("ActiveFootballFieldRegion").GetValue(c);
			Vector3 b = c.Ball.transform.position;
			Assert.Contains(r, regions);
			kinds.Add(r.HighOrLowProbability);
			// The bounds are cast to int, which truncates toward zero, so a region from 3.7 to
			// -2.4 allows x from -2 to 3.
			Assert.InRange(b.x, (int)Mathf.Min(r.minX, r.maxX), (int)Mathf.Max(r.minX, r.maxX));
			Assert.InRange(b.z, (int)Mathf.Min(r.minZ, r.maxZ), (int)Mathf.Max(r.minZ, r.maxZ));
			// The ball sits on whole metres at a height of 0.08.
			Assert.Equal(new Vector3(Mathf.Round(b.x), 0.08f, Mathf.Round(b.z)), b);
		}
		// Over 60 draws, regions of both probability kinds come up.
		Assert.Equal(2, kinds.Count);
	}

	[Theory]
	[InlineData(0f, 0, 0f)]
	[InlineData(3f, 1, 5f)]
	[InlineData(6f, 1, 4f)]
	[InlineData(9f, 1, 3f)]
	public void WallSizeAndDistanceFromTheBallFollowTheDifficulty(float level, int blocks, float distance)
	{
		var c = Start();
		// Sets the private difficulty and rebuilds the field for a ball turn: level 0 gives no
		// wall, and levels 3, 6 and 9 give one block at 5, 4 and 3 from the ball.
		Field("CurrentDifficultyLevel").SetValue(c, level);
		c.ArrangeFieldAccordingToTurn("Ball");
		Assert.Equal(blocks, c.BlockList.Count);
		foreach (GameObject b in c.BlockList)
		{
			Vector3 d = b.transform.position - c.Ball.transform.position;
			// Only the horizontal x-z distance counts, compared to three decimals.
			Assert.Equal(distance, new Vector2(d.x, d.z).magnitude, 3);
		}
	}

	[Theory]
	[InlineData(-1f, 1.6f, "1AR")]
	[InlineData(-0.1f, 1f, "2BR")]
	[InlineData(0.1f, 0.3f, "3BL")]
	public void KeeperDivesToTheRegionOfTheShot(float x, float y, string dive)
	{
		var c = Start();
		FreeKickGKScript k = c.AIFreeKickGK.GetComponent<FreeKickGKScript>();
		// At keeper level 0, each row's shot point must start the named dive animation.
		k.GoalKeeperLevel = 0;
		k.Jump(x, y);
		Assert.True(In(k.gameObject, "JumpAnimations.Freekick_indoor_" + dive));
	}
}
