using UnityEngine;
using System.Collections.Generic;
public class Block : MonoBehaviour
{
	/// <summary>
	/// 使用するAnimator.
	/// </summary>
	private Animator animator;
	public int IdleNumber;
	private  List<int>IdleAnimationStateList = new List<int> ();
	private int IdleAnimationNumber = 2;

	// Use this for initialization
	void Start ()
	{
		//Animatorコンポーネントを取得する
		animator = GetComponent<Animator> ();
		for (int number=1; number<=IdleAnimationNumber; number++) {
			IdleAnimationStateList.Add (Animator.StringToHash ("IdleAnimations.block" + number + "idle"));
		}		
		if (animator) {
			if (animator.GetCurrentAnimatorStateInfo (0).nameHash == Animator.StringToHash ("Base Layer.DefaultState")) {
				//ランダムな数字を返す
				IdleNumber = Random.Range (1, IdleAnimationNumber + 1);
				animator.SetBool ("block" + IdleNumber + "idle", true);
			}
		}
	}
	/// <summary>
	/// //ブロック動作
	/// </summary>
	public void BlockJump ()
	{
		if (animator) {
			// Only reacts while in one of the idle states hashed in Start.
			if (IdleAnimationStateList.Contains (animator.GetCurrentAnimatorStateInfo (0).nameHash)) {
				if (GameProperties.locationType == "indoor") {
					// Random.Range with ints excludes the upper bound, so roll is 0, 1 or 2: indoors
					// the idle jump plays one time in three and the back jump two times in three.
					int roll = Random.Range (0, 3);
					if (roll == 0) {
						animator.SetTrigger ("block" + IdleNumber + "jump");
					} else {
						animator.SetTrigger ("backJump");
					}
				} else if (GameProperties.locationType == "stadium") {
					animator.SetTrigger ("block" + IdleNumber + "jump");
				}
			}
		}
	}
}
