/*
 * Maps the Android back key, and any UI hook that calls onBackClick, to a scene change chosen by
 * the current scene's name, after a click sound plays at the shared volume. Several scenes return
 * to GameProperties.previousLevel, which the scene that opened them must have set. On the
 * tournament screens an open popup is closed first instead of leaving the scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> 
/// This class manages back button event on android devices by means of escape key.
/// </summary>
public class BackButtonScript : MonoBehaviour {
	public GameObject BackButtonClickSound;
	public GameObject TournamentContinuePopup;
	public GameObject TournamentPopup;
	private static Dictionary<string,int> ck;
	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			onBackClick();
		}
	}
	
	public void onBackClick() {
		BackButtonClickSound.GetComponent<AudioSource>().volume = GameProperties.SoundVolume;
		BackButtonClickSound.GetComponent<AudioSource>().Play ();
		switch(Application.loadedLevelName) {
			case "PlayModeScene" :
				// In PlayModeScene any game mode other than these two does nothing beyond the
				// sound.
				if(GameProperties.gameMode == "tournament") {
					// Stage 0 is the value TournamentScript sets when it clears the tournament
					// data, so back goes to the menu instead of the continue screen.
					if(GameProperties.tournamentStage == 0)
						Application.LoadLevel ("MainMenuScene");
					else 
						Application.LoadLevel ("TournamentContinueScene");
				}
				else if(GameProperties.gameMode == "5on5"){
					Application.LoadLevel ("MainMenuScene");
				}
				break;	
			case "GameSettingsScene" :
				Application.LoadLevel (GameProperties.previousLevel);
				break;
			case "TournamentContinueScene" :
				if(TournamentContinuePopup.activeInHierarchy)
					TournamentContinuePopup.SetActive(false);
				else
					Application.LoadLevel ("MainMenuScene");
				break;
			case "TeamSelectScene":
				Application.LoadLevel ("PlayModeScene");
				break;
			case "GroupsScene" :
				Application.LoadLevel ("TeamSelectScene");
				break;
			case "TournamentScene" :
				if(TournamentPopup.activeInHierarchy)
					TournamentPopup.SetActive(false);
				else
					Application.LoadLevel ("MainMenuScene");
				break;
			case "KnockOutScene":
				Application.LoadLevel("MainMenuScene");
				break;
			case "VersusScene":
				Application.LoadLevel(GameProperties.previousLevel);
				break;
			case "PenaltyScene":
				Application.LoadLevel(GameProperties.previousLevel);
				break;
			case "FreeKickScene":
				Application.LoadLevel(GameProperties.previousLevel);
				break;
		}
	}
}
