/*
 * Shows eight tournament groups of four teams, lets the player reshuffle them, and on confirming
 * writes the groups and a player record through SimpleSQLManager before loading the tournament
 * scene. Start builds local team and group dictionaries from new Team and Group objects made from
 * the container entries. When the player's team is not official, it picks one official team of the
 * same seed to be replaced by the player's team. fillGroupsTable rebuilds each group panel's
 * labels from mGroupDictionary and applies that replacement as it draws. Random and Reset rewrite
 * mGroupDictionary and redraw it, and Next commits whatever mGroupDictionary holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleSQL;

public class GroupsSceneScript : MonoBehaviour
{
	public List<GameObject> mGroupPanels;
	public GameObject mNameLabelPrefab;
	public SimpleSQLManager dbManager;
	
	private Dictionary<string, Team> mTeamDictionary;
	private Dictionary<int, Group> mGroupDictionary;
	/// <summary>
	/// Chosen once in Start, so Reset redraws the official groups with the same replacement.
	/// </summary>
	private string mOfficialTeamToEliminate;
	
	void Start ()
	{
		populateDictionaries();
		
		mOfficialTeamToEliminate = decideTeamToEliminate();
		fillGroupsTable(true);
	}

	private void populateDictionaries()
	{
		mTeamDictionary = new Dictionary<string, Team>();
		
		foreach (KeyValuePair<string, Team> kvp in TeamContainer.mTeamDictionary)
		{
			mTeamDictionary[kvp.Key] = new Team(kvp.Value);	
		}
		
		mGroupDictionary = new Dictionary<int, Group>();
		
		foreach (KeyValuePair<int, Group> kvp in GroupContainer.mGroupDictionary)
		{
			mGroupDictionary[kvp.Key] = new Group(kvp.Value);	
		}
	}
	
	/// <summary>
	/// After onRandomClicked, mIsOfficial means "placed in a group". If the player's team was
	/// drawn, decideTeamToEliminate finds nothing to swap; otherwise one drawn team of the same
	/// seed gives way to the player's team.
	/// </summary>
	private void fillGroupsTable(bool isOfficial)
	{
		string teamToEliminate;
		
		if (isOfficial) 
		{
			Debug.Log("OFFICIAL");
			teamToEliminate = mOfficialTeamToEliminate;
		}
		else 
		{
			Debug.Log("NOT OFFICIAL");
			teamToEliminate = decideTeamToEliminate();
		}
		
		// Group keys 1..8 map to mGroupPanels[0..7], and each group's mTeams must have at least
		// four entries.
		for (int groupCounter = 1; groupCounter < 9; groupCounter++)
		{
			// Walks backwards so that removing labels from the previous draw does not disturb the
			// indexes still to be visited.
			for (int childIndex = mGroupPanels[groupCounter - 1].transform.childCount - 1; childIndex >= 0; childIndex--)
			{
				GameObject child = mGroupPanels[groupCounter - 1].transform.GetChild(childIndex).gameObject;
				
				if (child.name == "teamNameLabel(Clone)")
				{
					Destroy(child);
				}	
			}
			
			for (int teamCounter = 0; teamCounter < 4; teamCounter++)
			{
				GameObject teamLabel = NGUITools.AddChild(mGroupPanels[groupCounter - 1], mNameLabelPrefab);
				
				// The rows sit 40 units apart: row 0 at +40, then 0, -40 and -80, each shifted 13
				// units right.
				teamLabel.transform.localPosition = new Vector3(teamLabel.transform.localPosition.x + 13,
					                                            teamLabel.transform.localPosition.y + 40 - teamCounter*40,
					                                            teamLabel.transform.localPosition.z);
				
				UILabel locLabel = teamLabel.GetComponentInChildren<UILabel>();
				
				string teamName = mGroupDictionary[groupCounter].mTeams[teamCounter].mName;
				
				if (teamToEliminate != string.Empty && teamName == teamToEliminate)
				{
					teamName = GameProperties.team;
					// Writing the player's team into mGroupDictionary is what makes commitTeams
					// store it, and the flag below is read from this updated entry.
					mGroupDictionary[groupCounter].mTeams[teamCounter] = mTeamDictionary[teamName];
					
					locLabel.text = Localization.Get(teamName);								
					teamLabel.transform.Find("SelectedTexture").gameObject.SetActive(true);
					teamLabel.transform.Find("GradientTexture").gameObject.SetActive(true);					
				}
				else if (teamName == GameProperties.team)
				{
					locLabel.text = Localization.Get(teamName);								
					teamLabel.transform.Find("SelectedTexture").gameObject.SetActive(true);
					teamLabel.transform.Find("GradientTexture").gameObject.SetActive(true);
				}
				else
				{
					locLabel.text = Localization.Get(teamName);
				}
				
				UITexture flagTexture = teamLabel.GetComponentInChildren<UITexture>();
				flagTexture.mainTexture = (Texture)Resources.Load("Flags/" + mGroupDictionary[groupCounter].mTeams[teamCounter].mName);
			}
		}
	}
	
	private string decideTeamToEliminate()
	{
		Debug.Log("DECIDE");
		
		string teamToEliminate = string.Empty;
		
		
		// Only a non-official player team gets a swap target; if no official team shares its seed,
		// candidates is empty and Random.Range(0, 0) returns 0, so the index throws.
		if (!(mTeamDictionary[GameProperties.team].mIsOfficial))
		{
			Debug.Log("SWAP");
			List<Team> candidates = new List<Team>();
			
			foreach (KeyValuePair<string, Team> kvp in mTeamDictionary)
			{
				if (kvp.Value.mIsOfficial == true && kvp.Value.mSeed == mTeamDictionary[GameProperties.team].mSeed)
				{
					candidates.Add(kvp.Value);
				}
			}
			
			teamToEliminate = candidates[UnityEngine.Random.Range(0, candidates.Count)].mName;
		}
		
		return teamToEliminate;
	}
	
	public void onRandomClicked()
	{
		// Teams are bucketed by seeds 1-4, and every team's mIsOfficial is cleared while
		// bucketing. The flag is then reused to mark teams already drawn, so each group gets one
		// distinct team per seed. The redraw loop needs each seed to have at least as many teams
		// as there are groups, or it never ends.
		List<List<Team>> teamsBySeed = new List<List<Team>>();
		
		for (int seed = 1; seed < 5; seed++)
		{
			List<Team> seedTeams = new List<Team>();
			
			foreach (KeyValuePair<string, Team> kvp in mTeamDictionary)
			{
				kvp.Value.mIsOfficial = false;
				if (kvp.Value.mSeed == seed)
				{
					seedTeams.Add(kvp.Value);
				}
			}
			
			teamsBySeed.Add(seedTeams);
		}
		
		foreach (KeyValuePair<int, Group> group in mGroupDictionary)
		{
			group.Value.mTeams.Clear();
			
			foreach (List<Team> seedTeams in teamsBySeed)
			{
				bool picked = false;
				
				while(!picked)
				{
					Team team = seedTeams[UnityEngine.Random.Range(0, seedTeams.Count)];
					
					if (!team.mIsOfficial)
					{
						group.Value.mTeams.Add(team);
						team.mIsOfficial = true;
						picked = true;
					}	
				}
			}
		}
		
		fillGroupsTable(false);			
	}
	
	public void onResetClicked()
	{
		populateDictionaries();
		fillGroupsTable(true);
	}
	
	public void onNextClicked()
	{
		GA.API.Design.NewEvent("Tournament:Initiation:Team:" + GameProperties.team);

		// The old rows are deleted before the inserts, so the new tournament starts from empty
		// tables.
		resetOldTournamentData();
		commitTeams();
		initiateTournament();
		
		GameProperties.previousLevel = Application.loadedLevelName;
		
		Application.LoadLevel("TournamentScene");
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
	}
	
	private void commitTeams()
	{
		int rowId = 0;
		
		foreach (KeyValuePair<int, Group> kvp in mGroupDictionary)
		{
			foreach (Team team in kvp.Value.mTeams)
			{
				// The three trailing zeros initialise the remaining columns, and rowId gives
				// each row a running id starting at 0.
				string preExecQuery = "INSERT INTO Teams VALUES(?,?,?,?,0,0,0)";
				
				dbManager.Execute(preExecQuery, rowId, team.mName, team.mShortName, kvp.Value.mName);
				
				rowId++;
			}
		}
		
	}
	
	private void initiateTournament()
	{
		// The literal 1 in the Player row matches this starting stage.
		GameProperties.tournamentStage = 1;
		string preExecQuery = "INSERT INTO Player VALUES(?,1,?)";
		dbManager.Execute(preExecQuery, GameProperties.team, GameProperties.playMode);
	}
	
}
