/*
 * Reads the player's team and stage, the teams (once in id order and once in standings order) and
 * the played group matches from the database. It then fills each group panel with a standings
 * table and a fixture list, and picks the current opponent along the way. Start runs these loads
 * in a fixed order because the table builder needs the player's team and all three result sets. At
 * stage 4 it settles the two qualifiers per group and stores them once. After that it either
 * clears every tournament table on elimination or announces qualification, and the buttons route
 * by stage and result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;


/// <summary> 
/// This class is responsible for getting all data related to tournament mode from database and converting into widgets.
/// </summary>
public class TournamentScript : MonoBehaviour {

	public SimpleSQLManager dbManager;
	public GameObject mGroupsScrollView;
	public List<GameObject> mGroupPanels;
	public GameObject mNameLabelPrefab;
	public GameObject flagPrefab;
	public GameObject mStartButton;
	public GameObject mPopup;
	public UILabel mPopuplabel;
	public AudioSource mScrollSound;

	/// <summary>
	/// Teams per group name in Id order; fixture pairs index into these lists by 1-based position.
	/// </summary>
	private Dictionary<string, List<DBTeam>> mGroupsList;
	/// <summary>
	/// Same teams per group sorted as standings: points, goal difference, goals for, then Id.
	/// </summary>
	private Dictionary<string, List<DBTeam>> mOrderedGroupsList;
	/// <summary>
	/// Group matches already played, searched by findMatch.
	/// </summary>
	private List<DBGroupMatch> mPlayedMatches;

	/// <summary>
	/// Set to the key of the group holding the player's team while the standings are filled.
	/// </summary>
	private string mPlayerGroup;
	/// <summary>
	/// Set true only when determineKnockOutTeams finds the player's team among the qualifiers;
	/// onStartClick routes on it.
	/// </summary>
	private bool mIsPlayerPassed;

	void Start () {
		// Must run first: it sets GameProperties.team and tournamentStage, which the table builder
		// and the stage check below read.
		getPlayerInfo();
		getCurrentTeams();
		getOrderedTeams();
		getPlayedMatches();
		fillGroupsTable();

		// Qualifiers are decided only at stage 4, one past round 3, the last group round
		// fillGroupsTable matches against the stage.
		if(GameProperties.tournamentStage == 4) {
			determineKnockOutTeams();

			if(!mIsPlayerPassed){
				GA.API.Design.NewEvent("Tournament:Elimination:GroupStage:Team:"+GameProperties.team);
				// Clears all tournament tables and sets the stage to 0, so onBackClicked then goes
				// to the main menu.
				resetOldTournamentData();
				mPopuplabel.text = Localization.Get("You could not pass the group stage.");
				mPopup.SetActive(true);
				mStartButton.SetActive(false);
			}
			else {
				GA.API.Design.NewEvent("Tournament:GroupsPassed:Team:"+GameProperties.team);
				mPopuplabel.text = Localization.Get("Conguratulations! You have passed to the knock out stage!");
				mPopup.SetActive(true);
			}
		}
		// Plays the scroll sound each time a drag of the groups list ends.
		mGroupsScrollView.GetComponent<UIScrollView>().onDragFinished += onDragFinished;

	}

	public void onDragFinished() {
		mScrollSound.volume = GameProperties.SoundVolume;
		mScrollSound.Play();
	}
	private void fillGroupsTable(){

		// Panel index follows the dictionary's enumeration order, so mGroupPanels needs one panel
		// per group in that same order.
		int index = 0;
		foreach (KeyValuePair<string,List<DBTeam>> kvGroups in mOrderedGroupsList){
			// Expects at least four teams per group. Each row holds four labels at fixed x
			// offsets, and rows sit 22 units apart starting 5 units up.
			for (int i = 0; i < 4; i++) {
				GameObject tempLabelNameObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				// Each label's height is divided by 2.1 to fit the compact table rows.
				tempLabelNameObject.transform.localScale = new Vector3 (tempLabelNameObject.transform.localScale.x, tempLabelNameObject.transform.localScale.y / 2.1f, tempLabelNameObject.transform.localScale.z);
				tempLabelNameObject.transform.localPosition = new Vector3 (tempLabelNameObject.transform.localPosition.x - 310, tempLabelNameObject.transform.localPosition.y - i*22 + 5, tempLabelNameObject.transform.localPosition.z);
				
				UILabel tempName = tempLabelNameObject.GetComponentInChildren<UILabel>();
				
				string nameStr = kvGroups.Value[i].TeamName;

				// The player's team is drawn in green, its group is recorded, and the scroll view
				// is centred on that panel.
				if(nameStr == GameProperties.team) {
					tempName.text = kvGroups.Value[i].TeamShortName;
					mPlayerGroup = kvGroups.Key;
					tempName.color = new Color32 (0, 255, 55,255);
					mGroupsScrollView.GetComponent<UICenterOnChild>().CenterOn(mGroupPanels[index].transform);
				}
				else {
					tempName.text = kvGroups.Value[i].TeamShortName;
				}

				GameObject tempLabelPointObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelPointObject.transform.localScale = new Vector3 (tempLabelPointObject.transform.localScale.x, tempLabelPointObject.transform.localScale.y / 2.1f, tempLabelPointObject.transform.localScale.z);
				tempLabelPointObject.transform.localPosition = new Vector3 (tempLabelPointObject.transform.localPosition.x - 225, tempLabelPointObject.transform.localPosition.y - i*22+5, tempLabelPointObject.transform.localPosition.z);
				UILabel tempPoint = tempLabelPointObject.GetComponentInChildren<UILabel>();
				tempPoint.text = kvGroups.Value[i].Points.ToString();
				
				GameObject tempLabelGoalForObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelGoalForObject.transform.localScale = new Vector3 (tempLabelGoalForObject.transform.localScale.x, tempLabelGoalForObject.transform.localScale.y / 2.1f, tempLabelGoalForObject.transform.localScale.z);
				tempLabelGoalForObject.transform.localPosition = new Vector3 (tempLabelGoalForObject.transform.localPosition.x - 155, tempLabelGoalForObject.transform.localPosition.y - i*22+5, tempLabelGoalForObject.transform.localPosition.z);
				UILabel tempGoalFor = tempLabelGoalForObject.GetComponentInChildren<UILabel> ();
				tempGoalFor.text = kvGroups.Value[i].GoalsFor.ToString ();
				
				GameObject tempLabelGoalAgainstObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelGoalAgainstObject.transform.localScale = new Vector3 (tempLabelGoalAgainstObject.transform.localScale.x, tempLabelGoalAgainstObject.transform.localScale.y / 2.1f, tempLabelGoalAgainstObject.transform.localScale.z);
				tempLabelGoalAgainstObject.transform.localPosition = new Vector3 (tempLabelGoalAgainstObject.transform.localPosition.x - 85, tempLabelGoalAgainstObject.transform.localPosition.y - i*22+5, tempLabelGoalAgainstObject.transform.localPosition.z);
				UILabel tempGoalAgainst = tempLabelGoalAgainstObject.GetComponentInChildren<UILabel> ();
				tempGoalAgainst.text = kvGroups.Value[i].GoalsAgainst.ToString ();
			}
			index++;
		}

		index = 0;
		// The second pass uses mGroupsList (Id order) because fixture numbers are positions in
		// that order, not in the standings.
		foreach (KeyValuePair<string,List<DBTeam>> kvGroups in mGroupsList){
			int matchIndex = 0;
			// Fixture rows start 37 up and move down 13 per match, with an extra 21 after every
			// pair. For example, matches 0 to 3 sit at 37, 24, -10 and -23.
			float offset = 37;
			// The groups are looked up by index+1, so for panel 0 the fixture table comes from key
			// 1.
			foreach(KeyValuePair<int,int> kvMatches in GroupContainer.mGroupDictionary[index+1].mFixture){
				GameObject tempLabelTeam1NameObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelTeam1NameObject.transform.localScale = new Vector3 (tempLabelTeam1NameObject.transform.localScale.x, tempLabelTeam1NameObject.transform.localScale.y / 2.1f, tempLabelTeam1NameObject.transform.localScale.z);
				tempLabelTeam1NameObject.transform.localPosition = new Vector3 (tempLabelTeam1NameObject.transform.localPosition.x + 77, tempLabelTeam1NameObject.transform.localPosition.y - matchIndex*13+offset, tempLabelTeam1NameObject.transform.localPosition.z);

				UILabel tempMatch1 = tempLabelTeam1NameObject.GetComponentInChildren<UILabel> ();
				tempMatch1.fontSize = 20;

				// Fixture key and value are 1-based team positions, so pair (1,3) puts the first
				// team by Id against the third.
				string team1 = kvGroups.Value[kvMatches.Key-1].TeamName;

				if(team1 == GameProperties.team) {
					tempMatch1.text = kvGroups.Value[kvMatches.Key-1].TeamShortName;
					tempMatch1.color = new Color32 (0, 255, 55,255);
				}
				else {
					tempMatch1.text = kvGroups.Value[kvMatches.Key-1].TeamShortName;
				}

				GameObject tempLabelTeam1FlagObject = NGUITools.AddChild(mGroupPanels[index], flagPrefab);
				tempLabelTeam1FlagObject.transform.localScale = new Vector3 (tempLabelTeam1FlagObject.transform.localScale.x, tempLabelTeam1FlagObject.transform.localScale.y * 0.47f, tempLabelTeam1FlagObject.transform.localScale.z);
				tempLabelTeam1FlagObject.transform.localPosition = new Vector3 (tempLabelTeam1FlagObject.transform.localPosition.x + 32, tempLabelTeam1FlagObject.transform.localPosition.y - matchIndex*13+offset + 1, tempLabelTeam1FlagObject.transform.localPosition.z);
				
				UITexture temp1FlagTexture = tempLabelTeam1FlagObject.GetComponent<UITexture> ();
				temp1FlagTexture.mainTexture = (Texture)Resources.Load ("Flags/"+team1);

				GameObject tempLabelGoals1Object = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelGoals1Object.transform.localScale = new Vector3 (tempLabelGoals1Object.transform.localScale.x, tempLabelGoals1Object.transform.localScale.y / 2.1f, tempLabelGoals1Object.transform.localScale.z);
				tempLabelGoals1Object.transform.localPosition = new Vector3(tempLabelGoals1Object.transform.localPosition.x + 127 , tempLabelGoals1Object.transform.localPosition.y - matchIndex*13+offset, tempLabelGoals1Object.transform.localPosition.z );
				UILabel tempGoals1 = tempLabelGoals1Object.GetComponentInChildren<UILabel>();
				tempGoals1.fontSize = 20;
				// The score shows "-" until findMatch returns a played result for this pairing.
				tempGoals1.text = "-";

				GameObject tempLabelTeam2NameObject = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelTeam2NameObject.transform.localScale = new Vector3 (tempLabelTeam2NameObject.transform.localScale.x, tempLabelTeam2NameObject.transform.localScale.y / 2.1f, tempLabelTeam2NameObject.transform.localScale.z);
				tempLabelTeam2NameObject.transform.localPosition = new Vector3(tempLabelTeam2NameObject.transform.localPosition.x + 222  , tempLabelTeam2NameObject.transform.localPosition.y - matchIndex*13+offset, tempLabelTeam2NameObject.transform.localPosition.z );
				UILabel tempMatch2 = tempLabelTeam2NameObject.GetComponentInChildren<UILabel> ();
				tempMatch2.fontSize = 20;

				string team2 = kvGroups.Value[kvMatches.Value-1].TeamName;

				if(team2 == GameProperties.team) {
					tempMatch2.text = kvGroups.Value[kvMatches.Value-1].TeamShortName;
					tempMatch2.color = new Color32 (0, 255, 55,255);
				}
				else {
					tempMatch2.text = kvGroups.Value[kvMatches.Value-1].TeamShortName;
				}

				GameObject tempLabelTeam2FlagObject = NGUITools.AddChild(mGroupPanels[index], flagPrefab);
				tempLabelTeam2FlagObject.transform.localScale = new Vector3 (tempLabelTeam2FlagObject.transform.localScale.x, tempLabelTeam2FlagObject.transform.localScale.y * 0.47f, tempLabelTeam2FlagObject.transform.localScale.z);
				tempLabelTeam2FlagObject.transform.localPosition = new Vector3(tempLabelTeam2FlagObject.transform.localPosition.x + 267 , tempLabelTeam2FlagObject.transform.localPosition.y - matchIndex*13+offset+ 1, tempLabelTeam2FlagObject.transform.localPosition.z );
				
				UITexture temp2FlagTexture = tempLabelTeam2FlagObject.GetComponent<UITexture> ();
				temp2FlagTexture.mainTexture = (Texture)Resources.Load ("Flags/"+team2);

				GameObject tempLabelGoals2Object = NGUITools.AddChild(mGroupPanels[index], mNameLabelPrefab);
				tempLabelGoals2Object.transform.localScale = new Vector3 (tempLabelGoals2Object.transform.localScale.x, tempLabelGoals2Object.transform.localScale.y / 2.1f, tempLabelGoals2Object.transform.localScale.z);
				tempLabelGoals2Object.transform.localPosition = new Vector3(tempLabelGoals2Object.transform.localPosition.x + 172 , tempLabelGoals2Object.transform.localPosition.y - matchIndex*13+offset, tempLabelGoals2Object.transform.localPosition.z );	
				UILabel tempGoals2 = tempLabelGoals2Object.GetComponentInChildren<UILabel>();
				tempGoals2.fontSize = 20;
				tempGoals2.text = "-";

				// The lookup is ordered: a match is found only if it was stored with team1 as
				// Side1 and team2 as Side2.
				DBGroupMatch match = findMatch(team1, team2);
				if(match != null){
					tempGoals1.text = match.Goals1.ToString();
					tempGoals2.text = match.Goals2.ToString();
				}
				// Two fixtures per round: matchIndex 0 and 1 map to round 1, 2 and 3 to round 2, 4
				// and 5 to round 3. Only the round equal to the current stage sets the opponent.
				if(Mathf.CeilToInt((matchIndex+1) / 2f) == GameProperties.tournamentStage) {
					// If the player's team is on neither side, opposingTeam keeps its earlier
					// value.
					if(team1 == GameProperties.team){
						GameProperties.opposingTeam = team2;
					}
					else if(team2 == GameProperties.team){
						GameProperties.opposingTeam = team1;
					}
				}
				// Every second fixture starts a new round, which gets the extra 21-unit gap.
				matchIndex++;
				if(matchIndex%2 ==0)
					offset -= 21;
			}
			index++;
		}
	}
	private void determineKnockOutTeams(){
		// Qualifiers already stored by an earlier visit at this stage are read back, not drawn
		// and inserted again.
		List<DBKnockOutTeam> storedTeams = dbManager.Query<DBKnockOutTeam>("SELECT * FROM KnockOutTeams");
		// The pass result is read from the stored names and the method returns before any new
		// draw, so coin-flip ties are not rolled again on later visits.
		if(storedTeams.Count > 0){
			mIsPlayerPassed = storedTeams.Exists(t => t.TeamName == GameProperties.team);
			return;
		}
		// Each group is scanned twice with compareTeams: first for the best team, then for the
		// best of the others.
		foreach (KeyValuePair<string,List<DBTeam>> kvGroup in mGroupsList){
			// This zeroed placeholder is the starting best. A real team replaces it on more
			// points, or on equal points with a better goal difference, more goals for, or a
			// winning coin flip.
			DBTeam firstTeam = new DBTeam();
			firstTeam.Points = 0;
			firstTeam.GoalsFor = 0;
			firstTeam.GoalsAgainst = 0;

			DBTeam secondTeam = new DBTeam();
			secondTeam.Points = 0;
			secondTeam.GoalsFor = 0;
			secondTeam.GoalsAgainst = 0;

			foreach (DBTeam team in kvGroup.Value){
				firstTeam = compareTeams(team, firstTeam);
			}

			foreach (DBTeam team in kvGroup.Value){
				// Skips the winner by name so it cannot also be the runner-up.
				if(team.TeamName != firstTeam.TeamName){
					secondTeam = compareTeams (team, secondTeam);
				}
			}
			Debug.Log ("First Team : "+firstTeam.TeamName);
			Debug.Log ("Second Team : "+secondTeam.TeamName);

			// mIsPlayerPassed is only ever set true here, so a pass found in any group stays set
			// for the rest of the loop.
			if(GameProperties.team == firstTeam.TeamName || GameProperties.team == secondTeam.TeamName){
				Debug.Log ("YOU PASSED TO KNOCK-OUT STAGE!!!!!!!");
				mIsPlayerPassed = true;
			} else{
				Debug.Log ("YOU ARE ELIMINATED.");
			}
		
			// Both qualifiers are written for every group, which makes every later visit take the
			// early return above.
			insertKnockOutTeam(firstTeam.TeamName, "Winner of "+kvGroup.Key);
			insertKnockOutTeam(secondTeam.TeamName, "Runner of "+kvGroup.Key);
				
		}
	}

	/// <summary>
	/// Binds the name and state into the first two columns and stores the remaining four as empty
	/// strings.
	/// </summary>
	private void insertKnockOutTeam(string teamName, string state){
		string insertTeam = "INSERT INTO KnockOutTeams VALUES(?,?,'','','','')";
		dbManager.Execute(insertTeam, teamName, state);
	}

	/// <summary>
	/// Deletes the rows of all five tournament tables, including the stored qualifiers and
	/// knock-out matches, then resets the in-memory stage.
	/// </summary>
	private void resetOldTournamentData(){
		string query = "DELETE FROM Teams";
		dbManager.Execute (query);
		
		query = "DELETE FROM GroupMatches";
		dbManager.Execute (query);
		
		query = "DELETE FROM Player";
		dbManager.Execute (query);
		
		query = "DELETE FROM KnockOutTeams";
		dbManager.Execute (query);
		
		query = "DELETE FROM KnockOutMatches";
		dbManager.Execute (query);

		GameProperties.tournamentStage = 0;
	}
	/// <summary>
	/// Returns whichever of the two ranks higher on points, then goal difference, then goals for. A
	/// full tie is a 50/50 pick because Random.Range(0, 2) yields 0 or 1. For example, with both
	/// teams on 4 points and +1 goal difference, goals for of 3 against 5 picks the one with 5.
	/// </summary>
	private DBTeam compareTeams(DBTeam team, DBTeam bestTeam){
		int teamPoints = team.Points;
		int bestPoints = bestTeam.Points;
				
		if(teamPoints > bestPoints){
			bestTeam = team;
		}
		else if(teamPoints == bestPoints){
			if((bestTeam.GoalsFor - bestTeam.GoalsAgainst) < (team.GoalsFor - team.GoalsAgainst)){
				bestTeam = team;
			}else if((bestTeam.GoalsFor - bestTeam.GoalsAgainst) == (team.GoalsFor - team.GoalsAgainst)){
				if(bestTeam.GoalsFor < team.GoalsFor){
					bestTeam = team;
				}else if(bestTeam.GoalsFor == team.GoalsFor){
					int coinFlip = UnityEngine.Random.Range (0, 2);
					if(coinFlip == 1)
						bestTeam = team;
				}
			}
		}
		return bestTeam;
	}
	/// <summary>
	/// Creates an empty list for every known group first, so a group with no rows still exists. A
	/// team whose GroupName is not among the groups makes the indexer throw.
	/// </summary>
	private void getCurrentTeams() {

		string query = "SELECT * FROM Teams ORDER BY Id ASC";
		List<DBTeam> teams = dbManager.Query<DBTeam>(query);
		mGroupsList = new Dictionary<string, List<DBTeam>> ();
		
		foreach (KeyValuePair<int, Group> kv in GroupContainer.mGroupDictionary) {
			mGroupsList[kv.Value.mName] = new List<DBTeam> ();
		}
		
		foreach (var team in teams) {
			mGroupsList[team.GroupName].Add (team);
		}
	}

	private void getOrderedTeams() {

		// Same order as compareTeams, except that a final tie falls back to Id instead of a coin
		// flip.
		string query = "SELECT * FROM Teams ORDER BY Points DESC, (GoalsFor-GoalsAgainst) DESC, GoalsFor DESC, Id ASC";
		List<DBTeam> teams = dbManager.Query<DBTeam>(query);
		mOrderedGroupsList = new Dictionary<string, List<DBTeam>> ();
		
		foreach (KeyValuePair<int, Group> kv in GroupContainer.mGroupDictionary) {
			mOrderedGroupsList[kv.Value.mName] = new List<DBTeam> ();
		}
		
		foreach (var team in teams) {
			mOrderedGroupsList[team.GroupName].Add (team);
		}
	}

	private void getPlayedMatches(){
		// Results are kept in round order; findMatch returns the first stored match for a pairing.
		string query = "SELECT * FROM GroupMatches ORDER BY MatchLevel ASC";
		mPlayedMatches = dbManager.Query<DBGroupMatch>(query);
	}

	private void getPlayerInfo() {
		string query = "SELECT * FROM Player";
		List<DBPlayer> players = dbManager.Query<DBPlayer>(query);
		
		// Only the first Player row is read, so the table must hold at least one row or the
		// indexer throws.
		GameProperties.team = players[0].CurrentTeam;
		GameProperties.tournamentStage = players[0].TournamentStage;

		GameProperties.playMode = players [0].GameType;
	}

	/// <summary>
	/// Linear search that returns null when the pair has not played or was stored with the sides
	/// reversed.
	/// </summary>
	private DBGroupMatch findMatch(string team1, string team2){
		foreach(DBGroupMatch match in mPlayedMatches){
			if(match.Side1==team1 && match.Side2 == team2)
				return match;
		}
		return null;
	}

	/// <summary>
	/// After the group stage is over, or the tournament was reset on elimination, back goes to the
	/// main menu rather than to the groups screen.
	/// </summary>
	public void onBackClicked() {
		if(GameProperties.tournamentStage == 4 || GameProperties.tournamentStage == 0)
			Application.LoadLevel ("MainMenuScene");
		else
			Application.LoadLevel ("GroupsScene");
	}

	/// <summary>
	/// Sets the venue and ball count for stages 1 to 3; any other stage leaves the earlier values
	/// in GameProperties.
	/// </summary>
	private void decideMatchField(){
		switch (GameProperties.tournamentStage){
			case 1 : 
				Debug.Log("FIRST MATCH!");
				GameProperties.location = "Futsal04Day";
				GameProperties.BallNumber = 3;
				break;
			case 2 : 
				Debug.Log("SECOND MATCH!");
				GameProperties.location = "Futsal03Day";
				GameProperties.BallNumber = 3;
				break;
			case 3 : 
				Debug.Log("THIRD MATCH!");
				GameProperties.location = "Futsal04Day";
				GameProperties.BallNumber = 3;
				break;
		}
	}
	public void onStartClick() {
		decideMatchField ();
		// Recorded so that back in GameSettingsScene returns to this scene.
		GameProperties.previousLevel = Application.loadedLevelName;
		// An eliminated player at stage 4 goes to the menu and a qualified player goes to the
		// knock-out screen. Every other case, including all stages before 4, goes to game settings
		// for the next match.
		if (GameProperties.tournamentStage == 4 && mIsPlayerPassed == false) {
			Application.LoadLevel ("MainMenuScene");
		} else if (mIsPlayerPassed) {
			Application.LoadLevel("KnockOutScene");
		} else
			Application.LoadLevel ("GameSettingsScene");
	}

	public void onPopupOkClicked() {
		mPopup.SetActive (false);
	}

}
