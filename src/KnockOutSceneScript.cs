/*
 * Draws the knockout bracket from the database. It reads the Player row, the knockout teams and
 * the matches, then fills each stage's match panels and, for stages already played, their scores.
 * tournamentStage from the Player row decides how far the bracket is filled: stage 4 panels
 * always, and each later stage only once tournamentStage has passed the one before. The start
 * button presets the field and ball for the current stage and opens the game settings scene. After
 * stage 7 only Quit is shown, and Quit clears the tournament tables.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
using System;

public class KnockOutSceneScript : MonoBehaviour
{
	public List<GameObject> mMatchPanels;
	public SimpleSQLManager dbManager;
	public GameObject mStartButton;
	public GameObject mBackButton;
	public GameObject mQuitButton;
	
	private List<DBKnockOutTeam> mKnockOutTeams; 
	/// <summary>
	/// Ordered by MatchNumber, so position i must be the match drawn in panel i.
	/// </summary>
	private List<DBKnockOutMatch> mKnockOutMatches;
	
	void Start ()
	{
		getPlayerInfo();
		getKnockOutTeams();
		getKnockOutMatches();
		
		fillMatchPanels();
		
		// A stage above 7 means the final has been played, so only Quit is left.
		if (GameProperties.tournamentStage > 7)
		{
			mStartButton.SetActive(false);
			mBackButton.SetActive(false);
			mQuitButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// For example, with tournamentStage 6 this fills the matches of stages 4, 5 and 6 and the
	/// results of stages 4 and 5, leaving the stage-6 scores blank.
	/// </summary>
	private void fillMatchPanels()
	{
		fillMatches(4);
		
		if (GameProperties.tournamentStage > 4)
		{
			fillMatchResults(4);
			fillMatches(5);

			if (GameProperties.tournamentStage > 5)
			{
				fillMatchResults(5);
				fillMatches(6);

				if (GameProperties.tournamentStage > 6)
				{
					fillMatchResults(6);
					fillMatches(7);
					
					if (GameProperties.tournamentStage > 7)
					{
						fillMatchResults(7);
					}
				}
			}
		}
	}
	
	private void fillMatchResults(int stage)
	{
		int beginIndex = 0, numberOfIterations = 0;
		// Stages map to panel ranges: 4 to panels 0-7, 5 to 8-11, 6 to 12-13 and 7 to 14-15. Any
		// other value leaves the count at 0, so nothing is drawn.
		switch (stage)
		{
			case 4:
				beginIndex = 0;
				numberOfIterations = 8; 
				break;
			case 5: 
				beginIndex = 8;
				numberOfIterations = 4;
				break;
			case 6: 
				beginIndex = 12;
				numberOfIterations = 2;
				break;
			case 7: 
				beginIndex = 14;
				numberOfIterations = 2;
				break;
		}
		
		for (int index = beginIndex; index < (beginIndex + numberOfIterations); index++)
		{
			UILabel team1Score = mMatchPanels[index].transform.FindChild("Score1").GetComponent<UILabel>();
			UILabel team2Score = mMatchPanels[index].transform.FindChild("Score2").GetComponent<UILabel>();
			
			team1Score.text = mKnockOutMatches[index].Goals1.ToString();
			team2Score.text = mKnockOutMatches[index].Goals2.ToString();
		}
		
	}
	
	private void fillMatches(int stage)
	{
		int beginIndex = 0, numberOfIterations = 0;
		
		switch (stage)
		{
			case 4:
				beginIndex = 0;
				numberOfIterations = 8; 
				break;
			case 5: 
				beginIndex = 8;
				numberOfIterations = 4;
				break;
			case 6: 
				beginIndex = 12;
				numberOfIterations = 2;
				break;
			case 7: 
				beginIndex = 14;
				numberOfIterations = 2;
				break;
		}
		
		// Maps each team's slot label for the stage (State1 to State4 for stages 4 to 7) to that
		// team, skipping "Eliminated" and empty labels. Add throws ArgumentException if two teams
		// share a label.
		Dictionary<string, DBKnockOutTeam> teamDictionary = new Dictionary<string, DBKnockOutTeam>();
		
		foreach (DBKnockOutTeam team in mKnockOutTeams)
		{
			if (stage == 4)
			{
				if (team.State1 != "Eliminated" && team.State1 != string.Empty)
				{
					teamDictionary.Add(team.State1, team);
				}
			}
			else if (stage == 5)
			{
				if (team.State2 != "Eliminated" && team.State2 != string.Empty)
				{
					teamDictionary.Add(team.State2, team);
				}
			}
			else if (stage == 6)
			{
				if (team.State3 != "Eliminated" && team.State3 != string.Empty)
				{
					teamDictionary.Add(team.State3, team);
				}
			}
			else if (stage == 7)
			{
				if (team.State4 != "Eliminated" && team.State4 != string.Empty)
				{
					teamDictionary.Add(team.State4, team);
				}
			}
		}
		
		for (int index = beginIndex; index < (beginIndex + numberOfIterations); index++)
		{
			UITexture flagTexture1 = mMatchPanels[index].transform.Find("Team1").GetComponent<UITexture>();
			UITexture flagTexture2 = mMatchPanels[index].transform.Find("Team2").GetComponent<UITexture>();
			
			// The slot labels for each panel come from KnockOutMatchContainer, not from the
			// database rows.
			Debug.Log(KnockOutMatchContainer.mKnockOutMatchList[index].Team1 + "--" + KnockOutMatchContainer.mKnockOutMatchList[index].Team2);
			
			// Both slot labels must be in teamDictionary, or the lookup throws
			// KeyNotFoundException.
			string teamName1 = teamDictionary[KnockOutMatchContainer.mKnockOutMatchList[index].Team1].TeamName;
			string teamName2 = teamDictionary[KnockOutMatchContainer.mKnockOutMatchList[index].Team2].TeamName;
			
			// Stages are filled in order, so the last filled stage that contains the player sets
			// opposingTeam, which is the current opponent.
			if (teamName1 == GameProperties.team)
			{
				flagTexture1.mainTexture = (Texture)Resources.Load("Flags/" + teamName1);
				flagTexture2.mainTexture = (Texture)Resources.Load("Flags/" + teamName2);
				
				GameProperties.opposingTeam = teamName2;
				
				mMatchPanels[index].transform.Find("Team1").Find("SelectedTexture").gameObject.SetActive(true);
			}
			else if (teamName2 == GameProperties.team)
			{
				flagTexture1.mainTexture = (Texture)Resources.Load("Flags/" + teamName1);
				flagTexture2.mainTexture = (Texture)Resources.Load("Flags/" + teamName2);
				
				GameProperties.opposingTeam = teamName1;
				
				mMatchPanels[index].transform.Find("Team2").Find("SelectedTexture").gameObject.SetActive(true);
			}
			else
			{
				flagTexture1.mainTexture = (Texture)Resources.Load("Flags/" + teamName1);
				flagTexture2.mainTexture = (Texture)Resources.Load("Flags/" + teamName2);
			}
		}
		
	}
	
	private void getKnockOutTeams()
	{
		string preExecQuery = "SELECT * FROM KnockOutTeams";
		mKnockOutTeams = dbManager.Query<DBKnockOutTeam>(preExecQuery);
	}
	
	private void getKnockOutMatches()
	{
		string preExecQuery = "SELECT * FROM KnockOutMatches ORDER BY MatchNumber ASC";
		mKnockOutMatches = dbManager.Query<DBKnockOutMatch>(preExecQuery);
	}
	
	private void getPlayerInfo()
	{
		string preExecQuery = "SELECT * FROM Player";
		// Expects at least one Player row; an empty result makes dbPlayers[0] throw.
		List<DBPlayer> dbPlayers = dbManager.Query<DBPlayer>(preExecQuery);
		
		GameProperties.team = dbPlayers[0].CurrentTeam;
		GameProperties.tournamentStage = dbPlayers[0].TournamentStage;
		GameProperties.playMode = dbPlayers[0].GameType;
	}
	
	private void resetOldTournamentData()
	{
		string preExecQuery = "DELETE FROM Teams";
		dbManager.Execute(preExecQuery);
		
		preExecQuery = "DELETE FROM GroupMatches";
		dbManager.Execute(preExecQuery);
		
		preExecQuery = "DELETE FROM Player";
		dbManager.Execute(preExecQuery);
		
		preExecQuery = "DELETE FROM KnockOutTeams";
		dbManager.Execute(preExecQuery);
		
		preExecQuery = "DELETE FROM KnockOutMatches";
		dbManager.Execute(preExecQuery);
		
		// Stage 0 marks that no tournament is running once all five tables are cleared.
		GameProperties.tournamentStage = 0;
	}

	/// <summary>
	/// Presets a fixed field and ball for stages 4 to 7; any other stage keeps the previous values.
	/// Each location must be a key in the game settings scene's field map.
	/// </summary>
	private void decideMatchField()
	{
		switch(GameProperties.tournamentStage)
		{
			case 4:
				Debug.Log("FOURTH MATCH!");
				GameProperties.location = "Futsal01Night";
				GameProperties.BallNumber = 3;
				break;
			case 5:
				Debug.Log("FIFTH MATCH!");
				GameProperties.location = "Futsal04Night";
				GameProperties.BallNumber = 3;
				break;
			case 6:
				Debug.Log("SIXTH MATCH!");
				GameProperties.location = "Futsal03Night";
				GameProperties.BallNumber = 3;
				break;
			case 7:
				Debug.Log("SEVENTH MATCH!");
				GameProperties.location = "Futsal02Night";
				GameProperties.BallNumber = 4;
				break;
		}
	}
	
	public void onStartClick()
	{
		decideMatchField();
		
		// The game settings scene checks this name to lock its selectors.
		GameProperties.previousLevel = Application.loadedLevelName;
		
		Application.LoadLevel("GameSettingsScene");
	}
	
	public void onQuitClicked()
	{
		resetOldTournamentData();
		
		Application.LoadLevel("MainMenuScene");
	}
}
