/*
 * Shows the arcade game-over panel. fillCurrentGame writes the score, compares it with the stored
 * ArcadeHighScore preference, saves it when it is beaten, and then activates the panel. Restart
 * and quit put the time scale back to 1 before loading a scene, because the scale carries over
 * between scenes.
 */
using UnityEngine;

/// <summary> 
/// Manages the outcome of the arcade mode gameplay
/// </summary>
public class ArcadeGameEndedScript : MonoBehaviour {
	
	public UILabel mScoreLabel;
	
	public UILabel mHighScoreLabel;

	public void fillCurrentGame(int score) {
		Debug.Log ("FILLLL");
		mScoreLabel.text = Localization.Get ("Your Score :")+" "+score.ToString();
		
		// GetInt returns 0 for a key that was never saved, so any positive first score counts as a
		// new high score.
		if(score > PlayerPrefs.GetInt("ArcadeHighScore")) {
			mHighScoreLabel.text = Localization.Get ("New High Score!");
			
			PlayerPrefs.SetInt("ArcadeHighScore", score);
			
		}
		else {
			mHighScoreLabel.text = Localization.Get ("High Score :")+" "+PlayerPrefs.GetInt("ArcadeHighScore");
		}
		this.gameObject.SetActive (true);
	}
	
	public void onShareClicked() {
		Debug.Log ("Share Clicked");
	}
	
	public void onRestartClicked() {
		Time.timeScale = 1f;
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void onQuitClicked() {
		Time.timeScale = 1f;
		Application.LoadLevel ("MainMenuScene");
	}
}
