/*
 * Drives the in-match scoreboard. Start sets both flags and localized team names once. updateScore
 * marks each kick on a row of five rings per side and keeps each side's goal count, and the rings
 * clear themselves after every five rounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudScript : MonoBehaviour {
    public UITexture mOwnFlag;
    public UITexture mOpposingFlag;

    public List<GameObject> mOwnScoreIndicatorList; 
    public List<GameObject> mOpposingScoreIndicatorList;

    public UILabel mOwnScoreLabel;
    public UILabel mOpposingScoreLabel;

    public UILabel mOwnNameLabel;
    public UILabel mOpposingNameLabel;

    /// <summary>
    /// Ring slot of the current round. It advances only after the opposing side's kick, so the
    /// player's kick and the next opposing kick share one slot.
    /// </summary>
    private int mHitCounter;
    private int mPlayerScore;
    private int mAIScore;

	// Use this for initialization
	void Start () {
        mOwnFlag.mainTexture = Resources.Load ("Flags/"+GameProperties.team) as Texture;
        mOpposingFlag.mainTexture = Resources.Load ("Flags/"+GameProperties.opposingTeam) as Texture;

        mOwnNameLabel.text = Localization.Get( GameProperties.team );
        mOpposingNameLabel.text = Localization.Get( GameProperties.opposingTeam );
	}
	
    public void updateScore( bool isGoal, bool isPlayer )
    {
        // Once five rounds are marked (counter at 5), the next call clears both rows and restarts
        // at slot 0. The nonzero check stops the very first call from clearing.
        if( mHitCounter != 0 && mHitCounter % 5 == 0 )
        {
            mHitCounter = 0;
            foreach( GameObject ring in mOwnScoreIndicatorList )
            {
                ring.transform.Find("GoalTexture").gameObject.SetActive(false);
                ring.transform.Find("MissTexture").gameObject.SetActive(false);
            }
            foreach( GameObject ring in mOpposingScoreIndicatorList )
            {
                ring.transform.Find("GoalTexture").gameObject.SetActive(false);
                ring.transform.Find("MissTexture").gameObject.SetActive(false);
            }
        }

        if( isPlayer )
        {
            if( isGoal )
            {
                mOwnScoreIndicatorList[mHitCounter].transform.Find("GoalTexture").gameObject.SetActive(true);
                mPlayerScore++;
                // D2 pads the score to two digits, so 7 shows as 07.
                mOwnScoreLabel.text = mPlayerScore.ToString( "D2" );
            }
            else
            {
                mOwnScoreIndicatorList[mHitCounter].transform.Find("MissTexture").gameObject.SetActive(true);
            }
        }
        else
        {
            if( isGoal )
            {
                mOpposingScoreIndicatorList[mHitCounter].transform.Find("GoalTexture").gameObject.SetActive(true);
                mAIScore++;
                mOpposingScoreLabel.text = mAIScore.ToString( "D2" );
            }
            else
            {
                mOpposingScoreIndicatorList[mHitCounter].transform.Find("MissTexture").gameObject.SetActive(true);
            }

            mHitCounter++;
        }
    }
}
