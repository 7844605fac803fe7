/*
 * Lets the player resume or restart a saved tournament. Continue goes to the knockout scene when
 * tournamentStage is above 3, otherwise to the tournament scene. New only shows a confirm panel:
 * OK restarts the flow through PlayModeScene, and Cancel hides the panel again.
 */
using UnityEngine;
using SimpleSQL;

public class TournamentContinueSceneScript : MonoBehaviour {

	public GameObject newTournamentPanel;
	
	public void onContinueClicked()
	{
		GameProperties.previousLevel = Application.loadedLevelName;
		if (GameProperties.tournamentStage > 3)
			Application.LoadLevel("KnockOutScene");
		else
			Application.LoadLevel("TournamentScene");
	}
	
	public void onNewClicked()
	{
		newTournamentPanel.SetActive(true);
	}

	public void onOkClicked () 
	{
		GameProperties.previousLevel = Application.loadedLevelName;
        Application.LoadLevel ("PlayModeScene");
	}

	public void onCancelClicked ()
	{
		newTournamentPanel.SetActive(false);
	}
}
