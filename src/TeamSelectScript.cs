using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

/// <summary>
/// Builds a grid of flag buttons, sorted by team key, for choosing your own team or the opponent,
/// depending on GameProperties.isChoosingOpponent.
/// </summary>
public class TeamSelectScript : MonoBehaviour {
	public GameObject teamButtonPrefab;
	public GameObject mButtonPanel;
    public UIScrollView mScrollView;
	public UILabel mChooseText;
	public UITexture mChooseTexture;
	public AudioSource mScrollSound;
	private SortedDictionary<string, Team> mSortedTeamDictionary;


	// Use this for initialization
	void Start () {
		getOrderedTeams ();
		createButtons ();

        if (GameProperties.isChoosingOpponent == true)
        	mChooseText.text = Localization.Get("CHOOSE YOUR OPPONENT!");	
        else
        	mChooseText.text = Localization.Get("CHOOSE YOUR TEAM!");
	
		mScrollView.onDragFinished += onDragFinished;

	}

	public void onDragFinished()
	{		
		mScrollSound.volume = GameProperties.SoundVolume;
		mScrollSound.Play();
	}

    private void createButtons()
    {
        int teamCounter = 1;
        // Define spawning position for buttons
		UIScrollView tempScrollView = mButtonPanel.GetComponent<UIScrollView>();
		Vector2 tempPosition;


		if (GameProperties.isChoosingOpponent) {
				// In opponent mode the heading sits past the right end of the grid and the view is
				// shifted left, which brings that end into sight.
				tempPosition = new Vector2 (tempScrollView.bounds.min.x + 450.0f, 140.0f);						
				mChooseTexture.transform.localPosition = new Vector3 (tempScrollView.bounds.max.x + 1800, 0, 0);
				mChooseText.transform.localPosition = new Vector3 (tempScrollView.bounds.max.x + 1800, -23, 0);
				mScrollView.MoveRelative(new Vector3(-1 * (tempScrollView.bounds.max.x + 1580.0f),0,0));
		} else { 
				tempPosition = new Vector2 (tempScrollView.bounds.min.x + 350.0f, 140.0f);
				mChooseTexture.transform.localPosition = new Vector3 (tempScrollView.bounds.min.x + 150, 0, 0);
				mChooseText.transform.localPosition = new Vector3 (tempScrollView.bounds.min.x + 150, -23, 0);
		}




		foreach (KeyValuePair<string, Team> tempKeyPair in mSortedTeamDictionary)
		{

				GameObject tempButton = NGUITools.AddChild(mButtonPanel , teamButtonPrefab);
				tempButton.transform.localPosition = new Vector3(tempPosition.x, tempPosition.y, 0);
				UILabel tempNameLabel = tempButton.transform.Find("Label").GetComponent<UILabel>();
				tempNameLabel.text = tempKeyPair.Value.mShortName;

				UILabel tempDifLabel = tempButton.transform.Find("DifLabel").GetComponent<UILabel>();
				// Shows difficulty mapped to 50 plus half its value, so 40 becomes 70. This is
				// integer division if mDifficulty is an int.
				tempDifLabel.text = (50+tempKeyPair.Value.mDifficulty/2).ToString();
           		UITexture texture = tempButton.GetComponent<UITexture>();
				// The flag texture is looked up in Resources/Flags by dictionary key, so each key
				// must match a flag asset's name.
				texture.mainTexture = (Texture)Resources.Load("Flags/" + tempKeyPair.Key);

				tempButton.GetComponent<UIEventListener>().onClick += onTeamClick;
				
		
        	// Buttons fill columns of four going down 110 units, then start a new column 120 units
        	// to the right at y 140.
        	if (teamCounter % 4 == 0)
				tempPosition = new Vector2 (tempPosition.x + 120.0f, 140.0f);
			else
				tempPosition = new Vector2(tempPosition.x, tempPosition.y - 110.0f);
            
           teamCounter++;
                
		}

    }

    private void getOrderedTeams()
    {
			// Sorting by key gives a stable alphabetical order; teams are copied so the shared
			// TeamContainer entries are never changed.
			mSortedTeamDictionary = new SortedDictionary<string, Team> ();
			foreach (KeyValuePair<string, Team> teamPair in TeamContainer.mTeamDictionary) {
					mSortedTeamDictionary.Add (teamPair.Key, new Team (teamPair.Value));
			}
		
    }
    
    public void onTeamClick(GameObject buttonClicked)
    {
        // Takes the first UILabel in the button, which the short-name lookup relies on being the
        // name label and not DifLabel.
        UILabel tempLabel = buttonClicked.GetComponentInChildren<UILabel>();
        GameProperties.previousLevel = Application.loadedLevelName;
        if (GameProperties.gameMode == "5on5" || GameProperties.gameMode == "arcade" || GameProperties.gameMode == "practice")
        {
            if (GameProperties.isChoosingOpponent == true)
            {
                GameProperties.opposingTeam = findNameFromShortName(tempLabel.text);
				GA.API.Design.NewEvent("TeamPicked:Opponent"+GameProperties.opposingTeam);
                if (GameProperties.gameMode == "5on5" || GameProperties.gameMode == "arcade")
                     Application.LoadLevel("FieldSelectScene");
                else if (GameProperties.gameMode == "practice")
                {
                    Application.LoadLevel("PracticeFieldSelectScene");
                }
            }
            else
            {
                GameProperties.team = findNameFromShortName(tempLabel.text);
				GA.API.Design.NewEvent("TeamPicked:Own"+GameProperties.team);
                // Reloads this scene so the opponent can be picked next; this assumes
                // isChoosingOpponent gets switched to true somewhere.
                Application.LoadLevel("TeamSelectScene");
            }
        }
        else if (GameProperties.gameMode == "tournament")
        {
            GameProperties.team = findNameFromShortName(tempLabel.text);
			GA.API.Design.NewEvent("TeamPicked:Own"+GameProperties.team);
            Application.LoadLevel("GroupsScene");
        }
    }

    /// <summary>
    /// Returns the first key whose short name matches, or an empty string when no team matches, so
    /// short names need to be unique.
    /// </summary>
    private string findNameFromShortName(string shortName)
    {
        foreach (KeyValuePair<string, Team> temp in TeamContainer.mTeamDictionary)
        {
            if (temp.Value.mShortName == shortName)
                return temp.Key;
        }
        return string.Empty;
    }
}
