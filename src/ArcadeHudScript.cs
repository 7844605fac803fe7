using UnityEngine;
using System.Collections.Generic;

/// <summary> 
/// This script controls the ball and score HUD for the arcade mode.
/// </summary>
public class ArcadeHudScript : MonoBehaviour {
	public List<GameObject> mScoreIndicatorList;
	public UILabel mScoreLabel;
	public UILabel mHighScoreLabel;
	private int mScore;
	private int mBalls = 3;
	// Use this for initialization
	void Start () {
		mHighScoreLabel.text = PlayerPrefs.GetInt ("ArcadeHighScore").ToString("D3");
	}
	
	/// <summary>
	/// Balls stay in the range 0 to 3. A gain while already at 3 changes nothing.
	/// </summary>
	public void updateBalls(bool bIncreased) {
		if(bIncreased && mBalls <3) {
			mBalls++;
			// Indicator i shows ball i+1, so after incrementing, the newly gained ball is at index
			// mBalls-1.
			mScoreIndicatorList[mBalls-1].transform.Find("BallTexture").gameObject.SetActive(true);
		}
		else if(!bIncreased) {
			if(mBalls >0) { 
				mBalls--;
				mScoreIndicatorList[mBalls].transform.Find("BallTexture").gameObject.SetActive(false);
			}
		}
	}
	
	public void updateScore(int score) {
		mScore = score;
		mScoreLabel.text = mScore.ToString ("D3");
		// Only the label is updated here; the stored high score is saved when the game ends.
		if(mScore > PlayerPrefs.GetInt ("ArcadeHighScore")) {
			mHighScoreLabel.text = mScore.ToString ("D3");
		}
	}
}
