/*
 * Sets playMode to penalty or freekick, records the current scene in previousLevel, and routes by
 * gameMode: 5on5 goes to game settings and tournament goes to team selection. Any other gameMode
 * loads nothing.
 */
using UnityEngine;

public class PlayModeScript : MonoBehaviour {

	public void onPenaltyClick()
	{
		GameProperties.playMode = "penalty";
		GameProperties.previousLevel = Application.loadedLevelName;
        if (GameProperties.gameMode == "5on5")
            Application.LoadLevel("GameSettingsScene");
		else if(GameProperties.gameMode == "tournament")
			Application.LoadLevel("TeamSelectScene");
	}

	public void onFreeKickClick()
	{
		GameProperties.playMode = "freekick";
        GameProperties.previousLevel = Application.loadedLevelName;
        if (GameProperties.gameMode == "5on5")
            Application.LoadLevel("GameSettingsScene");
		else if(GameProperties.gameMode == "tournament")
			Application.LoadLevel("TeamSelectScene");
	}
}
