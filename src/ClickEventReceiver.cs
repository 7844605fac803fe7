using UnityEngine;

/// <summary> 
/// Controls playpause functionalities of replay system.
/// </summary>
public class ClickEventReceiver : MonoBehaviour {

	public GameObject mPauseTexture;
	public GameObject mPlayTexture;

	/// <summary>
	/// Only a press-down acts: it pauses the replay and swaps the button to the play icon.
	/// </summary>
	private void OnPress(bool isDown) {
		if(isDown) {
			mPlayTexture.SetActive(true);
			mPauseTexture.SetActive(false);
			EZReplayManager.get.pause();
		}

	}
}
