/*
 * Builds a scrollable grid of team buttons, one per entry in TeamContainer.mTeamDictionary,
 * ordered by team key. Each button shows the short name, a rating and a flag loaded by key.
 * Clicking a button maps the short name back to a key, stores it as own or opposing team according
 * to isChoosingOpponent and gameMode, and loads the next scene. getOrderedTeams must run before
 * createButtons, which reads the sorted dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;

public class TeamSelectScript : MonoBehaviour {
	public GameObject teamButtonPrefab;
	public GameObject mButtonPanel;
    public UIScrollView mScrollView;
	public UILabel mChooseText;
	public UITexture mChooseTexture;
	public AudioSource mScrollSound;
	/// <summary>
	/// Keyed like TeamContainer.mTeamDictionary; SortedDictionary enumerates keys in order, which
	/// fixes the button order.
	/// </summary>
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
		// Reads the volume on every play, so a changed sound setting takes effect at once.
		mScrollSound.volume = GameProperties.SoundVolume;
		mScrollSound.Play();
	}

    private void createButtons()
    {
        int teamCounter = 1;
        // Define spawning position for buttons
		UIScrollView buttonPanelScrollView = mButtonPanel.GetComponent<UIScrollView>();
		Vector2 buttonPosition;


		// When choosing an opponent, the grid starts 100 units further right, the prompt is placed
		// past the right edge of the bounds, and the view is scrolled left by max.x + 1580 so the
		// prompt area shows first.
		if (GameProperties.isChoosingOpponent) {
				buttonPosition = new Vector2 (buttonPanelScrollView.bounds.min.x + 450.0f, 140.0f);						
				mChooseTexture.transform.localPosition = new Vector3 (buttonPanelScrollView.bounds.max.x + 1800, 0, 0);
				mChooseText.transform.localPosition = new Vector3 (buttonPanelScrollView.bounds.max.x + 1800, -23, 0);
				mScrollView.MoveRelative(new Vector3(-1 * (buttonPanelScrollView.bounds.max.x + 1580.0f),0,0));
		} else { 
				buttonPosition = new Vector2 (buttonPanelScrollView.bounds.min.x + 350.0f, 140.0f);
				mChooseTexture.transform.localPosition = new Vector3 (buttonPanelScrollView.bounds.min.x + 150, 0, 0);
				mChooseText.transform.localPosition = new Vector3 (buttonPanelScrollView.bounds.min.x + 150, -23, 0);
		}




		foreach (KeyValuePair<string, Team> teamPair in mSortedTeamDictionary)
		{

				GameObject teamButton = NGUITools.AddChild(mButtonPanel , teamButtonPrefab);
				teamButton.transform.localPosition = new Vector3(buttonPosition.x, buttonPosition.y, 0);
				UILabel nameLabel = teamButton.transform.Find("Label").GetComponent<UILabel>();
				nameLabel.text = teamPair.Value.mShortName;

				UILabel difficultyLabel = teamButton.transform.Find("DifLabel").GetComponent<UILabel>();
				// Rating shown is 50 plus half the difficulty; a difficulty of 30 shows 65.
				difficultyLabel.text = (50+teamPair.Value.mDifficulty/2).ToString();
           		UITexture texture = teamButton.GetComponent<UITexture>();
				texture.mainTexture = (Texture)Resources.Load("Flags/" + teamPair.Key);

				teamButton.GetComponent<UIEventListener>().onClick += onTeamClick;
				
		
        	// Buttons fill columns of four. teamCounter starts at 1, so y runs 140, 30, -80, -190,
        	// and after each fourth button x moves right 120 and y returns to 140.
        	if (teamCounter % 4 == 0)
				buttonPosition = new Vector2 (buttonPosition.x + 120.0f, 140.0f);
			else
				buttonPosition = new Vector2(buttonPosition.x, buttonPosition.y - 110.0f);
            
           teamCounter++;
                
		}

    }

    private void getOrderedTeams()
    {
			mSortedTeamDictionary = new SortedDictionary<string, Team> ();
			foreach (KeyValuePair<string, Team> teamPair in TeamContainer.mTeamDictionary) {
					mSortedTeamDictionary.Add (teamPair.Key, new Team (teamPair.Value));
			}
		
    }
    
    public void onTeamClick(GameObject buttonClicked)
    {
        // Takes the first UILabel found among the button's children as the short name.
        UILabel nameLabel = buttonClicked.GetComponentInChildren<UILabel>();
        GameProperties.previousLevel = Application.loadedLevelName;
        if (GameProperties.gameMode == "5on5" || GameProperties.gameMode == "arcade" || GameProperties.gameMode == "practice")
        {
            // After an opponent pick, practice goes to the practice field select scene and 5on5 or
            // arcade to the normal field select scene.
            if (GameProperties.isChoosingOpponent == true)
            {
                GameProperties.opposingTeam = findNameFromShortName(nameLabel.text);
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
                GameProperties.team = findNameFromShortName(nameLabel.text);
				GA.API.Design.NewEvent("TeamPicked:Own"+GameProperties.team);
                // An own-team pick reloads this scene. This class never changes
                // isChoosingOpponent, so what the reloaded scene asks for depends on its value.
                Application.LoadLevel("TeamSelectScene");
            }
        }
        else if (GameProperties.gameMode == "tournament")
        {
            GameProperties.team = findNameFromShortName(nameLabel.text);
			GA.API.Design.NewEvent("TeamPicked:Own"+GameProperties.team);
            Application.LoadLevel("GroupsScene");
        }
    }

    /// <summary>
    /// Returns the key of the first team whose mShortName matches, or an empty string when none
    /// does. If short names repeat, the result follows dictionary enumeration order.
    /// </summary>
    private string findNameFromShortName(string shortName)
    {
        foreach (KeyValuePair<string, Team> teamPair in TeamContainer.mTeamDictionary)
        {
            if (teamPair.Value.mShortName == shortName)
                return teamPair.Key;
        }
        return string.Empty;
    }
}
