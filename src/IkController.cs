/*
 * Drives the Animator's IK pass, turning the head toward mTarget and pulling both hands to that
 * same point when the flags are set.
 */
using UnityEngine;

public class IkController : MonoBehaviour {
	
	private Animator mAnimator;
	public  Vector3  mTarget;
	public  bool     mLookEnabled;
	public  bool     mReachEnabled;

	void Start () 
	{
		mAnimator = GetComponent<Animator>();
	}

	/// <summary>
	/// Unity calls this during the IK pass; weights of 0.4 and 0.5 blend the pose only partway
	/// toward the target.
	/// </summary>
	void OnAnimatorIK ()
	{
		Debug.Log("OnAnimatorIK");

		if ( mLookEnabled )
		{
			mAnimator.SetLookAtWeight( 0.4f );
			mAnimator.SetLookAtPosition( mTarget );
		}

		if ( mReachEnabled )
		{
			mAnimator.SetIKPositionWeight( AvatarIKGoal.LeftHand, 0.5f );
			mAnimator.SetIKPositionWeight( AvatarIKGoal.RightHand, 0.5f );
			mAnimator.SetIKPosition( AvatarIKGoal.RightHand, mTarget );
			mAnimator.SetIKPosition( AvatarIKGoal.LeftHand, mTarget); 
		}
	}
}
