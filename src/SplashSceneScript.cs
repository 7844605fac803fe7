/*
 * Shows the splash screen and then moves to the main menu. Start clears the overlay's alpha and
 * shows it. After a 3-second wait, fadeOut raises the alpha from 0 to 1 over fadeTime seconds and
 * then loads MainMenuScene. fadeColor writes the color first and the alpha after it, so the alpha
 * is set last.
 */
using UnityEngine;
using System.Collections;

public class SplashSceneScript : MonoBehaviour {

	public UITexture mBackgroundTexture;
	public GameObject mFadeTexture;

	// Use this for initialization
	void Start () {
		mFadeTexture.GetComponent<UITexture>().alpha = 0;
		mFadeTexture.SetActive (true);
		StartCoroutine (fadeOut (1.0f, Color.black));
	}
	
	private IEnumerator loadMainMenu () {
		yield return new WaitForSeconds(3);
		Application.LoadLevel("MainMenuScene");
	}
	
	IEnumerator fadeOut (float fadeTime ,Color aColor) {
		float t = 0.0f;
		yield return new WaitForSeconds (3);
		// With fadeTime 1 and 0.02 s frames, t rises 0.02 per frame and reaches 1 in about 50
		// frames.
		while (t < 1) {
			yield return new WaitForEndOfFrame ();
			t = Mathf.Clamp01 (t + Time.deltaTime / fadeTime);
			fadeColor (aColor, t);
		}
		Application.LoadLevel ("MainMenuScene");
	}
	void fadeColor (Color aColor, float aAlpha) {
		mFadeTexture.GetComponent<UITexture>().color = aColor;
		mFadeTexture.GetComponent<UITexture>().alpha = aAlpha;
	}
}
