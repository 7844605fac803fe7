/*
 * Runs the main menu: Start applies the system language, fades the screen in from black, fills in
 * default volume and tip settings on first launch, and creates one looping music object that
 * outlives scene changes. It reads the saved Player row to restore tournament stage and play mode.
 * The button handlers write choices into the shared GameProperties statics and then load the next
 * scene, so any scene they open reads its settings from there. Update makes the Android back key
 * close, reopen or step between the overlay panels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using SimpleSQL;


public class MainMenuScript : MonoBehaviour {

	public SimpleSQLManager dbManager;
	public GameObject mPausePanel;
	public GameObject mFadeTexture;
	/// <summary>
	/// Holds the first Player row read in Start; it stays null when the table is empty.
	/// </summary>
	private DBPlayer playerState;
	public GameObject mCredits;
	public GameObject musicPref;
	public GameObject mGameExitPanel;
	/// <summary>
	/// Static so that it outlives this component: when the menu scene loads again, Start finds it
	/// set and does not create a second music object.
	/// </summary>
	private static AudioSource music;

    void Start () {
		Localization.language = Application.systemLanguage.ToString();
		StartCoroutine (fadeIn (2.0f, Color.black));
		// Defaults of 0.5 are written only when a key is missing, so values the player has saved
		// are kept.
		if (!PlayerPrefs.HasKey ("SoundVolume"))
						PlayerPrefs.SetFloat ("SoundVolume", 0.5f);
		if (!PlayerPrefs.HasKey ("MusicVolume"))
						PlayerPrefs.SetFloat ("MusicVolume", 0.5f);

		GameProperties.SoundVolume = PlayerPrefs.GetFloat ("SoundVolume");
		GameProperties.MusicVolume = PlayerPrefs.GetFloat ("MusicVolume");

		// DontDestroyOnLoad keeps the music object, and so the looping track, alive across scene
		// loads.
		if (music == null) {
						GameObject musicObject = Instantiate (musicPref) as GameObject;
						DontDestroyOnLoad (musicObject);
						music = musicObject.GetComponent<AudioSource> ();
						music.volume = GameProperties.MusicVolume;
						music.loop = true;
						music.Play ();
				}

		string query = "SELECT * FROM Player";		
		List<DBPlayer> players = dbManager.Query<DBPlayer>(query);
		// Only the first row is used; with no rows, tournamentStage and playMode keep whatever
		// values they already had.
		if (players.Count > 0) {
            playerState = players[0];
            GameProperties.tournamentStage = playerState.TournamentStage;
            GameProperties.playMode = playerState.GameType;
        }
		if (!PlayerPrefs.HasKey ("GameTips"))
						PlayerPrefs.SetString ("GameTips", "on");

    }

	void Update () {

		// Back key priority: close the pause panel; else leave credits and return to the pause
		// panel; else close the exit panel; else open the exit panel, so a back press on a clear
		// menu asks to quit.
		if (Application.platform == RuntimePlatform.Android) {
						if (Input.GetKeyDown (KeyCode.Escape)) {
								if (mPausePanel.activeInHierarchy)
										mPausePanel.SetActive (false);
								else if (mCredits.activeInHierarchy) {
										mCredits.SetActive (false);
										mPausePanel.SetActive (true);
								} else if (mGameExitPanel.activeInHierarchy) {
										mGameExitPanel.SetActive (false);
								} else
										mGameExitPanel.SetActive (true);
						}
				}
	}

	/// <summary>
	/// Alpha runs from 1 down to 0 over fadeTime seconds. For example, with fadeTime 2 and 0.02 s
	/// frames it drops 0.01 per frame and clears in about 100 frames. Clamp01 makes the last step
	/// land on exactly 0 so the loop ends.
	/// </summary>
	IEnumerator fadeIn (float fadeTime, Color aColor) {
		float t = 1.0f;
		
		while (t > 0.0f) {
			yield return new WaitForEndOfFrame ();
			t = Mathf.Clamp01 (t - Time.deltaTime / fadeTime);
			fadeColor (aColor, t);
		}
	}

	void fadeColor (Color aColor, float aAlpha) {
		mFadeTexture.GetComponent<UITexture>().color = aColor;
		mFadeTexture.GetComponent<UITexture>().alpha = aAlpha;
	}

    public void onCupClicked ()
    {
        GameProperties.gameMode = "tournament";
        // Stage 0 starts a new tournament through play-mode selection; any other stage goes to the
        // continue-or-restart screen.
        if (GameProperties.tournamentStage == 0){
			GameProperties.previousLevel = Application.loadedLevelName;
			Application.LoadLevel ("PlayModeScene");
		}
        else{
			GameProperties.previousLevel = Application.loadedLevelName;
			Application.LoadLevel ("TournamentContinueScene");
		}
    }
    
    public void onMatchClicked ()
    {
        GameProperties.gameMode = "5on5";
		GameProperties.previousLevel = Application.loadedLevelName;
		Application.LoadLevel ("PlayModeScene");
    }
    
    public void onArcadeClicked ()
    {
        // Arcade skips play-mode selection by fixing playMode to freekick.
        GameProperties.gameMode = "arcade";
        GameProperties.playMode = "freekick";
        GameProperties.previousLevel = Application.loadedLevelName;
        Application.LoadLevel ("GameSettingsScene");
    }
    
    public void onPracticeClicked ()
    {
		// Shows the Android activity indicator while the next scene loads.
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		GameProperties.gameMode = "practice";
        GameProperties.playMode = "freekick";
		GameProperties.previousLevel = Application.loadedLevelName;
        GameProperties.team = "Brazil";
        GameProperties.opposingTeam = "Brazil";
        GameProperties.location = "Futsal05Day";
        GameProperties.previousLevel = Application.loadedLevelName;

		Application.LoadLevel("PracticeScene");
    }
    
    /// <summary>
    /// Picks everything at random and goes straight into a match. Unity's integer Random.Range
    /// excludes its upper bound, so Range(0, 2) gives 0 or 1 for the play mode.
    /// </summary>
    public void onQuickClicked ()
    {
		GameProperties.gameMode = "5on5";
		int rndResult = UnityEngine.Random.Range(0, 2);
		if (rndResult == 0) {
			GameProperties.playMode = "penalty";
		}
		else
		{
			GameProperties.playMode ="freekick";
		}
		GameProperties.locationType = "indoor";
		if(GameProperties.locationType == "stadium"){
			rndResult = UnityEngine.Random.Range(1, 2);
			GameProperties.location = "Environments/Stadiums/Stadium"+rndResult.ToString();
		}
		else {
			// Range(1, 9) gives 1 to 8, one value for each case below, so a location is always
			// set.
			rndResult = UnityEngine.Random.Range(1, 9);
			switch(rndResult){
			case 1: 
				GameProperties.location = "Futsal01Night";
				break;
			case 2: 
				GameProperties.location = "Futsal04Night";
				break;
			case 3: 
				GameProperties.location = "Futsal02Night";
				break;
			case 4: 
				GameProperties.location = "Futsal03Day";
				break;
			case 5: 
				GameProperties.location = "Futsal03Night";
				break;
			case 6: 
				GameProperties.location = "Futsal04Day";
				break;
			case 7: 
				GameProperties.location = "Futsal05Night";
				break;
			case 8: 
				GameProperties.location = "Futsal06Night";
				break;
			}
		}

		int randomIndex;
        // Walks the dictionary values until the count reaches the random index. The two draws are
        // separate, so own and opposing team can be the same, and an empty dictionary leaves both
        // unchanged.
        randomIndex = UnityEngine.Random.Range(0, TeamContainer.mTeamDictionary.Count);
        int teamIndex = 0;
        foreach (Team team in TeamContainer.mTeamDictionary.Values)
        {
            if (teamIndex == randomIndex)
            {
                GameProperties.team = team.mName;
                Debug.Log("Own team : "+GameProperties.team);
                break;
            }
            teamIndex++;
        }
        randomIndex = UnityEngine.Random.Range(0, TeamContainer.mTeamDictionary.Count);
        teamIndex = 0;
        foreach (Team team in TeamContainer.mTeamDictionary.Values)
        {
            if (teamIndex == randomIndex)
            {
                GameProperties.opposingTeam = team.mName;
                Debug.Log("opposingTeam team : "+GameProperties.opposingTeam);
                break;
            }
            teamIndex++;
        }
        
        // Range(1, 9) gives a ball number from 1 to 8.
        GameProperties.BallNumber = UnityEngine.Random.Range(1, 9);
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
        // playMode is always penalty or freekick at this point, so exactly one scene loads.
        if (GameProperties.playMode == "penalty"){
            Application.LoadLevel("PenaltyScene");
		}
        else if (GameProperties.playMode == "freekick"){
            Application.LoadLevel("FreeKickScene");
		}
    }
    
    public void onShopClicked ()
    {
        Debug.Log("SHOP CLICKED!");
    }
    
    public void onTutorialClicked ()
    {
        // Sets the fixed name MainMenuScene rather than the loaded scene name.
        GameProperties.previousLevel = "MainMenuScene";
        Application.LoadLevel ("TutorialScene");

    }

    public void onOptionsClicked ()
    {
        mPausePanel.SetActive(true);
    }

	public void onFacebookClicked()
	{
		Debug.Log("FACEBOOK CLICKED!");
	}
				
	public void onTwitterClicked()
	{
		Debug.Log("TWITTER CLICKED!");
	}
	
	public void onExitClicked ()
    {
        Application.Quit();
    }

	public void onExitCancelClicked ()
	{
		mGameExitPanel.SetActive (false);
	}
}
