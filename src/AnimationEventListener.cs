using UnityEngine;

/// <summary>
/// Receives the intro clip's end event and runs the same wrap-up on whichever scene controller
/// matches the current play and game mode.
/// </summary>
public class AnimationEventListener : MonoBehaviour {
	public GameObject mSceneController;
	
	/// <summary>
	/// Hides the skip button, plays the start whistle and masks any board between camera and ball.
	/// The mode must match the component on mSceneController, or GetComponent returns null and the
	/// call throws. Unmatched modes do nothing.
	/// </summary>
	public void disableViewBlockers() {
		if(GameProperties.playMode=="freekick") {
			if(GameProperties.gameMode=="5on5" || GameProperties.gameMode=="tournament") {
				mSceneController.GetComponent<FiveonFiveFreekickScript>().mIntroAnimationSkipButton.gameObject.SetActive(false);
				
				// Play starting whistle
				mSceneController.GetComponent<FiveonFiveFreekickScript>().WhistleStartSource.volume=GameProperties.SoundVolume;
				mSceneController.GetComponent<FiveonFiveFreekickScript>().WhistleStartSource.Play();
				
				// Check if ball camera is behind ad boards
				mSceneController.GetComponent<FiveonFiveFreekickScript>().CheckIfBallCameraIsBehindAdvertisementBoards();
			} else if(GameProperties.gameMode=="arcade") {
				mSceneController.GetComponent<ArcadeScript>().mIntroAnimationSkipButton.gameObject.SetActive(false);
				
				// Play starting whistle
				mSceneController.GetComponent<ArcadeScript>().WhistleStartSource.volume=GameProperties.SoundVolume;
				mSceneController.GetComponent<ArcadeScript>().WhistleStartSource.Play();
				
				// Check if ball camera is behind ad boards
				mSceneController.GetComponent<ArcadeScript>().CheckIfBallCameraIsBehindAdvertisementBoards();
			} else if(GameProperties.gameMode=="practice") {
				mSceneController.GetComponent<PracticeScript>().mIntroAnimationSkipButton.gameObject.SetActive(false);
				
				// Play starting whistle
				mSceneController.GetComponent<PracticeScript>().WhistleStartSource.volume=GameProperties.SoundVolume;
				mSceneController.GetComponent<PracticeScript>().WhistleStartSource.Play();
				
				// Check if ball camera is behind ad boards
				mSceneController.GetComponent<PracticeScript>().CheckIfBallCameraIsBehindAdvertisementBoards();
			}
		} else if(GameProperties.playMode=="penalty") {
			mSceneController.GetComponent<FiveonFivePenaltyScript>().mIntroAnimationSkipButton.gameObject.SetActive(false);
			
			// Play starting whistle
			mSceneController.GetComponent<FiveonFivePenaltyScript>().WhistleStartSource.volume=GameProperties.SoundVolume;
			mSceneController.GetComponent<FiveonFivePenaltyScript>().WhistleStartSource.Play();
			
			// Check if ball camera is behind ad boards
			mSceneController.GetComponent<FiveonFivePenaltyScript>().CheckIfBallCameraIsBehindAdvertisementBoards();
		}
	}
}
