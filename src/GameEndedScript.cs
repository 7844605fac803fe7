/*
 * Builds the end-of-match screen: it shows both sides' flags, short names and scores, adds the
 * result to running statistics in the SimpleSQL database and, in tournament mode, simulates and
 * stores the rest of the current round before advancing the stage. fillCurrentMatch is the entry
 * point. It takes the group path for stages up to 3 (getCurrentTeams, then fillOtherMatches and
 * writeMatch) or the knockout path for stages 4 to 7 (getKnockOutTeams, then fillKnockOutMatches
 * and checkFinalState). The loaded team lists, the player's two scores and the elimination,
 * playoff and winner flags are fields shared across these calls, so each loader must run before
 * its filler. GameProperties.tournamentStage is read throughout and is advanced only at the end,
 * both in memory and in the Player table.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

public class GameEndedScript : MonoBehaviour
{
    public SimpleSQL.SimpleSQLManager dbManager;

    public UILabel team1NameLabel;
    public UILabel team1ScoreLabel;
    public UITexture team1FlagTexture;

    public UILabel team2NameLabel;
    public UILabel team2ScoreLabel;
    public UITexture team2FlagTexture;

    public UILabel congratsLabel;
    public UILabel messageLabel;

    public UILabel finalCongratsLabel;
    public UILabel finalMessageLabel;
    public UITexture finalFlagTexture;

    public GameObject otherMatchesPanel;
    public GameObject matchPanelPrefab;

    public GameObject mNextButton;
    public GameObject mQuitButton;
    public GameObject mFinalGameEndedPanel;

    /// <summary>
    /// Teams per group name in ascending Id order, filled by getCurrentTeams; writeMatch indexes it
    /// with 0-based fixture positions.
    /// </summary>
    private Dictionary<string, List<DBTeam>> mGroupsList;
    /// <summary>
    /// Every KnockOutTeams row, loaded by getKnockOutTeams before fillKnockOutMatches reads it.
    /// </summary>
    private List<DBKnockOutTeam> mKnockOutTeams;

    private ScoreGenerator mScoreGenerator;

    /// <summary>
    /// Count of rows already placed on the group results panel; each new row sits 55 units below
    /// the previous one. It is not reset inside a call, so rows from all groups stack in one
    /// column.
    /// </summary>
    private int mMatchLabelCounter;

    /// <summary>
    /// The player's goals (mScore1) and the opponent's goals (mScore2), as passed to
    /// fillCurrentMatch. They are kept from the player's side whichever slot the player holds in a
    /// fixture.
    /// </summary>
    private int mScore1;
    private int mScore2;

    /// <summary>
    /// Set when the player strictly loses a knockout match. checkFinalState reads it, and at stage
    /// 6 clears it again so the third-place match can be judged on its own.
    /// </summary>
    private bool mPlayerEliminated;
    /// <summary>
    /// Set when the player's match is fed from a "Loser of Match 13" or "Loser of Match 14" slot,
    /// which marks it as the third-place playoff rather than the final.
    /// </summary>
    private bool mIsPlayoff;

    /// <summary>
    /// Winner of knockout match index 15, the final, quoted in the third- and fourth-place
    /// messages.
    /// </summary>
    private string mWinner;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Called once a match finishes. When isAbandoned is true, neither this object nor the final
    /// panel is activated, but statistics and tournament tables are still written.
    /// </summary>
    public void fillCurrentMatch( int score1 , int score2, int totalShots, bool isAbandoned = false )
    {
    	if ( !isAbandoned )
		    this.gameObject.SetActive( true );

        // A new generator per call; both fill methods use it to simulate scores for the matches
        // the player is not in.
        mScoreGenerator = new ScoreGenerator();

        team1NameLabel.text = TeamContainer.mTeamDictionary[GameProperties.team].mShortName;
        team1ScoreLabel.text = score1.ToString();
        team1FlagTexture.mainTexture = Resources.Load ("Flags/"+GameProperties.team) as Texture;
        mScore1 = score1;

        team2NameLabel.text = TeamContainer.mTeamDictionary[GameProperties.opposingTeam].mShortName;
        team2ScoreLabel.text = score2.ToString();
        team2FlagTexture.mainTexture = Resources.Load ("Flags/"+GameProperties.opposingTeam) as Texture;
        mScore2 = score2;

        // A draw falls into the else branch, so it is reported to analytics and labelled as a
        // loss.
        if( mScore1 > mScore2 )
        {
            GA.API.Design.NewEvent("MatchWon:" + GameProperties.gameMode + ":" + GameProperties.playMode + ":" + GameProperties.team + ":" + GameProperties.opposingTeam);
            congratsLabel.text = Localization.Get("Congratulations!");
            messageLabel.text = Localization.Get("You have won the match!");
        }
        else
        {
            GA.API.Design.NewEvent("MatchLost:" + GameProperties.gameMode + ":" + GameProperties.playMode + ":" + GameProperties.team + ":" + GameProperties.opposingTeam);
            congratsLabel.text = Localization.Get("Too Bad!");
            messageLabel.text = Localization.Get("You have lost the match!");
        }

        // Must come after mScore1 and mScore2 are stored, because recordMatchStatistics reads
        // those fields instead of taking parameters.
        recordMatchStatistics(totalShots);

        if( GameProperties.gameMode == "tournament" )
        {
        	// Stages 1 to 3 are group rounds and 4 to 7 are knockout rounds. The value here is the
        	// round just played; it is raised only after that round is saved.
        	if( GameProperties.tournamentStage > 3 )
        	{
        		getKnockOutTeams();
        		fillKnockOutMatches();

        		// Stage 7 holds the final and the playoff, so the regular panel is swapped for
        		// mFinalGameEndedPanel. checkFinalState has already filled that panel's labels
        		// inside fillKnockOutMatches.
        		if( GameProperties.tournamentStage == 7 )
        		{
        			this.gameObject.SetActive( false );
				    if ( !isAbandoned )
        				mFinalGameEndedPanel.SetActive( true );

                    finalFlagTexture.mainTexture = Resources.Load ("Flags/"+GameProperties.team) as Texture;
        		}
        	}
        	else
        	{
                getCurrentTeams();
                fillOtherMatches();
        	}

            // Runs on both paths and after the fill methods, because those methods derive their
            // match indices and state columns from the current stage.
            increaseTournamentStage();

            // Lets the NGUI panel pick up the match rows just added as its children.
            otherMatchesPanel.GetComponent<UIPanel> ().Refresh();
        }
    }

    /// <summary>
    /// Adds this match to a statistics table whose name is built from locationType and playMode.
    /// The shot total is split between the two sides, and the odd shot goes to the player: 9 shots
    /// give 5 for and 4 against. A draw takes the MatchesLost branch.
    /// </summary>
    private void recordMatchStatistics(int totalShots)
    {
        string query;
        float totalShotsF = totalShots;

        if( mScore1 > mScore2 )
        {
            query = "UPDATE " + GameProperties.locationType + "_" + GameProperties.playMode + "_statistics SET MatchesWon = MatchesWon+1, GoalsFor = GoalsFor + " + mScore1 + ", GoalsAgainst = GoalsAgainst + " + mScore2 + ", TotalShotsFor = TotalShotsFor + " + Mathf.CeilToInt(totalShotsF / 2.0f) + ", TotalShotsAgainst = TotalShotsAgainst + " + Mathf.FloorToInt(totalShotsF / 2.0f);
        }
        else
        {
            query = "UPDATE " + GameProperties.locationType + "_" + GameProperties.playMode + "_statistics SET MatchesLost = MatchesLost+1, GoalsFor = GoalsFor + " + mScore1 + ", GoalsAgainst = GoalsAgainst + " + mScore2 + ", TotalShotsFor = TotalShotsFor + " + Mathf.CeilToInt(totalShotsF / 2.0f) + ", TotalShotsAgainst = TotalShotsAgainst + " + Mathf.FloorToInt(totalShotsF / 2.0f);
        }
        dbManager.Execute(query);	
    }

    /// <summary>
    /// Resolves every match of the current knockout round. The player's match takes the real score,
    /// and every other match is simulated and shown as a row. Each result is inserted and the
    /// teams' next-round state is written by updateKnockOutTeam. The 16 match slots are split by
    /// stage: stage 4 uses indices 0 to 7, stage 5 uses 8 to 11, stage 6 uses 12 and 13, and stage
    /// 7 uses 14 and 15.
    /// </summary>
    private void fillKnockOutMatches()
    {
    	int startingPos = 0;
    	int matchCount = 0;
		
		switch( GameProperties.tournamentStage )
		{
			case 4:
				startingPos = 0;
				matchCount = 8;
			break;
			case 5:
				startingPos = 8;
				matchCount = 4;
			break;
			case 6:
				startingPos = 12;
				matchCount = 2;
			break;
			case 7:
				startingPos = 14;
				matchCount = 2;
			break;
		}

    	// Maps each active slot label to the team holding it. The label is the team's State1 to
    	// State4 value for stages 4 to 7, so a slot name from KnockOutMatchContainer resolves to a
    	// team. A duplicate label makes Add throw, and a slot with no holder makes the lookups
    	// below throw.
    	Dictionary<string, DBKnockOutTeam> teamDictionary = new Dictionary<string, DBKnockOutTeam>();

        foreach( DBKnockOutTeam team in mKnockOutTeams )
        {
        	switch( GameProperties.tournamentStage )
		    {
			    case 4:
                    if( team.State1 != "Eliminated" && team.State1 != string.Empty )
				        teamDictionary.Add( team.State1, team );
			    break;
			    case 5:
                    if( team.State2 != "Eliminated" && team.State2 != string.Empty )
				        teamDictionary.Add( team.State2, team );
			    break;
			    case 6:
                    if( team.State3 != "Eliminated" && team.State3 != string.Empty )
				        teamDictionary.Add( team.State3, team );
			    break;
			    case 7:
                    if( team.State4 != "Eliminated" && team.State4 != string.Empty )
				        teamDictionary.Add( team.State4, team );
			    break;
		    }
        }

        int localMatchPosition = 0;

        for( int i = startingPos; i < startingPos + matchCount; ++i )
    	{
            string comingFromTeam1 = string.Empty;
            string comingFromTeam2 = string.Empty;

    		DBKnockOutMatch kMatch = new DBKnockOutMatch();

    		kMatch.MatchNumber = i;
    		kMatch.MatchLevel = GameProperties.tournamentStage;

            string team1Name = teamDictionary[ KnockOutMatchContainer.mKnockOutMatchList[i].Team1 ].TeamName;
            kMatch.Team1 = team1Name;
            comingFromTeam1 = KnockOutMatchContainer.mKnockOutMatchList[i].Team1;

			string team2Name = teamDictionary[ KnockOutMatchContainer.mKnockOutMatchList[i].Team2 ].TeamName;
            comingFromTeam2 = KnockOutMatchContainer.mKnockOutMatchList[i].Team2;
    		kMatch.Team2 = team2Name;

            Debug.Log( "Teams: " + team1Name + " - " + team2Name );
            
            // Only matches without the player are simulated and drawn; localMatchPosition starts
            // at 0 each call and moves each row 55 units lower.
            if( team1Name != GameProperties.team && team2Name != GameProperties.team )
            {
                // create UI    
                GameObject newMatchPanel = NGUITools.AddChild(otherMatchesPanel, matchPanelPrefab);
                newMatchPanel.transform.localPosition = new Vector3(newMatchPanel.transform.localPosition.x, newMatchPanel.transform.localPosition.y - ( localMatchPosition * 55.0f), 0);
                UILabel rowTeam1NameLabel = newMatchPanel.transform.FindChild( "Team1NameLabel" ).gameObject.GetComponent<UILabel>();
                rowTeam1NameLabel.text = TeamContainer.mTeamDictionary[team1Name].mShortName;
                UILabel rowTeam2NameLabel = newMatchPanel.transform.FindChild( "Team2NameLabel" ).gameObject.GetComponent<UILabel>();
                rowTeam2NameLabel.text = TeamContainer.mTeamDictionary[team2Name].mShortName;
                UITexture rowTeam1FlagTexture = newMatchPanel.transform.FindChild( "Team1FlagTexture" ).gameObject.GetComponent<UITexture>();
                rowTeam1FlagTexture.mainTexture = Resources.Load ("Flags/"+team1Name) as Texture;
                UITexture rowTeam2FlagTexture = newMatchPanel.transform.FindChild( "Team2FlagTexture" ).gameObject.GetComponent<UITexture>();
                rowTeam2FlagTexture.mainTexture = Resources.Load ("Flags/"+team2Name) as Texture;

                KeyValuePair<int, int> scorePair = mScoreGenerator.generateScores(team1Name, team2Name);
                UILabel rowTeam1ScoreLabel = newMatchPanel.transform.FindChild( "Team1ScoreLabel" ).gameObject.GetComponent<UILabel>();
                rowTeam1ScoreLabel.text = scorePair.Key.ToString();
                kMatch.Goals1 = scorePair.Key;
                UILabel rowTeam2ScoreLabel = newMatchPanel.transform.FindChild( "Team2ScoreLabel" ).gameObject.GetComponent<UILabel>();
                rowTeam2ScoreLabel.text = scorePair.Value.ToString();
                kMatch.Goals2 = scorePair.Value;

                localMatchPosition += 1;
            }
            else if( team1Name == GameProperties.team ) 
            {
                // The player is Team1 here, so the player's goals go to Goals1 and keep the
                // fixture's orientation.
                kMatch.Goals1 = mScore1;
                kMatch.Goals2 = mScore2;

                // Loser labels are written only at stage 6, for match indices 12 and 13, so a
                // match fed from them is the third-place playoff.
                if( comingFromTeam1 == "Loser of Match 13" || comingFromTeam1 == "Loser of Match 14" )
                    mIsPlayoff = true;
                
                // Only a strict loss eliminates; a draw leaves the flag unchanged.
                if( mScore1 < mScore2 )
                    mPlayerEliminated = true;
            }
            else if( team2Name == GameProperties.team )
            {
                // The player is Team2 here, so the scores are swapped to put the player's goals in
                // Goals2.
                kMatch.Goals1 = mScore2;
                kMatch.Goals2 = mScore1;
                
                if( comingFromTeam2 == "Loser of Match 13" || comingFromTeam2 == "Loser of Match 14" )
                    mIsPlayoff = true;
                
                if( mScore1 < mScore2 )
                    mPlayerEliminated = true;
            }
            
            // Only a decided result writes either team's next state; equal goals write none.
            insertKnockOutMatch(kMatch);
            if( kMatch.Goals1 > kMatch.Goals2 )
            {
                // Index 15 is the final, so its winner is kept for the placement messages.
                if( i == 15 )
                    mWinner = kMatch.Team1;
                updateKnockOutTeam( kMatch.Team1, true, kMatch.MatchNumber );
                updateKnockOutTeam( kMatch.Team2, false, kMatch.MatchNumber );
            }
            else if( kMatch.Goals1 < kMatch.Goals2 )
            {
                if( i == 15 )
                    mWinner = kMatch.Team2;
                updateKnockOutTeam( kMatch.Team1, false, kMatch.MatchNumber );
                updateKnockOutTeam( kMatch.Team2, true, kMatch.MatchNumber );
            }
    	}

    	// Must run after the whole round is stored, because generateCupWinner queries the states
    	// just written.
    	checkFinalState();
    }  

    /// <summary>
    /// Sets the end-of-round messages from the flags filled by fillKnockOutMatches. Before stage 7,
    /// only an elimination changes anything. At stage 6 the player still goes to the playoff, while
    /// at stages 4 and 5 a simulated cup winner is announced and the tables are wiped. At stage 7
    /// the combinations of playoff and eliminated give 4th, 3rd, 2nd place or the cup.
    /// </summary>
    private void checkFinalState()
    {
        if( GameProperties.tournamentStage < 7 )
        {
            if( mPlayerEliminated )
            {
                if( GameProperties.tournamentStage == 6 )
                {
                    congratsLabel.text = Localization.Get("Too Bad!");
                    messageLabel.text = Localization.Get("You have been eliminated.\n But you can still be the 3rd!");
                    mPlayerEliminated = false; 		// put it to normal so that 3rd place can be tested at the end.
                }
                else
                {   
                    GA.API.Design.NewEvent("Tournament:Elimination:KnockoutStage:Team:"+ GameProperties.team);
                    string winner = generateCupWinner();
                    congratsLabel.text = Localization.Get("Too Bad!");
                    messageLabel.text = string.Format(Localization.Get("You have been eliminated.\n{0} won the cup!"), Localization.Get(winner));

                    mNextButton.SetActive( false );
                    mQuitButton.SetActive( true );

                    // Deletes every tournament table and sets the stage to 0.
                    resetOldTournamentData();

                    // This moves the stage from 0 to -1, and the increaseTournamentStage call in
                    // fillCurrentMatch brings it back to 0. The Player table is already empty, so
                    // that call's UPDATE changes no row.
                    GameProperties.tournamentStage--; 		// put it back to the latest level
                }
            }
        }
        else
        {
            if( mIsPlayoff )
            {
                if( mPlayerEliminated )
                {
                    GA.API.Design.NewEvent("Tournament:Elimination:4th:Team:"+ GameProperties.team);
                    finalCongratsLabel.text = Localization.Get("You Lose!");
                    finalMessageLabel.text = string.Format(Localization.Get("{0} won the cup!\nBut conguradulations! You have finished the tournament in 4th place!"), Localization.Get(mWinner));
                }
                else
                {
                    GA.API.Design.NewEvent("Tournament:Elimination:3rd:Team:"+ GameProperties.team);
                    finalCongratsLabel.text = Localization.Get("You Win!");
                    finalMessageLabel.text = string.Format(Localization.Get("You have finished the tournament in 3rd place!\n{0} won the cup!"), Localization.Get(mWinner));
                }
            }
            else
            {
                if( mPlayerEliminated )
                {
                    GA.API.Design.NewEvent("Tournament:Elimination:2nd:Team:"+ GameProperties.team);
                    finalCongratsLabel.text = Localization.Get("You Lose!");
                    // In the final, the opponent is the other finalist, so a loss names
                    // GameProperties.opposingTeam as cup winner.
                    finalMessageLabel.text = string.Format(Localization.Get("{0} won the cup!\nBut conguradulations! You have finished the tournament in 2nd place!"), Localization.Get(GameProperties.opposingTeam));
                }
                else
                {
                    GA.API.Design.NewEvent("Tournament:Won:Team:"+ GameProperties.team);
                    finalCongratsLabel.text = Localization.Get("You Win!");
                    finalMessageLabel.text = Localization.Get("You have won the cup!");
                }
            }
        }
    }

    /// <summary>
    /// Picks a cup winner after an early elimination. It reads the teams still active in the
    /// next-round column, finds the three highest mDifficulty values in three passes and returns
    /// one of them at random. Each pass needs a strictly greater value, so ties keep the first team
    /// seen and a difficulty of 0 or less is never picked.
    /// </summary>
    private string generateCupWinner()
    {
        // Same column updateKnockOutTeam has just written for this round, for example State3 at
        // stage 5.
        string column = "State" + ( GameProperties.tournamentStage - 2 ).ToString();
        Debug.Log( "State : " + column );

        string query = "SELECT * FROM KnockOutTeams WHERE " + column + " != '' AND " + column + " != 'Eliminated'";
        List<DBKnockOutTeam> teamList = dbManager.Query<DBKnockOutTeam>(query);

        KeyValuePair<string, int> strongest = new KeyValuePair<string, int>(string.Empty, 0);
        KeyValuePair<string, int> secondStrongest = new KeyValuePair<string, int>(string.Empty, 0);
        KeyValuePair<string, int> thirdStrongest = new KeyValuePair<string, int>(string.Empty, 0);

        foreach( DBKnockOutTeam team in teamList )
        {
            Debug.Log( "Winner : " + team.TeamName);
            if( TeamContainer.mTeamDictionary[team.TeamName].mDifficulty > strongest.Value )
            {
                strongest = new KeyValuePair<string, int>(team.TeamName, TeamContainer.mTeamDictionary[team.TeamName].mDifficulty);
            }
        }

        foreach( DBKnockOutTeam team in teamList )
        {
            if( TeamContainer.mTeamDictionary[team.TeamName].mDifficulty > secondStrongest.Value && team.TeamName != strongest.Key )
            {
                secondStrongest = new KeyValuePair<string, int>(team.TeamName, TeamContainer.mTeamDictionary[team.TeamName].mDifficulty);
            }
        }

        foreach( DBKnockOutTeam team in teamList )
        {
            if( TeamContainer.mTeamDictionary[team.TeamName].mDifficulty > thirdStrongest.Value && team.TeamName != strongest.Key && team.TeamName != secondStrongest.Key )
            {
                thirdStrongest = new KeyValuePair<string, int>(team.TeamName, TeamContainer.mTeamDictionary[team.TeamName].mDifficulty);
            }
        }

        // Random.Range with int arguments excludes the upper bound, so this yields 0, 1 or 2 with
        // equal chance.
        int randomizer = Random.Range(0, 3);

        if( randomizer == 0 )
        {
            return strongest.Key;
        }
        else if( randomizer == 1 )
        {
            return secondStrongest.Key;
        }
        else
        {
            return thirdStrongest.Key;
        }
    }

    private void fillOtherMatches()
    {
        // fill for this level always
        int matchIndex = ( GameProperties.tournamentStage * 2 ) - 2;
        // Each group plays two fixtures per stage: stage 1 uses fixtures 0 and 1, stage 2 uses 2
        // and 3, and stage 3 uses 4 and 5.
        foreach( KeyValuePair<int, Group> pair in GroupContainer.mGroupDictionary )
        {
            writeMatch(pair, matchIndex);

            writeMatch(pair, matchIndex + 1);
        }
    }

    /// <summary>
    /// Resolves one group fixture. The fixture pair holds 1-based positions in the Id-ordered list
    /// from getCurrentTeams, which must therefore be loaded first. Fixtures without the player are
    /// simulated and drawn as rows, while the player's fixture uses the real score with the
    /// player's goals on the player's side. The result is then inserted and both teams' tallies are
    /// updated.
    /// </summary>
    private void writeMatch( KeyValuePair<int, Group> pair, int matchIndex )
    {
        DBGroupMatch gMatch = new DBGroupMatch();
        gMatch.GroupName = pair.Value.mName;
        gMatch.MatchLevel = GameProperties.tournamentStage;
        
        // For example, a fixture of (1, 3) selects list entries 0 and 2.
        int teamIndex1 = pair.Value.mFixture[matchIndex].Key - 1;
        int teamIndex2 = pair.Value.mFixture[matchIndex].Value - 1;
        
        string team1Name = mGroupsList[pair.Value.mName ][teamIndex1].TeamName;
        gMatch.Side1 = team1Name;
        
        string team2Name = mGroupsList[pair.Value.mName ][teamIndex2].TeamName;
        gMatch.Side2 = team2Name;

        if( team1Name != GameProperties.team && team2Name != GameProperties.team )
        {
            Debug.Log( "Teams: " + team1Name + " - " + team2Name );
            
            GameObject newMatchPanel = NGUITools.AddChild(otherMatchesPanel, matchPanelPrefab);
            // mMatchLabelCounter spans all groups, so the rows of every group stack 55 units
            // apart.
            newMatchPanel.transform.localPosition = new Vector3(newMatchPanel.transform.localPosition.x, newMatchPanel.transform.localPosition.y - ( mMatchLabelCounter * 55.0f), 0);
            UILabel rowTeam1NameLabel = newMatchPanel.transform.FindChild( "Team1NameLabel" ).gameObject.GetComponent<UILabel>();
            rowTeam1NameLabel.text = TeamContainer.mTeamDictionary[team1Name].mShortName;
            UILabel rowTeam2NameLabel = newMatchPanel.transform.FindChild( "Team2NameLabel" ).gameObject.GetComponent<UILabel>();
            rowTeam2NameLabel.text = TeamContainer.mTeamDictionary[team2Name].mShortName;
            UITexture rowTeam1FlagTexture = newMatchPanel.transform.FindChild( "Team1FlagTexture" ).gameObject.GetComponent<UITexture>();
            rowTeam1FlagTexture.mainTexture = Resources.Load ("Flags/"+team1Name) as Texture;
            UITexture rowTeam2FlagTexture = newMatchPanel.transform.FindChild( "Team2FlagTexture" ).gameObject.GetComponent<UITexture>();
            rowTeam2FlagTexture.mainTexture = Resources.Load ("Flags/"+team2Name) as Texture;

            KeyValuePair<int, int> scorePair = mScoreGenerator.generateScores(team1Name, team2Name);
            UILabel rowTeam1ScoreLabel = newMatchPanel.transform.FindChild( "Team1ScoreLabel" ).gameObject.GetComponent<UILabel>();
            rowTeam1ScoreLabel.text = scorePair.Key.ToString();
            gMatch.Goals1 = scorePair.Key;
            UILabel rowTeam2ScoreLabel = newMatchPanel.transform.FindChild( "Team2ScoreLabel" ).gameObject.GetComponent<UILabel>();
            rowTeam2ScoreLabel.text = scorePair.Value.ToString();
            gMatch.Goals2 = scorePair.Value;
            
            mMatchLabelCounter++;
        }
        else 
        {
            if( team1Name == GameProperties.team ) 
            {
                gMatch.Goals1 = mScore1;
                gMatch.Goals2 = mScore2;
            }
            else if( team2Name == GameProperties.team )
            {
                gMatch.Goals1 = mScore2;
                gMatch.Goals2 = mScore1;
            }
        }
        
        insertMatch(gMatch);
        // A win gives 3 points and a draw 1 to each side.
        if( gMatch.Goals1 > gMatch.Goals2 )
        {
            updateTeam(gMatch.Side1, gMatch.Goals1, gMatch.Goals2, 3);
            updateTeam(gMatch.Side2, gMatch.Goals2, gMatch.Goals1, 0);
        }
        else if( gMatch.Goals1 < gMatch.Goals2 )
        {
            updateTeam(gMatch.Side1, gMatch.Goals1, gMatch.Goals2, 0);
            updateTeam(gMatch.Side2, gMatch.Goals2, gMatch.Goals1, 3);
        }
        else
        {
            updateTeam(gMatch.Side1, gMatch.Goals1, gMatch.Goals2, 1);
            updateTeam(gMatch.Side2, gMatch.Goals2, gMatch.Goals1, 1);
        }
    }
	
    private void insertMatch(DBGroupMatch match)
    {
        // Text values are bound through ? parameters while the numeric fields are concatenated;
        // the VALUES order must follow the GroupMatches column order.
        string query = "INSERT INTO GroupMatches VALUES(?," + match.MatchLevel + ",?,?," + match.Goals1 + "," + match.Goals2 +  ")";
        dbManager.Execute(query, match.GroupName, match.Side1, match.Side2);
    }
	
    private void insertKnockOutMatch(DBKnockOutMatch match)
    {
        // The match number is written as a quoted literal, and the team names are bound as
        // parameters.
        string query = "INSERT INTO KnockOutMatches VALUES('" + match.MatchNumber + "'," + match.MatchLevel + ",?,?," + match.Goals1 + "," + match.Goals2 +  ")";
        dbManager.Execute(query, match.Team1, match.Team2);
    }

    /// <summary>
    /// Adds to the team's running points and goal totals instead of setting them.
    /// </summary>
    private void updateTeam(string teamName, int goalsFor, int goalsAgainst, int point)
    {
        string query = "UPDATE Teams SET Points = Points + " + point + ", GoalsFor = GoalsFor + " + goalsFor + ", GoalsAgainst = GoalsAgainst + " + goalsAgainst + " WHERE TeamName = ?";
        dbManager.Execute(query, teamName);
    }

    /// <summary>
    /// Writes a team's slot label into State(stage - 2), which the next stage reads as its
    /// State(stage - 3). Winners get "Winner of Match n", with n the 1-based match number. Losers
    /// get "Eliminated", except in column State4 (stage 6), where semi-final losers get "Loser of
    /// Match n" for the playoff. Example: at stage 4, the winner of index 0 gets State2 = "Winner
    /// of Match 1".
    /// </summary>
    private void updateKnockOutTeam(string teamName, bool isWon, int matchIndex)
    {
        string column = "State" + ( GameProperties.tournamentStage - 2 ).ToString();
        string state = string.Empty;

        if( isWon )
        {
            state = "Winner of Match " + ( matchIndex + 1 ).ToString();
        }
        else
        {
            if( column == "State4" )
            {
                state = "Loser of Match " + ( matchIndex + 1 ).ToString();
            }
            else
            {
                state = "Eliminated";
            }
        }
        
        string query = "UPDATE KnockOutTeams SET " + column + " = ? WHERE TeamName = ?";
        dbManager.Execute(query, state, teamName);
    }

    private void increaseTournamentStage()
    {
        // Keeps the in-memory stage and the Player table's TournamentStage in step.
        GameProperties.tournamentStage += 1;

        string query = "UPDATE Player SET TournamentStage = TournamentStage + 1";
        dbManager.Execute(query);
    }

    /// <summary>
    /// Groups all Teams rows by group name. Each group from GroupContainer gets an empty list
    /// first, so a group with no rows still has an entry, and a row whose GroupName is not among
    /// them makes the indexer throw. The ascending Id order defines the positions that fixtures
    /// refer to.
    /// </summary>
    private void getCurrentTeams()
    {
        string query = "SELECT * FROM Teams ORDER BY Id ASC";
        List<DBTeam> teams = dbManager.Query<DBTeam>(query);

        mGroupsList = new Dictionary<string, List<DBTeam>>();

        foreach( KeyValuePair<int, Group> pair in GroupContainer.mGroupDictionary )
        {
            mGroupsList[pair.Value.mName] = new List<DBTeam>();
        }

        foreach( DBTeam team in teams )
        {
            mGroupsList[team.GroupName].Add( team );
        }
    }

    private void getKnockOutTeams()
    {
        string query = "SELECT * FROM KnockOutTeams";
        mKnockOutTeams = dbManager.Query<DBKnockOutTeam>(query);
    }

    /// <summary>
    /// Ends the tournament by clearing all five tournament tables and the in-memory stage.
    /// </summary>
    private void resetOldTournamentData()
	{
		string query = "DELETE FROM Teams";
		dbManager.Execute(query);
		
		query = "DELETE FROM GroupMatches";
		dbManager.Execute(query);
		
		query = "DELETE FROM Player";
		dbManager.Execute(query);
		
		query = "DELETE FROM KnockOutTeams";
		dbManager.Execute(query);
		
		query = "DELETE FROM KnockOutMatches";
		dbManager.Execute(query);
		
		GameProperties.tournamentStage = 0;
	}

    public void onShareClicked()
    {
        Debug.Log("Share Clicked");
    }

    /// <summary>
    /// Time.timeScale is global and survives scene loads, so each navigation handler sets it back
    /// to 1 before loading.
    /// </summary>
    public void onNextClicked()
    {
        Time.timeScale = 1.0f;
        // Loads the scene recorded in GameProperties.previousLevel.
        Application.LoadLevel(GameProperties.previousLevel);
    }

    public void onRestartClicked()
    {
        Time.timeScale = 1.0f;
        // Reloads the scene that is currently open.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void onQuitClicked()
    {
        Time.timeScale = 1.0f;
        Application.LoadLevel("MainMenuScene");
    }
}
