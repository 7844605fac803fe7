/*
 * Plays short sliding indicators for goal, miss and last ball, plus a score indicator in arcade
 * mode. Each indicator has a TweenPosition that slides it right from its resting position. Showing
 * one of the first three hides the other two and rewinds their tweens. Resting positions are read
 * once, half a second after Start, and every later slide begins from them.
 */
using UnityEngine;
using System.Collections;

public class IndicatorController : MonoBehaviour {

    // references
    public GameObject mGoalIndicator;                  
    public GameObject mMissIndicator;
    public GameObject mLastBallIndicator;
    public GameObject mScoreIndicator;                // only for ARCADE mode
    public UILabel mScoreIndicatorLabel;
    public UITexture mScoreIndicatorTexture;

    /// <summary>
    /// Resting positions captured by getInitialPositions. Each show call tweens from these rather
    /// than from the current position, so an indicator stopped mid-slide still restarts from rest.
    /// </summary>
    private Vector3 mGoalIndicatorInitialPosition;
    private Vector3 mMissIndicatorInitialPosition;
    private Vector3 mLastBallIndicatorInitialPosition;
    private Vector3 mScoreIndicatorInitialPosition;

    private TweenPosition mGoalIndicatorTween;
    private TweenPosition mMissIndicatorTween;
    private TweenPosition mLastBallIndicatorTween;
    private TweenPosition mScoreIndicatorTween;

	// Use this for initialization
	void Start () {
        mGoalIndicatorTween = mGoalIndicator.GetComponent<TweenPosition>();
        mMissIndicatorTween = mMissIndicator.GetComponent<TweenPosition>();
        mLastBallIndicatorTween = mLastBallIndicator.GetComponent<TweenPosition>();
        if( GameProperties.gameMode == "arcade" )
        {
            // The score indicator's tween is cached only in arcade mode, so showScoreIndicator
            // must be called only in that mode.
            mScoreIndicatorTween = mScoreIndicator.GetComponent<TweenPosition>();
        }

        StartCoroutine( getInitialPositions() );
	}

    IEnumerator getInitialPositions()
    {
        // Positions are read after a 0.5 second wait, so a show call made earlier tweens from the
        // default zero vector.
        yield return new WaitForSeconds( 0.5f );
        mGoalIndicatorInitialPosition = mGoalIndicator.transform.localPosition;
        mMissIndicatorInitialPosition = mMissIndicator.transform.localPosition;
        mLastBallIndicatorInitialPosition = mLastBallIndicator.transform.localPosition;
        if( GameProperties.gameMode == "arcade" )
        {
            mScoreIndicatorInitialPosition = mScoreIndicator.transform.localPosition;
        }
    }

    public void showGoalIndicator()
    {
        mMissIndicator.SetActive( false );
        mMissIndicatorTween.ResetToBeginning();
        mLastBallIndicator.SetActive( false );
        mLastBallIndicatorTween.ResetToBeginning();

        mGoalIndicator.SetActive( true );
        mGoalIndicatorTween.from = mGoalIndicatorInitialPosition;
        // Slides 150 units right. The miss and last-ball indicators use 194 and 240, and the score
        // indicator uses 80.
        mGoalIndicatorTween.to = new Vector3(mGoalIndicatorInitialPosition.x + 150, mGoalIndicatorInitialPosition.y, mGoalIndicatorInitialPosition.z);
        mGoalIndicatorTween.enabled = true;
        // Setting from and to and then rewinding restarts the slide from its beginning, even if it
        // was already playing.
        mGoalIndicatorTween.ResetToBeginning();
    }

    public void showMissIndicator()
    {
        mGoalIndicator.SetActive( false );
        mGoalIndicatorTween.ResetToBeginning();
        mLastBallIndicator.SetActive( false );
        mLastBallIndicatorTween.ResetToBeginning();

        mMissIndicator.SetActive( true );
        mMissIndicatorTween.from = mMissIndicatorInitialPosition;
        mMissIndicatorTween.to = new Vector3(mMissIndicatorInitialPosition.x + 194, mMissIndicatorInitialPosition.y, mMissIndicatorInitialPosition.z);
        mMissIndicatorTween.enabled = true;
        mMissIndicatorTween.ResetToBeginning();
    }

    public void showLastBallIndicator()
    {
        mGoalIndicator.SetActive( false );
        mGoalIndicatorTween.ResetToBeginning();
        mMissIndicator.SetActive( false );
        mMissIndicatorTween.ResetToBeginning();

        mLastBallIndicator.SetActive( true );
        mLastBallIndicatorTween.from = mLastBallIndicatorInitialPosition;
        mLastBallIndicatorTween.to = new Vector3(mLastBallIndicatorInitialPosition.x + 240, mLastBallIndicatorInitialPosition.y, mLastBallIndicatorInitialPosition.z);
        mLastBallIndicatorTween.enabled = true;
        mLastBallIndicatorTween.ResetToBeginning();
    }

    public void showScoreIndicator( string scoreMultiplier )
    {
        // The string "EB" shows the texture instead of text; any other value is shown as the label
        // text.
        if( scoreMultiplier == "EB" ) 
        {
            mScoreIndicatorTexture.enabled = true;
            mScoreIndicatorLabel.enabled = false;
        }
        else
        {
            mScoreIndicatorTexture.enabled = false;
            mScoreIndicatorLabel.enabled = true;
            mScoreIndicatorLabel.text = scoreMultiplier;
        }
        mScoreIndicator.SetActive( true );
        mScoreIndicatorTween.from = mScoreIndicatorInitialPosition;
        mScoreIndicatorTween.to = new Vector3(mScoreIndicatorInitialPosition.x + 80, mScoreIndicatorInitialPosition.y, mScoreIndicatorInitialPosition.z);
        mScoreIndicatorTween.enabled = true;
        mScoreIndicatorTween.ResetToBeginning();
    }
}
