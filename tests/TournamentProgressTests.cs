// Job 16 in the tournament: the result panel, reached as the match scene reaches it (the end cut-scene tap,
// or the options' abandon), moves the cup on through the database; then the rules it rests on: points,
// simulated scores, the knockout states and the stage counter.
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks how the tournament result panel carries the cup forward in the database, once after a
/// played or abandoned match in the penalty scene and once by calling fillCurrentMatch directly on
/// a panel from Panel. Cup states come from TournamentScreensTests.Saved and Bracket, which write
/// rows and then reboot on the same data folder, so the game reads them back as a saved cup.
/// Assertions query the SimpleSQL tables, the result panel's labels and GameProperties; the stage
/// is checked both in the Player row and in GameProperties.tournamentStage. The last tests drive
/// ScoreGenerator alone to check its simulated scores.
/// </summary>
public class TournamentProgressTests
{
	/// <summary>
	/// Receives one chosen State column under the alias S, so the same class serves every round.
	/// </summary>
	class State { public string TeamName { get; set; } public string S { get; set; } }

	/// <summary>
	/// Looked up anew on every use.
	/// </summary>
	static SimpleSQLManager Db { get { return Play.Find<SimpleSQLManager>(); } }
	/// <summary>
	/// Single fails unless there is exactly one Player row.
	/// </summary>
	static int Stage { get { return Db.Query<DBPlayer>("SELECT * FROM Player").Single().TournamentStage; } }
	static string Labels(GameObject o) { return string.Join(" ", o.GetComponentsInChildren<UILabel>().Select(l => l.text)); }
	static string Short(string team) { return TeamContainer.mTeamDictionary[team].mShortName; }
	static List<DBKnockOutMatch> Matches(int level) { return Db.Query<DBKnockOutMatch>("SELECT * FROM KnockOutMatches WHERE MatchLevel = ? ORDER BY MatchNumber", level); }
	/// <summary>
	/// The column number is joined into the name: 4 reads State4.
	/// </summary>
	static Dictionary<string, string> States(int column) { return Db.Query<State>("SELECT TeamName, State" + column + " AS S FROM KnockOutTeams").ToDictionary(s => s.TeamName, s => s.S); }

	/// <summary>Brazil's cup saved at a knockout stage with the bracket played so far, continued from the menu.</summary>
	static void Continue(int stage)
	{
		// The bracket is written up to the given stage, so the player continues into that round.
		TournamentScreensTests.Saved("Brazil", stage, db => TournamentScreensTests.Bracket(db, stage));
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onContinueClicked");
	}

	/// <summary>Start on the table or the bracket, Play on the locked settings, then the intro.</summary>
	static FiveonFivePenaltyScript Kickoff(string screen)
	{
		// The cup locks the settings, so Play is pressed at once; eight seconds cover the intro.
		Play.Do("press " + screen + ".onStartClick", "press GameSettingsSceneScript.onPlayClicked", "wait 8");
		Assert.Equal("PenaltyScene", Play.Scene);
		return Play.Find<FiveonFivePenaltyScript>();
	}

	/// <summary>Every shot at the goal, a dive at each AI shot, replays skipped, then the end cut-scene tap.</summary>
	static FiveonFivePenaltyScript PlayOut(FiveonFivePenaltyScript c)
	{
		// At most 30 turns. Every kick is aimed at the goal, and the keeper's turn gets the same
		// fixed tap.
		for (int turn = 0; turn < 30 && !GameObject.Find("CutSceneTapButton"); turn++)
		{
			string now = c.CurrentTurn;
			if (GameObject.Find("StressTapButton")) Play.Do("press FiveonFivePenaltyScript.onStressAnimationTap");
			Play.Do("wait 0.6", now == "GK" ? "tap 640 237" : PenaltyTests.Goal);
			// Continue is pressed whenever its button shows, which ends a replay instead of
			// waiting for it.
			for (int i = 0; i < 60 && c.CurrentTurn == now && !GameObject.Find("CutSceneTapButton"); i++)
				Play.Do(GameObject.Find("ContinueButton") ? "press FiveonFivePenaltyScript.onContinueClicked" : "wait 0.5");
		}
		Play.Do("press FiveonFivePenaltyScript.onCutSceneTap");
		return c;
	}

	/// <summary>
	/// Quitting from the pause menu asks for confirmation; OK leaves the match as abandoned.
	/// </summary>
	static void Abandon() { Play.Do("press FiveonFivePenaltyScript.onPauseClicked", "press OptionsScript.onQuitClicked", "press OptionsScript.onAbandonOkClicked", "wait 0.1"); }

	/// <summary>The tournament result panel of a penalty scene opened on Brazil's cup saved at stage.</summary>
	static GameEndedScript Panel(int stage, System.Action<SimpleSQLManager> rows)
	{
		TournamentScreensTests.Saved("Brazil", stage, rows);
		// These properties are set before the load, so the scene opens as a tournament match of
		// Brazil against Germany.
		GameProperties.gameMode = "tournament";
		GameProperties.team = "Brazil";
		GameProperties.opposingTeam = "Germany";
		Application.LoadLevel("PenaltyScene");
		Play.Do("wait 0.1");
		// The panel is returned without a match being played, so tests feed it results through
		// fillCurrentMatch.
		return Play.Find<FiveonFivePenaltyScript>().TournamentGameEndedPanel.GetComponent<GameEndedScript>();
	}

	[Fact]
	public void GroupMatchPlayedIsStoredWithTheRoundSimulatedAndTheStageAdvanced()
	{
		Play.Boot();
		Play.Do("wait 5");
		// Stage 0 makes the cup button start a new cup.
		GameProperties.tournamentStage = 0;
		Play.Do("press MainMenuScript.onCupClicked", "press PlayModeScript.onPenaltyClick", "click BRA", "press GroupsSceneScript.onNextClicked");
		var c = PlayOut(Kickoff("TournamentScript"));
		GameEndedScript e = c.TournamentGameEndedPanel.GetComponent<GameEndedScript>();
		Assert.True(c.PlayerScore > c.AIScore);
		// Brazil's first group game is against Croatia, shown by short names.
		Assert.StartsWith("BRA " + c.PlayerScore + " CRO " + c.AIScore + " Congratulations! You have won the match!", Labels(e.gameObject));
		List<DBGroupMatch> rows = Db.Query<DBGroupMatch>("SELECT * FROM GroupMatches");
		// The whole first round is stored, 16 rows: the played match and the simulated ones.
		Assert.Equal(Enumerable.Repeat(1, 16), rows.Select(r => r.MatchLevel));
		DBGroupMatch own = rows.Single(r => r.Side1 == "Brazil");
		Assert.Equal(("Croatia", c.PlayerScore, c.AIScore), (own.Side2, own.Goals1, own.Goals2));
		// The other-matches panel has one child per other row, in row order, each with short names
		// and goals.
		Assert.Equal(rows.Where(r => r != own).Select(r => Short(r.Side1) + " " + Short(r.Side2) + " " + r.Goals1 + " " + r.Goals2),
			e.otherMatchesPanel.transform.Cast<Transform>().Select(p => Labels(p.gameObject)));
		Assert.Equal((3, c.PlayerScore, c.AIScore), Db.Query<DBTeam>("SELECT * FROM Teams WHERE TeamName = 'Brazil'").Select(t => (t.Points, t.GoalsFor, t.GoalsAgainst)).Single());
		// One group match moves the stage from 1 to 2.
		Assert.Equal((2, 2), (Stage, GameProperties.tournamentStage));
		Play.Do("press GameEndedScript.onNextClicked");
		Assert.Equal("TournamentScene", Play.Scene);
		Play.NoErrors();
	}

	[Fact]
	public void AbandonedSemiFinalIsALossThatSendsThePlayerToTheThirdPlaceMatch()
	{
		Continue(6);
		Kickoff("KnockOutSceneScript");
		Abandon();
		// An abandoned semi-final counts as a loss and moves the stage to 7, the third-place
		// match.
		Assert.Equal(("MainMenuScene", 7, 7), (Play.Scene, Stage, GameProperties.tournamentStage));
		List<DBKnockOutMatch> semis = Matches(6);
		// The stored number is one below the match's bracket number: row 12 is "Match 13". Only
		// the first semi's goals are fixed; the second is simulated.
		Assert.Equal(new[] { "12 Brazil Switzerland 0 3", "13 Spain Argentina" }, semis.Select((m, i) => m.MatchNumber + " " + m.Team1 + " " + m.Team2 + (i == 0 ? " " + m.Goals1 + " " + m.Goals2 : "")));
		Assert.Equal(("Loser of Match 13", "Winner of Match 13"), (States(4)["Brazil"], States(4)["Switzerland"]));
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onContinueClicked");
		List<GameObject> p = Play.Find<KnockOutSceneScript>().mMatchPanels;
		// The loss appears on the bracket as 0–3.
		Assert.Equal(("0 3", semis[1].Goals1 + " " + semis[1].Goals2), (Labels(p[12]), Labels(p[13])));
		Assert.True(p[14].transform.Find("Team1/SelectedTexture").gameObject.activeSelf);
		// The third-place opponent is the loser of the other semi-final.
		Assert.Equal(semis[1].Goals1 > semis[1].Goals2 ? "Argentina" : "Spain", GameProperties.opposingTeam);
		Play.NoErrors();
	}

	[Fact]
	public void FinalPlayedShowsThePlacementOnTheFinalPanelAndTheMenuOffersToContinue()
	{
		Continue(7);
		var c = PlayOut(Kickoff("KnockOutSceneScript"));
		Assert.True(GameProperties.opposingTeam == "Spain" && c.PlayerScore > c.AIScore);
		// After the final, the final panel replaces the tournament panel.
		Assert.True(c.FinalGameEndedPanel.activeSelf && !c.TournamentGameEndedPanel.activeSelf);
		Assert.Equal("You Win! You have won the cup! QUIT", Labels(c.FinalGameEndedPanel));
		Assert.Equal("Brazil", c.TournamentGameEndedPanel.GetComponent<GameEndedScript>().finalFlagTexture.mainTexture.name);
		// The first row pairs the two semi-final losers, the second is the final.
		Assert.Equal(new[] { "Switzerland Argentina", "Brazil Spain" }, Matches(7).Select(m => m.Team1 + " " + m.Team2));
		Assert.Equal(("Winner of Match 16", "Eliminated"), (States(5)["Brazil"], States(5)["Spain"]));
		Assert.Equal((8, 8), (Stage, GameProperties.tournamentStage));
		// After quitting, the finished cup is kept, so the cup button offers to continue.
		Play.Do("press GameEndedScript.onQuitClicked", "wait 0.1", "press MainMenuScript.onCupClicked");
		Assert.Equal("TournamentContinueScene", Play.Scene);
		Play.NoErrors();
	}

	[Fact]
	public void KnockOutLossWipesTheCupAndTheMenuStartsANewOne()
	{
		// Stage 4 is the first knockout round.
		Continue(4);
		Kickoff("KnockOutSceneScript");
		Abandon();
		Assert.Equal(("MainMenuScene", 0), (Play.Scene, GameProperties.tournamentStage));
		// DBPlayer is used for every table; only emptiness is checked, so the row type does not
		// matter.
		foreach (string table in new[] { "Teams", "GroupMatches", "Player", "KnockOutTeams", "KnockOutMatches" })
			Assert.Empty(Db.Query<DBPlayer>("SELECT * FROM " + table));
		// With no saved cup, the cup button opens mode selection instead of the continue screen.
		Play.Do("press MainMenuScript.onCupClicked");
		Assert.Equal("PlayModeScene", Play.Scene);
		Play.NoErrors();
	}

	[Fact]
	public void AWinGivesThreePointsADrawOneEachALossNone()
	{
		GameEndedScript e = Panel(1, db => { });
		// A draw, a win and a loss. Each call stores one group round and adds one to the stage,
		// from 1 to 4.
		e.fillCurrentMatch(2, 2, 10);
		e.fillCurrentMatch(3, 1, 10);
		e.fillCurrentMatch(0, 2, 10);
		Assert.Equal((4, 4), (Stage, GameProperties.tournamentStage));
		List<DBGroupMatch> rows = Db.Query<DBGroupMatch>("SELECT * FROM GroupMatches");
		// The loss is stored with Cameroon as the first side.
		Assert.Equal(new[] { "1 Brazil Croatia 2 2", "2 Brazil Mexico 3 1", "3 Cameroon Brazil 2 0" },
			rows.Where(r => r.Side1 == "Brazil" || r.Side2 == "Brazil").Select(r => r.MatchLevel + " " + r.Side1 + " " + r.Side2 + " " + r.Goals1 + " " + r.Goals2));
		// Every team, simulated or not, must have 3 points per win plus 1 per draw.
		foreach (DBTeam t in Db.Query<DBTeam>("SELECT * FROM Teams"))
			Assert.Equal(3 * rows.Count(r => r.Side1 == t.TeamName && r.Goals1 > r.Goals2 || r.Side2 == t.TeamName && r.Goals2 > r.Goals1)
				+ rows.Count(r => (r.Side1 == t.TeamName || r.Side2 == t.TeamName) && r.Goals1 == r.Goals2), t.Points);
		// Brazil: 3 + 1 + 0 = 4 points, 2 + 3 + 0 = 5 goals for, 2 + 1 + 2 = 5 against.
		Assert.Equal((4, 5, 5), Db.Query<DBTeam>("SELECT * FROM Teams WHERE TeamName = 'Brazil'").Select(t => (t.Points, t.GoalsFor, t.GoalsAgainst)).Single());
	}

	[Theory]
	[InlineData("penalty")]
	[InlineData("freekick")]
	public void SimulatedScoresAreNeverADrawAndTheStrongerSideWinsMore(string mode)
	{
		// A fixed seed keeps the 400 simulated results the same from run to run.
		UnityEngine.Random.seed = 1;
		GameProperties.playMode = mode;
		var g = new ScoreGenerator();
		List<KeyValuePair<int, int>> s = Enumerable.Range(0, 400).Select(i => g.generateScores("Brazil", "Iran")).ToList();
		Assert.DoesNotContain(s, x => x.Key == x.Value);
		// Iran wins at least once, but fewer times than Brazil.
		Assert.InRange(s.Count(x => x.Key < x.Value), 1, s.Count(x => x.Key > x.Value) - 1);
	}

	[Fact]
	public void SimulatedSidesOfEqualDifficultyWinEquallyOften()
	{
		UnityEngine.Random.seed = 1;
		GameProperties.playMode = "penalty";
		Team spain = TeamContainer.mTeamDictionary["Spain"], argentina = TeamContainer.mTeamDictionary["Argentina"];
		int difficulty = spain.mDifficulty;
		// The dictionary is static and outlives this test, so the change is undone in the finally
		// block.
		spain.mDifficulty = argentina.mDifficulty = 1;
		try
		{
			var g = new ScoreGenerator();
			// Between 160 and 240 wins out of 400, that is 40% to 60%.
			Assert.InRange(Enumerable.Range(0, 400).Select(i => g.generateScores("Spain", "Argentina")).Count(s => s.Key > s.Value), 160, 240);
		}
		finally { spain.mDifficulty = argentina.mDifficulty = difficulty; }
	}

	[Fact]
	public void EachKnockOutLevelWritesItsRowsInBracketOrderAndMovesWinnerAndLoserOn()
	{
		// A bracket at stage 4 writes only the knockout teams' first states; no matches are played
		// yet.
		GameEndedScript e = Panel(4, db => TournamentScreensTests.Bracket(db, 4));
		for (int level = 4; level <= 7; level++)
		{
			e.fillCurrentMatch(3, 1, 10);
			Assert.Equal((level + 1, level + 1), (Stage, GameProperties.tournamentStage));
			// Level 4 writes State2, and so on up to State5 for the final.
			Dictionary<string, string> state = States(level - 2);
			foreach (DBKnockOutMatch m in Matches(level))
			{
				// The stored number plus one is the number used in the state text.
				string n = (m.MatchNumber + 1).ToString();
				bool first = m.Goals1 > m.Goals2;
				// Only semi-final losers (level 6) move on, to the third-place match; other losers
				// are eliminated.
				Assert.Equal(("Winner of Match " + n, level == 6 ? "Loser of Match " + n : "Eliminated"), (state[first ? m.Team1 : m.Team2], state[first ? m.Team2 : m.Team1]));
			}
		}
		// The rows of all four levels are stored in the container's order.
		Assert.Equal(KnockOutMatchContainer.mKnockOutMatchList.Select(m => m.MatchLevel), Db.Query<DBKnockOutMatch>("SELECT * FROM KnockOutMatches ORDER BY MatchNumber").Select(m => m.MatchLevel));
		Assert.Equal("You have won the cup!", e.finalMessageLabel.text);
	}
}
