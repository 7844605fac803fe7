/*
 * Lets the player pick their own team, the opposing team, the field and the ball before a match,
 * stores each choice in the static GameProperties, and then loads the match scene. Start registers
 * the scroll callbacks and builds the field-name-to-index map. It then fills the team popup and
 * calls fillMiddleTable, which redraws both team labels and flags and centers the field and ball
 * scroll views on the values currently in GameProperties. Every popup click handler writes
 * GameProperties first and then calls fillMiddleTable, so the middle table shows the stored
 * choice. When the scene is entered from the tournament or knockout scene, the field, ball and
 * team selectors are disabled, so the settings made before entering are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSettingsSceneScript : MonoBehaviour
{
	public UITexture mOwnFlag;
	public UITexture mOpposingFlag;
	public UILabel mOwnLabel;
	public UILabel mOpposingLabel;
	public UIButton mOwnTeamButton;
	public UIButton mOpposingTeamButton;
	public GameObject mTeamButtonPrefab;
	public GameObject mPopupTeamButtonPanel;
	public GameObject mPopupTeamScrollView;
	
	/// <summary>
	/// Holds a new Team built from each TeamContainer entry, keyed by team name and sorted by the
	/// default string comparer, so the popup buttons are laid out in key order.
	/// </summary>
	private SortedDictionary<string, Team> mSortedTeamDictionary;
	
	public GameObject mPopupFieldButtonPanel;
	public GameObject mFieldScrollView;
	public UIButton mFieldScrollViewButton;
	/// <summary>
	/// Each location key in mFieldsDictionary maps to an index into mFieldsList, so the list order
	/// must match those indexes; for example, "Futsal04Day" maps to 2, which is mFieldsList[2].
	/// </summary>
	public List<GameObject> mFieldsList;
	public Dictionary<string, int> mFieldsDictionary;
	
	public GameObject mPopupBallButtonPanel;
	public GameObject mBalldScrollView;
	public UIButton mBalldScrollViewButton;
	public List<GameObject> mBallsList;
	
	public AudioSource mScrollSound;
	
	public GameObject mCupTexture;
	public GameObject mBlackTexture;
	
	
	void Start ()
	{	
		// The centering callbacks write the centered child's name back into GameProperties, so
		// dragging a scroll view also changes the selection without any button click.
		mFieldScrollView.GetComponent<UICenterOnChild>().onFinished += onFieldScrollViewCenterFinish;
		mBalldScrollView.GetComponent<UICenterOnChild>().onFinished += onBallScrollViewCenterFinish;
		
		mFieldsDictionary = new Dictionary<string, int>();
		mFieldsDictionary.Add("Futsal06Night", 0);
		mFieldsDictionary.Add("Futsal05Night", 1);
		mFieldsDictionary.Add("Futsal04Day", 2);
		mFieldsDictionary.Add("Futsal04Night", 3);
		mFieldsDictionary.Add("Futsal03Day", 4);
		mFieldsDictionary.Add("Futsal03Night", 5);
		mFieldsDictionary.Add("Futsal01Night", 6);
		mFieldsDictionary.Add("Futsal02Night", 7);
		
		// "Futsal05Day" has no entry in mFieldsDictionary, so it is replaced before
		// fillMiddleTable looks the location up; without this, that lookup would throw
		// KeyNotFoundException.
		if (GameProperties.location == "Futsal05Day") GameProperties.location = "Futsal06Night";
		
		// These calls must follow the dictionary setup above, because fillMiddleTable indexes
		// mFieldsDictionary.
		fillTeamSelectPopup();
		fillFieldSelectPopup();
		fillMiddleTable();
		
		// In tournament play the field and ball are already chosen, so scrolling, both popup
		// buttons, the centered items' buttons and both team buttons are switched off. The
		// centeredObject read here comes from the CenterOn calls that fillMiddleTable just made.
		if (GameProperties.previousLevel == "TournamentScene" ||
			GameProperties.previousLevel == "KnockOutScene")
		{
			mFieldScrollView.GetComponent<UIScrollView>().enabled = false;
			mBalldScrollView.GetComponent<UIScrollView>().enabled = false;
			
			mFieldScrollViewButton.enabled = false;
			mBalldScrollViewButton.enabled = false;
			
			mFieldScrollView.GetComponent<UICenterOnChild>().centeredObject.GetComponentInChildren<UIButton>().enabled = false;
			mBalldScrollView.GetComponent<UICenterOnChild>().centeredObject.GetComponentInChildren<UIButton>().enabled = false;
			
			mOwnTeamButton.enabled = false;
			mOpposingTeamButton.enabled = false;
			
			mCupTexture.SetActive(true);
		}
	}
   	
	/// <summary>
	/// The team names act as both the Localization keys and the file names under Resources/Flags.
	/// The ball index is BallNumber - 1, so BallNumber 3 centers mBallsList[2]; a BallNumber
	/// outside 1..mBallsList.Count throws ArgumentOutOfRangeException.
	/// </summary>
	public void fillMiddleTable()
	{
		mOwnLabel.text = Localization.Get(GameProperties.team);
		mOpposingLabel.text = Localization.Get(GameProperties.opposingTeam);
		
		mOwnFlag.mainTexture = (Texture)Resources.Load("Flags/" + GameProperties.team);
		mOpposingFlag.mainTexture = (Texture)Resources.Load("Flags/" + GameProperties.opposingTeam);
		
		mFieldScrollView.GetComponent<UICenterOnChild>().CenterOn(mFieldsList[mFieldsDictionary[GameProperties.location]].transform);
		mBalldScrollView.GetComponent<UICenterOnChild>().CenterOn(mBallsList[GameProperties.BallNumber - 1].transform);
	}
	
	private void fillFieldSelectPopup()
	{
		// Only the field scroll view gets the drag-end sound here.
		mFieldScrollView.GetComponent<UIScrollView>().onDragFinished += onDragFinished;
	}
	
	private void fillTeamSelectPopup()
	{
		getOrderedTeams();
		createTeamPopupButtons();
		
		mPopupTeamScrollView.GetComponent<UIScrollView>().onDragFinished += onDragFinished;
	}
	
	/// <summary>
	/// Rebuilt on each call, so the popup reflects TeamContainer at the time Start runs.
	/// </summary>
	private void getOrderedTeams()
	{
		mSortedTeamDictionary = new SortedDictionary<string, Team>();
		
		foreach(KeyValuePair<string, Team> kvp in TeamContainer.mTeamDictionary)
		{
			mSortedTeamDictionary.Add(kvp.Key, new Team(kvp.Value));	
		}	
	}
	
	private void createTeamPopupButtons()
	{
		// Buttons fill columns of four, moving down 110 units from y = 140. After every fourth
		// button the next column starts 120 units to the right. Trace: buttons 1-4 sit at x = -350
		// with y = 140, 30, -80, -190, and button 5 sits at (-230, 140).
		int counter = 1;
		
		Vector2 localPos = new Vector2(-350, 140);
		UIScrollView scrollView = mPopupTeamScrollView.GetComponent<UIScrollView>();
		
		foreach(KeyValuePair<string, Team> kvp in mSortedTeamDictionary)
		{
			GameObject newButton = NGUITools.AddChild(mPopupTeamScrollView, mTeamButtonPrefab);	
			newButton.transform.localPosition = new Vector3(localPos.x, localPos.y, 0);
			
			UILabel label = newButton.transform.Find("Label").GetComponent<UILabel>();
			label.text = kvp.Value.mShortName;
			UILabel diffLabel = newButton.transform.Find("DifLabel").GetComponent<UILabel>();
			// The shown difficulty is 50 plus half of mDifficulty; for example, a difficulty of 60
			// displays 80.
			diffLabel.text = (50 + kvp.Value.mDifficulty/2).ToString();
			UITexture flag = newButton.GetComponent<UITexture>();
			flag.mainTexture = (Texture)Resources.Load("Flags/" + kvp.Key);
			
			newButton.GetComponent<UIEventListener>().onClick += onTeamClick;

			if (counter%4 == 0) 
			{
				localPos = new Vector2(localPos.x+120, 140);
			}
			else localPos = new Vector2(localPos.x, localPos.y-110);
			counter++;
		}	
	}
	
	/// <summary>
	/// Reads the first UILabel under the button, so the short-name "Label" must come before
	/// "DifLabel" in the hierarchy. Teams change only in 5on5, arcade and practice modes; in any
	/// other mode the click just redraws the table and closes the popup. isChoosingOpponent decides
	/// which side is set, and each pick flips it to the other side.
	/// </summary>
	public void onTeamClick(GameObject buttonClicked)
	{
		UILabel label = buttonClicked.GetComponentInChildren<UILabel>();

		if (GameProperties.gameMode == "5on5" || 
			GameProperties.gameMode == "arcade" ||
			GameProperties.gameMode == "practice")
		{
			if (GameProperties.isChoosingOpponent)
			{
				// If no team has this short name, the result is the empty string, and
				// fillMiddleTable then uses an empty name for both the label key and the flag
				// path.
				GameProperties.opposingTeam = findNameFromShortName(label.text);

				GA.API.Design.NewEvent("TeamPicked:Opponent" + GameProperties.opposingTeam);
				
				GameProperties.isChoosingOpponent = false;

			}
			else 
			{
				GameProperties.team = findNameFromShortName(label.text);

				GA.API.Design.NewEvent("TeamPicked:Own" + GameProperties.team);
				
				GameProperties.isChoosingOpponent = true;
			}
		}
		fillMiddleTable();
		mPopupTeamButtonPanel.SetActive(false);
	}

	/// <summary>
	/// Searches linearly and returns the key of the first team whose short name matches, so when
	/// short names are duplicated the first entry enumerated wins.
	/// </summary>
	private string findNameFromShortName(string shortName)
	{
		foreach(KeyValuePair<string, Team> kvp in TeamContainer.mTeamDictionary)
		{
			if(kvp.Value.mShortName == shortName) return kvp.Key;
		}

		return string.Empty;
	}
	
	/// <summary>
	/// Each field handler sends an analytics event, stores a location that is a key of
	/// mFieldsDictionary, redraws the table and closes the popup. Field N maps to index N - 1; for
	/// example, field 1 is "Futsal06Night" at index 0.
	/// </summary>
	public void onFutsalField1Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal06Night");		

		GameProperties.location = "Futsal06Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField2Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal05Night");	
		
		GameProperties.location = "Futsal05Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField3Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal04Day");
		
		GameProperties.location = "Futsal04Day";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField4Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal04Night");	
		
		GameProperties.location = "Futsal04Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField5Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal03Day");	
		
		GameProperties.location = "Futsal03Day";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField6Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal03Night");		

		GameProperties.location = "Futsal03Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField7Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal01Night");	
		
		GameProperties.location = "Futsal01Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	public void onFutsalField8Clicked()
	{
		GA.API.Design.NewEvent("Field:Futsal02Night");	
		
		GameProperties.location = "Futsal02Night";
		fillMiddleTable();
		
		mPopupFieldButtonPanel.SetActive(false);
	}
	
	/// <summary>
	/// Each ball handler stores its number N, and fillMiddleTable then centers mBallsList[N - 1].
	/// </summary>
	public void onBall1Clicked()
	{
		GA.API.Design.NewEvent("Ball:1");	
		
		GameProperties.BallNumber = 1;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall2Clicked()
	{
		GA.API.Design.NewEvent("Ball:2");	
		
		GameProperties.BallNumber = 2;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall3Clicked()
	{
		GA.API.Design.NewEvent("Ball:3");	
		
		GameProperties.BallNumber = 3;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall4Clicked()
	{
		GA.API.Design.NewEvent("Ball:4");	
		
		GameProperties.BallNumber = 4;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall5Clicked()
	{
		GA.API.Design.NewEvent("Ball:5");	
		
		GameProperties.BallNumber = 5;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall6Clicked()
	{
		GA.API.Design.NewEvent("Ball:6");	
		
		GameProperties.BallNumber = 6;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall7Clicked()
	{
		GA.API.Design.NewEvent("Ball:7");	
		
		GameProperties.BallNumber = 7;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}
	
	public void onBall8Clicked()
	{
		GA.API.Design.NewEvent("Ball:8");	
		
		GameProperties.BallNumber = 8;
		fillMiddleTable();
		
		mPopupBallButtonPanel.SetActive(false);
	}

	public void onBallScrollViewCenterFinish()
	{
		// Hides the black overlay once the first centering completes.
		if (mBlackTexture.activeInHierarchy) mBlackTexture.SetActive(false);
		// The centered child's name must parse as an integer; otherwise int.Parse throws
		// FormatException. A child named "3" sets BallNumber to 3.
		GameProperties.BallNumber = int.Parse(mBalldScrollView.GetComponent<UICenterOnChild>().centeredObject.name);
	} 
	
	public void onFieldScrollViewCenterFinish()
	{
		if (mBlackTexture.activeInHierarchy) mBlackTexture.SetActive(false);
		
		Debug.Log(mFieldScrollView.GetComponent<UICenterOnChild>().centeredObject.name);
		// The field children must be named exactly as the keys of mFieldsDictionary, or the next
		// fillMiddleTable lookup throws.
		GameProperties.location = mFieldScrollView.GetComponent<UICenterOnChild>().centeredObject.name;
	}
	
	public void onOwnTeamPanelClicked()
	{
		// Sets the side before the popup opens, so onTeamClick writes the own team.
		GameProperties.isChoosingOpponent = false;
		mPopupTeamButtonPanel.SetActive(true);
	}

	public void onOpposingTeamPanelClicked()
	{
		// Sets the side before the popup opens, so onTeamClick writes the opposing team.
		GameProperties.isChoosingOpponent = true;
		mPopupTeamButtonPanel.SetActive(true);
	}

	public void onFieldSelectPanelClicked()
	{
		mPopupFieldButtonPanel.SetActive(true);
	}
	
	public void onBallSelectPanelClicked()
	{
		mPopupBallButtonPanel.SetActive(true);
	}
	
	public void onDragFinished()
	{
		// The volume is read on every play, so a changed SoundVolume takes effect immediately.
		mScrollSound.volume = GameProperties.SoundVolume;
		mScrollSound.Play();
	}
	
	/// <summary>
	/// Starts the handheld activity indicator and then picks the scene. "penalty" loads
	/// PenaltyScene whatever the gameMode. "freekick" loads ArcadeScene in arcade mode and
	/// FreeKickScene in 5on5 or tournament mode. Any other combination loads no scene.
	/// </summary>
	public void onPlayClicked()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		
		if (GameProperties.playMode == "penalty")
		{
			Application.LoadLevel("PenaltyScene");
		}
		else if (GameProperties.playMode == "freekick")
		{
			if (GameProperties.gameMode == "arcade")
			{
				Application.LoadLevel("ArcadeScene");	
			}
			else if (GameProperties.gameMode == "5on5" || GameProperties.gameMode == "tournament")
			{
				Application.LoadLevel("FreeKickScene");
			}
		}
	}
}
