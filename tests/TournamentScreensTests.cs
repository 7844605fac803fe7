// Jobs 8–12: team select, match settings, group draw, group table, knockout bracket; then the rules
// they rest on: the ranking, the player's team swapped into the draw, the random draw, the round's opponent.
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the cup screens reached before a match (team select, match settings, group draw, group
/// table, knockout bracket) by driving them with press, click, drag and key commands and reading
/// labels, textures, GameProperties and database rows. Saved builds a saved cup straight in the
/// database: it inserts the official groups' teams and a Player row, runs the caller's row writer,
/// then reboots on the same data folder so the game reads them back. Bracket adds knockout rows as
/// they would stand after each match up to a stage. Both are internal because
/// TournamentProgressTests builds on them.
/// </summary>
public class TournamentScreensTests
{
	static SimpleSQLManager Db { get { return Play.Find<SimpleSQLManager>(); } }
	static List<T> Rows<T>(string table) where T : new() { return Db.Query<T>("SELECT * FROM " + table); }

	/// <summary>A new cup from the menu: free kicks, the team clicked by its short name, the draw shown.</summary>
	static void Draw(string shortName, int seed = 1)
	{
		// The seed fixes the draw; one test goes through several seeds.
		Play.Boot(null, seed);
		Play.Do("wait 5");
		GameProperties.tournamentStage = 0;
		Play.Do("press MainMenuScript.onCupClicked", "press PlayModeScript.onFreeKickClick", "click " + shortName);
		Assert.Equal("GroupsScene", Play.Scene);
	}
	/// <summary>
	/// One list per group panel, with labels in child order.
	/// </summary>
	static List<string>[] Groups() { return Play.Find<GroupsSceneScript>().mGroupPanels.Select(p => p.GetComponentsInChildren<UILabel>().Select(l => l.text).ToList()).ToArray(); }
	static List<string>[] Official() { return GroupContainer.mGroupDictionary.Values.Select(g => g.mTeams.Select(t => t.mName).ToList()).ToArray(); }

	/// <summary>A cup saved at stage with the official draw and the rows given, read back by a new start.</summary>
	internal static void Saved(string team, int stage, Action<SimpleSQLManager> rows)
	{
		// The data folder is kept for the second boot below.
		string data = Play.Boot();
		Play.Do("wait 5");
		int id = 0;
		foreach (Group g in GroupContainer.mGroupDictionary.Values)
			foreach (Team t in g.mTeams) Db.Execute("INSERT INTO Teams VALUES(?,?,?,?,0,0,0)", id++, t.mName, t.mShortName, g.mName);
		// A stored cup for the team at this stage, in penalty mode.
		Db.Execute("INSERT INTO Player VALUES(?,?,?)", team, stage, "penalty");
		rows(Db);
		// Booting again on the same folder makes the game load the rows as a saved cup.
		Play.Boot(data);
		Play.Do("wait 5");
	}
	static void Score(SimpleSQLManager db, string team, int points, int goalsFor, int goalsAgainst)
	{
		db.Execute("UPDATE Teams SET Points = ?, GoalsFor = ?, GoalsAgainst = ? WHERE TeamName = ?", points, goalsFor, goalsAgainst, team);
	}

	/// <summary>The knockout rows of the official groups' first two, each match up to stage won 2-1 by its first side, numbered as the result panel stores them.</summary>
	internal static void Bracket(SimpleSQLManager db, int stage)
	{
		// Maps each bracket slot name to the team in it; it starts with the first two official
		// teams of each group.
		var at = new Dictionary<string, string>();
		foreach (Group g in GroupContainer.mGroupDictionary.Values)
			for (int i = 0; i < 2; i++)
			{
				at[(i == 0 ? "Winner of " : "Runner of ") + g.mName] = g.mTeams[i].mName;
				// The team's first state names its slot; the four later states start empty.
				db.Execute("INSERT INTO KnockOutTeams VALUES(?,?,'','','','')", g.mTeams[i].mName, (i == 0 ? "Winner of " : "Runner of ") + g.mName);
			}
		// Levels 4 up to stage − 1; stage 6, for example, plays levels 4 and 5.
		for (int level = 4; level < stage; level++)
		{
			var next = new Dictionary<string, string>();
			// Team1 and Team2 of the container's matches are slot names, resolved through the map.
			foreach (DBKnockOutMatch m in KnockOutMatchContainer.mKnockOutMatchList.Where(m => m.MatchLevel == level))
			{
				string w = at[m.Team1], l = at[m.Team2], won = "Winner of Match " + m.MatchNumber, lost = level == 6 ? "Loser of Match " + m.MatchNumber : "Eliminated";
				// Stored one below the container's match number, always as a 2–1 win for the first
				// side.
				db.Execute("INSERT INTO KnockOutMatches VALUES(?,?,?,?,2,1)", m.MatchNumber - 1, level, w, l);
				// The CASE gives the winner the "Winner of" state and the loser the other one, in
				// column State(level − 2).
				db.Execute("UPDATE KnockOutTeams SET State" + (level - 2) + " = CASE TeamName WHEN ? THEN ? ELSE ? END WHERE TeamName IN (?,?)", w, won, lost, w, l);
				next[won] = w;
				next[lost] = l;
			}
			// The next level looks up its slots by these new names.
			at = next;
		}
	}
	static string Text(GameObject panel, string child) { return panel.transform.Find(child).GetComponent<UILabel>().text; }
	/// <summary>
	/// Returns null when no texture is set.
	/// </summary>
	static string Flag(GameObject o, string child = null) { Texture t = (child == null ? o.transform : o.transform.Find(child)).GetComponent<UITexture>().mainTexture; return t == null ? null : t.name; }

	[Fact]
	public void TeamSelectListsTheTeamsSortedWithDifficultyAndFlagThenOpensTheDraw()
	{
		Play.Boot();
		Play.Do("wait 5");
		GameProperties.tournamentStage = 0;
		// False makes the screen pick the player's own team rather than an opponent.
		GameProperties.isChoosingOpponent = false;
		Play.Do("press MainMenuScript.onCupClicked", "press PlayModeScript.onFreeKickClick");
		TeamSelectScript t = Play.Find<TeamSelectScript>();
		GameObject[] buttons = t.mButtonPanel.GetComponentsInChildren<UIEventListener>().Select(b => b.gameObject).ToArray();
		// Buttons come in team-key order, and each flag texture carries its team's name.
		Assert.Equal(TeamContainer.mTeamDictionary.Keys.OrderBy(k => k), buttons.Select(b => Flag(b)));
		GameObject bra = buttons.Single(b => Text(b, "Label") == "BRA");
		Assert.Equal(("Brazil", "97"), (Flag(bra), Text(bra, "DifLabel")));
		Assert.Equal("CHOOSE YOUR TEAM!", t.mChooseText.text);
		// Clicking a team stores it and opens the draw.
		Play.Do("click ESP");
		Assert.Equal("GroupsScene", Play.Scene);
		Assert.Equal("Spain", GameProperties.team);
		Play.NoErrors();
	}

	[Fact]
	public void MatchSettingsTakeTeamsPitchAndBallFromThePopupsThenPlay()
	{
		Play.Boot();
		Play.Do("wait 5", "press MainMenuScript.onMatchClicked", "press PlayModeScript.onPenaltyClick",
			"press GameSettingsSceneScript.onOwnTeamPanelClicked", "click ESP", "press GameSettingsSceneScript.onOpposingTeamPanelClicked", "click ITA",
			"press GameSettingsSceneScript.onFieldSelectPanelClicked", "press GameSettingsSceneScript.onFutsalField3Clicked",
			"press GameSettingsSceneScript.onBallSelectPanelClicked", "press GameSettingsSceneScript.onBall5Clicked");
		GameSettingsSceneScript s = Play.Find<GameSettingsSceneScript>();
		Assert.Equal(("Spain", "Italy", "Spain", "Italy"), (s.mOwnLabel.text, s.mOpposingLabel.text, s.mOwnFlag.mainTexture.name, s.mOpposingFlag.mainTexture.name));
		Assert.Equal(("Spain", "Italy", "Futsal04Day", 5), (GameProperties.team, GameProperties.opposingTeam, GameProperties.location, GameProperties.BallNumber));
		// Each carousel is centred on the item chosen in its pop-up.
		Assert.Equal(("Futsal04Day", "5"), (s.mFieldScrollView.GetComponent<UICenterOnChild>().centeredObject.name, s.mBalldScrollView.GetComponent<UICenterOnChild>().centeredObject.name));
		// The pop-ups are closed, and the cup picture is hidden outside a cup.
		Assert.False(s.mPopupTeamButtonPanel.activeSelf || s.mPopupBallButtonPanel.activeSelf || s.mCupTexture.activeSelf);
		Play.NoErrors();
		Play.Do("press GameSettingsSceneScript.onPlayClicked");
		Assert.Equal("PenaltyScene", Play.Scene);
	}

	[Fact]
	public void MatchSettingsCarouselsTakePitchAndBallFromTheItemCentredAfterADrag()
	{
		Play.Boot();
		Play.Do("wait 5", "press MainMenuScript.onMatchClicked", "press PlayModeScript.onFreeKickClick",
			"drag GameSettingsSceneScript.mFieldScrollView 3000", "drag GameSettingsSceneScript.mBalldScrollView 3000");
		// A 3000 drag is expected to leave Futsal06Night and ball 1 centred.
		Assert.Equal(("Futsal06Night", 1), (GameProperties.location, GameProperties.BallNumber));
		Play.Do("drag GameSettingsSceneScript.mFieldScrollView -620", "drag GameSettingsSceneScript.mBalldScrollView -280");
		Assert.Equal(("Futsal04Day", 2), (GameProperties.location, GameProperties.BallNumber));
		Play.Do("press GameSettingsSceneScript.onPlayClicked", "wait 1");
		// The match scene writes the location it loaded to the log.
		Assert.Contains("Location:Futsal04Day", Debug.Lines);
		Play.NoErrors();
	}

	[Fact]
	public void GroupDrawShowsTheOfficialGroupsAndNextStoresTheCup()
	{
		Draw("BRA");
		Assert.Equal(Official(), Groups());
		// Brazil is highlighted in the first group.
		Assert.True(Play.Find<GroupsSceneScript>().mGroupPanels[0].transform.Find("teamNameLabel(Clone)/SelectedTexture").gameObject.activeSelf);
		Play.Do("press GroupsSceneScript.onNextClicked");
		Assert.Equal("TournamentScene", Play.Scene);
		// Teams rows in Id order follow the official groups in order.
		Assert.Equal(Official().SelectMany(g => g), Db.Query<DBTeam>("SELECT * FROM Teams ORDER BY Id").Select(t => t.TeamName));
		DBPlayer p = Rows<DBPlayer>("Player").Single();
		Assert.Equal(("Brazil", 1, "freekick"), (p.CurrentTeam, p.TournamentStage, p.GameType));
		Play.NoErrors();
	}

	[Fact]
	public void GroupTableShowsPlayedScoresSetsTheRoundsOpponentAndStartLocksTheSettings()
	{
		Saved("Brazil", 2, db =>
		{
			// Two group A results of the first round.
			db.Execute("INSERT INTO GroupMatches VALUES(?,1,?,?,?,?)", "Group A", "Brazil", "Croatia", 3, 1);
			db.Execute("INSERT INTO GroupMatches VALUES(?,1,?,?,?,?)", "Group A", "Mexico", "Cameroon", 0, 2);
			Score(db, "Brazil", 3, 3, 1); Score(db, "Cameroon", 3, 2, 0); Score(db, "Croatia", 0, 1, 3); Score(db, "Mexico", 0, 0, 2);
		});
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onContinueClicked");
		IEnumerable<string> a = Play.Find<TournamentScript>().mGroupPanels[0].GetComponentsInChildren<UILabel>().Select(l => l.text);
		// The first 28 labels: each team's points, goals for and goals against in table order,
		// then the played results and the unplayed Brazil–Mexico pair.
		Assert.Equal("BRA 3 3 1 CMR 3 2 0 CRO 0 1 3 MEX 0 0 2 BRA 3 CRO 1 MEX 0 CMR 2 BRA - MEX -", string.Join(" ", a.Take(28)));
		// The round's opponent is Brazil's next unplayed match.
		Assert.Equal("Mexico", GameProperties.opposingTeam);
		Play.Do("press TournamentScript.onStartClick");
		GameSettingsSceneScript s = Play.Find<GameSettingsSceneScript>();
		Assert.Equal(("Brazil", "Mexico", "Futsal03Day", 3), (s.mOwnLabel.text, s.mOpposingLabel.text, GameProperties.location, GameProperties.BallNumber));
		Assert.True(s.mCupTexture.activeSelf);
		// In a cup both carousels are frozen, so the drag below changes nothing.
		Assert.False(s.mFieldScrollView.GetComponent<UIScrollView>().enabled || s.mBalldScrollView.GetComponent<UIScrollView>().enabled);
		Play.Do("drag GameSettingsSceneScript.mFieldScrollView 600");
		Assert.Equal("Futsal03Day", GameProperties.location);
		foreach (string locked in new[] { "onOwnTeamPanelClicked", "onOpposingTeamPanelClicked", "onFieldSelectPanelClicked", "onBallSelectPanelClicked" })
			Assert.StartsWith("no button", HostGame.Run("press GameSettingsSceneScript." + locked));
		Play.NoErrors();
	}

	[Fact]
	public void BracketShowsTheRoundsReachedSetsTheOpponentAndQuitWipesTheFinishedCup()
	{
		Saved("Brazil", 6, db => Bracket(db, 6));
		Play.Do("press MainMenuScript.onCupClicked", "press TournamentContinueSceneScript.onContinueClicked");
		List<GameObject> p = Play.Find<KnockOutSceneScript>().mMatchPanels;
		// Stage 6 means levels 4 and 5 are played, 8 + 4 = 12 matches at 2–1; four remain blank.
		Assert.Equal(Enumerable.Repeat("2-1", 12).Concat(Enumerable.Repeat("-", 4)), p.Select(x => Text(x, "Score1") + "-" + Text(x, "Score2")));
		// The semi-final shows Brazil against Switzerland; the third-place panel has no team yet.
		Assert.Equal(("Brazil", "Switzerland", null), (Flag(p[12], "Team1"), Flag(p[12], "Team2"), Flag(p[14], "Team1")));
		Assert.True(p[12].transform.Find("Team1/SelectedTexture").gameObject.activeSelf);
		Assert.Equal("Switzerland", GameProperties.opposingTeam);
		Db.Execute("DELETE FROM KnockOutTeams");
		Db.Execute("DELETE FROM KnockOutMatches");
		Bracket(Db, 8);
		// Every match, the final included, is now played.
		Db.Execute("UPDATE Player SET TournamentStage = 8");
		Play.Do("press KnockOutSceneScript.onStartClick");
		Assert.Equal(("GameSettingsScene", "Futsal03Night"), (Play.Scene, GameProperties.location));
		Play.Do("key Escape");
		KnockOutSceneScript k = Play.Find<KnockOutSceneScript>();
		// Escape returns to the bracket, where the final shows 2–1 with Spain second.
		Assert.Equal(("2", "1", "Spain"), (Text(k.mMatchPanels[15], "Score1"), Text(k.mMatchPanels[15], "Score2"), Flag(k.mMatchPanels[15], "Team2")));
		// With the cup over, Start and Back are hidden and only Quit remains.
		Assert.False(k.mStartButton.activeSelf || k.mBackButton.activeSelf);
		Play.Do("press KnockOutSceneScript.onQuitClicked");
		Assert.Equal(("MainMenuScene", 0), (Play.Scene, GameProperties.tournamentStage));
		Assert.Empty(Rows<DBPlayer>("Player"));
		Assert.Empty(Rows<DBKnockOutTeam>("KnockOutTeams"));
		Play.NoErrors();
	}

	[Fact]
	public void TopTwoByPointsGoalDifferenceAndGoalsScoredGoThroughAndTheThirdIsOut()
	{
		Saved("Brazil", 4, db =>
		{
			// Ids 0 to 3 in each group get 9, 6, 3 and 0 points; group A is then set by hand.
			db.Execute("UPDATE Teams SET Points = 3 * (3 - Id % 4)");
			// Brazil and Croatia tie on points and goal difference, so Brazil's 5 goals to 4 put
			// it second; Mexico's difference of 0 puts it fourth.
			Score(db, "Cameroon", 6, 5, 2); Score(db, "Brazil", 3, 5, 4); Score(db, "Croatia", 3, 4, 3); Score(db, "Mexico", 3, 9, 9);
		});
		Application.LoadLevel("TournamentScene");
		Play.Do("wait 0.1");
		TournamentScript t = Play.Find<TournamentScript>();
		Assert.Equal(new[] { "CMR", "BRA", "CRO", "MEX" }, t.mGroupPanels[0].GetComponentsInChildren<UILabel>().Take(16).Where((l, i) => i % 4 == 0).Select(l => l.text));
		Assert.Equal("Conguratulations! You have passed to the knock out stage!", t.mPopuplabel.text);
		List<DBKnockOutTeam> ko = Rows<DBKnockOutTeam>("KnockOutTeams");
		Assert.Equal(16, ko.Count);
		// Rows follow the ranking: group winner, then runner-up.
		Assert.Equal(("Cameroon", "Brazil"), (ko[0].TeamName, ko[1].TeamName));
		Assert.Equal(("Winner of Group A", "Runner of Group A"), (ko[0].State1, ko[1].State1));
		Play.Do("press TournamentScript.onPopupOkClicked", "press TournamentScript.onStartClick");
		// The first knockout opponent of Brazil is Spain.
		Assert.Equal(("KnockOutScene", "Spain"), (Play.Scene, GameProperties.opposingTeam));
		Application.LoadLevel("TournamentScene");
		Play.Do("wait 0.1", "press TournamentScript.onStartClick");
		Assert.Equal("KnockOutScene", Play.Scene);
		// Opening the table again does not rewrite the knockout rows.
		Assert.Equal(ko.Select(r => r.TeamName + r.State1), Rows<DBKnockOutTeam>("KnockOutTeams").Select(r => r.TeamName + r.State1));
		Db.Execute("DELETE FROM KnockOutTeams");
		// Croatia finished third, so the same table now means the cup is lost.
		Db.Execute("UPDATE Player SET CurrentTeam = ?", "Croatia");
		Application.LoadLevel("TournamentScene");
		Play.Do("wait 0.1");
		t = Play.Find<TournamentScript>();
		Assert.Equal("You could not pass the group stage.", t.mPopuplabel.text);
		Assert.False(t.mStartButton.activeSelf);
		Assert.Equal(0, GameProperties.tournamentStage);
		// Failing the group stage wipes the cup.
		Assert.Empty(Rows<DBTeam>("Teams"));
		Play.Do("press TournamentScript.onBackClicked");
		Assert.Equal("MainMenuScene", Play.Scene);
		Play.NoErrors();
	}

	[Fact]
	public void NonOfficialTeamTakesTheDrawPlaceOfAnOfficialTeamOfItsSeed()
	{
		// Seeds 5 to 8 give different draws to check.
		for (int seed = 5; seed <= 8; seed++)
		{
			Draw("CHN", seed);
			List<string>[] draw = Groups(), official = Official();
			int g = Array.FindIndex(draw, x => x.Contains("China")), i = draw[g].IndexOf("China");
			// China takes the place of a seed-3 team, and every other place stays official.
			Assert.Equal(3, TeamContainer.mTeamDictionary[official[g][i]].mSeed);
			official[g][i] = "China";
			Assert.Equal(official, draw);
			Assert.True(Play.Find<GroupsSceneScript>().mGroupPanels[g].transform.GetChild(i).Find("SelectedTexture").gameObject.activeSelf);
		}
	}

	[Fact]
	public void RandomDrawTakesOneTeamOfEachSeedIntoEachGroupAndResetRestoresTheDraw()
	{
		Draw("TUR");
		List<string>[] first = Groups();
		Play.Do("press GroupsSceneScript.onRandomClicked");
		List<string>[] draw = Groups();
		// Each group holds one team of each seed, 1 to 4.
		Assert.All(draw, g => Assert.Equal(new[] { 1, 2, 3, 4 }, g.Select(t => TeamContainer.mTeamDictionary[t].mSeed)));
		Assert.Equal(32, draw.SelectMany(g => g).Distinct().Count());
		Assert.Contains("Turkey", draw.SelectMany(g => g));
		Assert.NotEqual(first, draw);
		Play.Do("press GroupsSceneScript.onResetClicked");
		// Reset brings back the draw shown before the random one.
		Assert.Equal(first, Groups());
		Play.NoErrors();
	}
}
