/*
 * Runs a computer-controlled kick. Each kick picks a target inside a rectangle built around the
 * goal post's renderer bounds and rejects targets whose ray from the ball hits a BlockCollider. It
 * then adds a sideways-offset midpoint and hands the ball position, midpoint and target to
 * BallController.kick with a random swipe time. Start and InitGameObjects must both run before
 * kick is called. mDifficulty, read as a percentage by the formulas, tightens the target area,
 * adds retries and curve, and shortens swipe times.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AIKicker : MonoBehaviour {

	GameObject mGoalPost;
	public GameObject mBall;
	private BallController mBallController;
	
	public int mDifficulty = 50;
	/// <summary>
	/// Holds the three path points for one kick; generatePoints fills it and kick clears it.
	/// </summary>
	private List<Vector3> mPointList;

	public float maxSpeedDivider = 0.045f;
	public float minSpeedDivider = 0.15f;
	public float mCurveMultiplier = 1;

	// Use this for initialization
	void Start () {
		mBallController = mBall.GetComponent<BallController> ();
		mPointList = new List<Vector3> ();
		// Replaces the Inspector value with the opposing team's difficulty.
		mDifficulty = TeamContainer.mTeamDictionary [GameProperties.opposingTeam].mDifficulty;
	}
	
	public void InitGameObjects(GameObject goalPost){
		mGoalPost = goalPost;
		// The kicker is activated only once the goal post is known, since generatePoints reads its
		// bounds.
		gameObject.SetActive (true);
	}

	public void kick(){

		generatePoints ();
		float swipeTime = generateSwipeTime ();
		Debug.Log ("Swipe Time : " + swipeTime);
		mBallController.kick (mPointList, swipeTime,"AIKicker");
		// Emptied after handing over, so the next generatePoints call starts from an empty list
		// instead of appending after these three points.
		mPointList.Clear ();

	}

	private void generatePoints(){
		// Margin added around the target area, which shrinks as difficulty rises: with a
		// 10-unit-wide post and mDifficulty 50, x = 5 * 0.6 * 0.51 = 1.53.
		Vector2 cUncertainty = new Vector2 ( mGoalPost.renderer.bounds.size.x / 2 * 0.6f * ((100 - mDifficulty + 1) / 100f),
		                                     mGoalPost.renderer.bounds.size.y / 2 * 0.6f * ((100 - mDifficulty + 1) / 100f));

		// Corners sit size / 2.3 plus the margin out from the post's centre and are raised by one
		// full post height; the stadium branch raises them by half a height instead.
		Vector3 cTopLeft = new Vector3 (mGoalPost.transform.position.x - mGoalPost.renderer.bounds.size.x / 2.3f - cUncertainty.x,
		                                mGoalPost.transform.position.y + mGoalPost.renderer.bounds.size.y / 2.3f + cUncertainty.y + mGoalPost.renderer.bounds.size.y,
		                                mGoalPost.transform.position.z);
		
		Vector3 cTopRight = new Vector3 (mGoalPost.transform.position.x + mGoalPost.renderer.bounds.size.x / 2.3f + cUncertainty.x,
		                                 mGoalPost.transform.position.y + mGoalPost.renderer.bounds.size.y / 2.3f + cUncertainty.y + mGoalPost.renderer.bounds.size.y,
		                                 mGoalPost.transform.position.z);
		
		Vector3 cBottomLeft = new Vector3 ( mGoalPost.transform.position.x - mGoalPost.renderer.bounds.size.x / 2.3f - cUncertainty.x,
		                                    mGoalPost.transform.position.y - mGoalPost.renderer.bounds.size.y / 2.3f - cUncertainty.y + mGoalPost.renderer.bounds.size.y,
		                                    mGoalPost.transform.position.z);
		
		Vector3 cBottomRight = new Vector3 (mGoalPost.transform.position.x + mGoalPost.renderer.bounds.size.x / 2.3f + cUncertainty.x,
		                                    mGoalPost.transform.position.y - mGoalPost.renderer.bounds.size.y / 2.3f - cUncertainty.y + mGoalPost.renderer.bounds.size.y,
		                                    mGoalPost.transform.position.z);

		if (GameProperties.locationType == "stadium") {
			cTopLeft = new Vector3 (mGoalPost.transform.position.x - mGoalPost.renderer.bounds.size.x / 2.3f - cUncertainty.x,
			                                mGoalPost.transform.position.y + mGoalPost.renderer.bounds.size.y / 2.3f + cUncertainty.y + mGoalPost.renderer.bounds.size.y/2,
			                                mGoalPost.transform.position.z);
			
			cTopRight = new Vector3 (mGoalPost.transform.position.x + mGoalPost.renderer.bounds.size.x / 2.3f + cUncertainty.x,
			                                 mGoalPost.transform.position.y + mGoalPost.renderer.bounds.size.y / 2.3f + cUncertainty.y + mGoalPost.renderer.bounds.size.y/2,
			                                 mGoalPost.transform.position.z);
			
			cBottomLeft = new Vector3 ( mGoalPost.transform.position.x - mGoalPost.renderer.bounds.size.x / 2.3f - cUncertainty.x,
			                                    mGoalPost.transform.position.y - mGoalPost.renderer.bounds.size.y / 2.3f - cUncertainty.y + mGoalPost.renderer.bounds.size.y/2,
			                                    mGoalPost.transform.position.z);
			
			cBottomRight = new Vector3 (mGoalPost.transform.position.x + mGoalPost.renderer.bounds.size.x / 2.3f + cUncertainty.x,
			                                    mGoalPost.transform.position.y - mGoalPost.renderer.bounds.size.y / 2.3f - cUncertainty.y + mGoalPost.renderer.bounds.size.y/2,
			                                    mGoalPost.transform.position.z);
		}

		// Outlines the target area in the Scene view for 9999 seconds.
		Debug.DrawLine (cTopLeft, cTopRight, Color.red,9999, false);
		Debug.DrawLine (cTopLeft, cBottomLeft, Color.red,9999, false);
		Debug.DrawLine (cTopRight, cBottomRight, Color.red,9999, false);
		Debug.DrawLine (cBottomLeft, cBottomRight, Color.red,9999, false);

		Vector3 cBallPos = mBall.transform.position;
		bool isCalculated = false;
		int counter = 0;
		Vector3 cPoint2D = Vector3.zero; 

		// Samples up to mDifficulty + 1 targets (51 at difficulty 50). A ray that hits a
		// BlockCollider or hits nothing is retried, and if every try fails the last sample is
		// kept.
		for (; !isCalculated && counter <= mDifficulty; counter++) {
			cPoint2D = new Vector3(UnityEngine.Random.Range(cTopLeft.x,cTopRight.x),
			                       UnityEngine.Random.Range(cTopLeft.y,cBottomLeft.y),
			                       mGoalPost.transform.position.z);
			RaycastHit cRaycast;

			if(Physics.Raycast(cBallPos,cPoint2D - cBallPos, out cRaycast)){
				if(cRaycast.collider.gameObject.tag == "BlockCollider"){
					continue;
				}
				else{
					isCalculated = true;
				}
			}
		}

		// The midpoint lies halfway between ball and target and is pushed sideways by up to plus
		// or minus mCurveMultiplier * mDifficulty / 100, for example 0.5 either way at difficulty
		// 50 with multiplier 1.
		Vector3 cPointMid = new Vector3 (
			cBallPos.x + (cPoint2D.x - cBallPos.x) / 2 + UnityEngine.Random.Range(-1 * mCurveMultiplier * mDifficulty / 100, mCurveMultiplier * mDifficulty / 100),
			 cBallPos.y + (cPoint2D.y - cBallPos.y) / 2,
			 cBallPos.z+ (cPoint2D.z - cBallPos.z) / 2);
		
		Debug.Log ("MidPoint : " + cPointMid);
		
		mPointList.Add (cBallPos);
		mPointList.Add (cPointMid);
		mPointList.Add (cPoint2D);


	}

	private float generateSwipeTime(){
		// Both bounds shrink toward half as difficulty rises: at 50 the range is 0.03375 to
		// 0.1125, and at 100 it is 0.0225 to 0.075.
		return UnityEngine.Random.Range (maxSpeedDivider - (mDifficulty * (maxSpeedDivider / 2) / 100),
		                                 minSpeedDivider - (mDifficulty * (minSpeedDivider / 2) / 100));
	}
	
}
