using UnityEngine;

public class ShadowController : MonoBehaviour
{
	public GameObject mDayShadows;
	public GameObject mNightShadows;
	
	// Use this for initialization
	void Start () {
		// Start always enables the day set; nothing here reads the location.
		mDayShadows.SetActive( true );
		mNightShadows.SetActive( false );
	}
	
}
