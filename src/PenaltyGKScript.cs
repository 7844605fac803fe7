/*
 * Drives a penalty goalkeeper: it splits the goal into a grid of cells, decides which cell the
 * keeper dives to for a shot point, and fires the matching Animator trigger. Start picks the grid
 * size and model from the venue and the turn, builds the grid with SetRegions, and begins the
 * preparation or idle animation, so InitGameObjects must supply the goal first. On the AI turn a
 * shot calls Jump, which makes difficulty-based rolls in ChooseSide and ChooseRightOrWrongRegion,
 * maps the point through GetCorrespondingRegion, and plays the dive. On the player's turn a tap is
 * raycast onto the goal and passed to Jump, which then dives to the tapped cell. Every Play method
 * sets penaltyGKAnimationState before ChooseAnimationName reads it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PenaltyGKScript : MonoBehaviour {
	/// <summary>
	/// Only InitGameObjects sets this, and SetRegions reads its renderer bounds in Start, so the
	/// goal must be supplied before the first Start runs.
	/// </summary>
	private GameObject GoalPost = null;
	public GameObject FiveOnFivePenaltyController = null;

	/// <summary>
	/// DrawDebugLines uses these to outline the grid: TopY and BottomY trace row borders, and X1–X5
	/// trace column borders. X5 is used only in the stadium layout.
	/// </summary>
	public LineRenderer LineRendererTopY = null;
	public LineRenderer LineRendererBottomY = null;
	public LineRenderer LineRendererX1 = null;
	public LineRenderer LineRendererX2 = null;
	public LineRenderer LineRendererX3 = null;
	public LineRenderer LineRendererX4 = null;
	public LineRenderer LineRendererX5 = null;

	public Camera GoalPostCamera = null;

	/// <summary>
	/// Start overwrites the inspector value. Levels 1–5 select the thresholds used in ChooseSide
	/// and ChooseRightOrWrongRegion.
	/// </summary>
	public int GoalKeeperLevel = 1;
	/// <summary>
	/// These hold the outcomes of the last rolls, and Jump passes them into GetCorrespondingRegion.
	/// A false value means the keeper goes to the opposite half or to a random cell on the same
	/// half.
	/// </summary>
	bool bRightSide = false;
	bool bMoved = false;
	bool bRightRegion = false;

	/// <summary>
	/// The grid is indexed [column, row]. The two Max*Index fields are used as array lengths: 6 and
	/// 3 by default, 4 and 3 indoors.
	/// </summary>
	Region[,] RegionArray;
	int RegionArrayMaxXIndex = 6;
	int RegionArrayMaxYIndex = 3;

	public Animator animator = null;
	Region mShotRegion = null;
	/// <summary>
	/// This is the count of idle variants; ChooseAnimationName picks Idle1, Idle2 or Idle3 at
	/// random.
	/// </summary>
	int IdleAnimationNumber = 3;
	public PenaltyGKAnimationState penaltyGKAnimationState;

	GameObject Body;

	/// <summary>
	/// Set on the AI keeper's first dive, so later Jump calls are ignored until OnEnable clears it.
	/// </summary>
	public bool isJumped = false;
	/// <summary>
	/// On_SimpleTap raycasts only while this is true during the GK turn.
	/// </summary>
	public bool bShouldJump = false;

	public enum PenaltyGKAnimationState
	{
		Idle,
		Preparation,
		Jump,
	}

	/// <summary>
	/// A grid cell in world units. Its bounds are half-open, so a point belongs when min &lt;=
	/// value &lt; max. regionIndex holds "column,row", the key that ChooseAnimationName switches
	/// on.
	/// </summary>
	private class Region{
		public string regionIndex;

		public float minX;
		public float maxX;
		public float minY;
		public float maxY;

		public Region(){

		}
	}
	// Use this for initialization
	void Start () {
		penaltyGKAnimationState = PenaltyGKAnimationState.Idle;

		// Indoors uses four columns and a stadium six, both with three rows. Any other location
		// keeps the 6x3 defaults.
		if (GameProperties.locationType == "indoor") {
			RegionArrayMaxXIndex = 4;
			RegionArrayMaxYIndex = 3;
		} else if (GameProperties.locationType == "stadium") {
			RegionArrayMaxXIndex = 6;
			RegionArrayMaxYIndex = 3;
		}

		// Difficulty is divided by 20 and floored, so 0–39 gives level 1 (0–19 is raised to it)
		// and 100 gives 5. Anything above 5 matches no case in ChooseSide or
		// ChooseRightOrWrongRegion, leaving the threshold at 0, so the keeper always picks the
		// right side and region.
		GoalKeeperLevel = Mathf.Max (1, Mathf.FloorToInt (TeamContainer.mTeamDictionary[GameProperties.opposingTeam].mDifficulty / 20));

		// On the 'Ball' turn the AI keeper model is used; on any other turn the player keeper
		// model is used. Both are found by their '(Clone)' child names under this object.
		if (FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().CurrentTurn == "Ball") {
			Body = transform.Find (GameProperties.locationType+"_"+GameProperties.playMode +"AIGK(Clone)/body").gameObject;
			animator = transform.Find (GameProperties.locationType+"_"+GameProperties.playMode +"AIGK(Clone)").gameObject.GetComponent<Animator> ();
		} else {
			Body = transform.Find (GameProperties.locationType+"_"+GameProperties.playMode+"PlayerGK(Clone)/body").gameObject;
			animator = transform.Find (GameProperties.locationType+"_"+GameProperties.playMode +"PlayerGK(Clone)").gameObject.GetComponent<Animator> ();
		}

		// stepThroughPreparation later sets this speed to -1 and does not restore it.
		if (GameProperties.locationType == "indoor") {
			animator.speed = 1.5f;
		} else if (GameProperties.locationType == "stadium") {
			animator.speed = 1.4f;
		} 

		SetRegions ();

		// Preparation plays only before the first shot. Later turns start idle, and Update swaps
		// Preparation for idle once the animator heads to the fake transition state.
		if (FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().TotalShots == 0) {
			PlayPreparationAnimation ();
		} else {
			PlayIdleAnimation ();
		}

		// This is a global physics setting: bodies on layers 10 and 11 stop colliding anywhere in
		// the scene.
		Physics.IgnoreLayerCollision (10,11);
	}

	/// <summary>
	/// The goal is assigned before SetActive because activation runs OnEnable now and Start before
	/// the next frame, and Start reads GoalPost.
	/// </summary>
	public void InitGameObjects (GameObject goalPost)
	{
		GoalPost = goalPost;
		this.gameObject.SetActive (true);
	}

	void Update(){

		// Each frame this checks layer 0. When the Preparation state transitions into
		// IdleAnimations.FakeTransitionState, it fires an idle trigger. The state check keeps this
		// from repeating once idle is set.
		if (animator.IsInTransition (0) == true) {

			if (animator.GetNextAnimatorStateInfo(0).nameHash == Animator.StringToHash("IdleAnimations.FakeTransitionState") && penaltyGKAnimationState == PenaltyGKAnimationState.Preparation) {
				PlayIdleAnimation();
			}
		}
	}

	/// <summary>
	/// Each X line runs along a column's right edge, from the top of row 0 to the bottom of row 2.
	/// The two Y lines mark the top and bottom of row 1 across all columns. Both branches hard-code
	/// the venue's column count and three rows, so they rely on the grid SetRegions built.
	/// </summary>
	void DrawDebugLines ()
	{
				if (GameProperties.locationType == "indoor") {
						LineRendererX1.SetPosition (0, new Vector3 (RegionArray [0, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX1.SetPosition (1, new Vector3 (RegionArray [0, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX2.SetPosition (0, new Vector3 (RegionArray [1, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX2.SetPosition (1, new Vector3 (RegionArray [1, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX3.SetPosition (0, new Vector3 (RegionArray [2, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX3.SetPosition (1, new Vector3 (RegionArray [2, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX4.SetPosition (0, new Vector3 (RegionArray [3, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX4.SetPosition (1, new Vector3 (RegionArray [3, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererTopY.SetPosition (0, new Vector3 (RegionArray [0, 1].minX, RegionArray [0, 1].maxY, GoalPost.transform.position.z));
						LineRendererTopY.SetPosition (1, new Vector3 (RegionArray [3, 1].maxX, RegionArray [0, 1].maxY, GoalPost.transform.position.z));
						LineRendererBottomY.SetPosition (0, new Vector3 (RegionArray [0, 1].minX, RegionArray [0, 1].minY, GoalPost.transform.position.z));
						LineRendererBottomY.SetPosition (1, new Vector3 (RegionArray [3, 1].maxX, RegionArray [0, 1].minY, GoalPost.transform.position.z));
				} else if (GameProperties.locationType == "stadium") {
						LineRendererX1.SetPosition (0, new Vector3 (RegionArray [0, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX1.SetPosition (1, new Vector3 (RegionArray [0, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX2.SetPosition (0, new Vector3 (RegionArray [1, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX2.SetPosition (1, new Vector3 (RegionArray [1, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX3.SetPosition (0, new Vector3 (RegionArray [2, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX3.SetPosition (1, new Vector3 (RegionArray [2, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX4.SetPosition (0, new Vector3 (RegionArray [3, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX4.SetPosition (1, new Vector3 (RegionArray [3, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererX5.SetPosition (0, new Vector3 (RegionArray [4, 0].maxX, RegionArray [1, 0].maxY, GoalPost.transform.position.z));
						LineRendererX5.SetPosition (1, new Vector3 (RegionArray [4, 0].maxX, RegionArray [1, 2].minY, GoalPost.transform.position.z));
						LineRendererTopY.SetPosition (0, new Vector3 (RegionArray [0, 1].minX, RegionArray [0, 1].maxY, GoalPost.transform.position.z));
						LineRendererTopY.SetPosition (1, new Vector3 (RegionArray [5, 1].maxX, RegionArray [0, 1].maxY, GoalPost.transform.position.z));
						LineRendererBottomY.SetPosition (0, new Vector3 (RegionArray [0, 1].minX, RegionArray [0, 1].minY, GoalPost.transform.position.z));
						LineRendererBottomY.SetPosition (1, new Vector3 (RegionArray [5, 1].maxX, RegionArray [0, 1].minY, GoalPost.transform.position.z));
				}
		}
	void SetRegions ()
    {
		RegionArray = new Region[RegionArrayMaxXIndex, RegionArrayMaxYIndex];

        // sideGap trims the keeper's width. The two middle columns together span BodySizeX,
        // centred on world x = 0.
        float sideGap = 0.38f;
		float GoalPostSizeX = GoalPost.renderer.bounds.size.x;
		float GoalPostSizeY = GoalPost.renderer.bounds.size.y;
	
		float BodySizeX = Body.renderer.bounds.size.x - sideGap;

		// The outer columns share the rest of the goal width. Stadium example: a goal 6 wide with
		// min x -3 and a body 2.38 wide gives BodySizeX 2.0 and xGap (6-2)/4 = 1. The columns are
		// then [-13,-2), [-2,-1), [-1,0), [0,1), [1,2) and [2,13).
		float xGap = (GoalPostSizeX - BodySizeX) / (RegionArrayMaxXIndex - 2);
		// Rows divide the goal height evenly, and row 0 is the top.
		float yGap = GoalPostSizeY / RegionArrayMaxYIndex;

		for (int i = 0; i < RegionArrayMaxXIndex; i++)
        {
			for (int j = 0; j < RegionArrayMaxYIndex; j++)
            {
				Region region = new Region ();
				
				// Integer division already floors. With 6 columns, the left block is 0–1, the
				// middle pair 2–3 and the right block 4–5; with 4 columns they are 0, 1–2 and 3.
				if (i < Mathf.Floor(RegionArrayMaxXIndex / 2)-1)
                {
					if (i == 0)
                    {
						// The outermost columns, and the top and bottom rows, reach 10 units past
						// the goal so wide or high points still land in an edge cell. Here maxX
						// still ends at min.x + xGap.
						region.minX = GoalPost.renderer.bounds.min.x - 10;
						region.maxX = region.minX + xGap + 10;
					}
                    else
                    {
						region.minX = GoalPost.renderer.bounds.min.x + xGap * i;
						region.maxX = region.minX + xGap;
						
					}
				}
                else if(i == Mathf.Floor(RegionArrayMaxXIndex / 2)-1)
                {
					// The middle columns are placed relative to x = 0, not to the goal bounds, so
					// they meet the outer columns only when the goal is centred on the world
					// origin.
					region.minX = -1f*Body.renderer.bounds.size.x / 2f + sideGap / 2f;
					region.maxX = 0f;
				}
                else if(i == Mathf.Floor(RegionArrayMaxXIndex / 2))
                {
					region.minX = 0f;
					region.maxX = Body.renderer.bounds.size.x / 2f - sideGap / 2f;
				}
                else if(i > Mathf.Floor(RegionArrayMaxXIndex / 2))
                {
					if (i == RegionArrayMaxXIndex-1)
                    {
						// Right-hand columns chain from the previous column's maxX in the same
						// row. This needs the column loop to stay outermost, so column i-1 exists
						// for every row before column i is built.
						region.minX = RegionArray[i - 1,j].maxX;
						region.maxX = region.minX + xGap + 10;
					}
                    else
                    {
						region.minX = RegionArray[i - 1, j].maxX;		 
						region.maxX = region.minX + xGap;
					}
				}
			
				// Example: a goal 3 high with top 3 and bottom 0 gives yGap 1. The rows from top
				// to bottom are [2,13), [1,2) and [-10,1).
				if (j == 0)
                {
					region.maxY = GoalPost.renderer.bounds.max.y + 10;
					region.minY = region.maxY - yGap - 10;
				}
                else if (j == RegionArrayMaxYIndex-1)
                {	
					region.maxY = GoalPost.renderer.bounds.max.y - yGap*j;
					region.minY = GoalPost.renderer.bounds.min.y - 10;
				} 
                else
                {
					region.maxY = GoalPost.renderer.bounds.max.y - yGap*j;
					region.minY = region.maxY - yGap;
				}

				// This key format must match the case labels in ChooseAnimationName.
				region.regionIndex = i.ToString () + "," + j.ToString ();
				RegionArray[i,j] = region;
			}
		}
	}

	/// <summary>
	/// On the correct side and region it returns the cell containing (x, y). On the correct side
	/// but wrong region, it keeps that cell only in column RegionArrayMaxXIndex/2; otherwise it
	/// picks a random cell on the same half. On the wrong side it returns a new Region with only
	/// regionIndex set. It returns null when no cell contains the point.
	/// </summary>
	private Region GetCorrespondingRegion (float x, float y, bool bRightSide, bool bRightRegion)
	{
		Region correspondingRegion = null;

		// On the player's turn the parameters are overridden, so the dive always matches the tap.
		// This changes only the local parameters, not the fields.
		if (FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().CurrentTurn == "GK") {
			bRightSide = true;
			bRightRegion = true;
		}

		for (int i = 0; i < RegionArrayMaxXIndex; i++) {
			for(int j = 0 ; j < RegionArrayMaxYIndex; j++)
            {
				// The breaks leave only the row loop. The column loop keeps scanning, so a later
				// cell containing the point would replace the result.
				if(x >= RegionArray[i,j].minX && x < RegionArray[i,j].maxX && y >= RegionArray[i,j].minY && y < RegionArray[i,j].maxY)
                {
					if (bRightSide == true && bRightRegion == true)
                    {
						correspondingRegion = RegionArray[i,j];
						break;
					}
                    else if(bRightSide == true && bRightRegion == false)
                    {
						// middleXindex is the right-hand middle column: 2 indoors, 3 in a stadium.
						// The left-hand middle column counts as part of the lower half here.
						int middleXindex = (int)Mathf.Floor( RegionArrayMaxXIndex / 2);
						if(i == middleXindex)
                        {
							correspondingRegion = RegionArray[i,j];
							break;
						}
                        else
                        {
							int randomSkewedXIndex = 0;
							int randomY = UnityEngine.Random.Range (0, RegionArrayMaxYIndex);
							if(i<middleXindex)
                            {
								// Integer Random.Range excludes its maximum, so this picks a
								// column from 0 to middleXindex-1. The next branch picks from
								// middleXindex to the last column.
								randomSkewedXIndex = UnityEngine.Random.Range(0,middleXindex);
							}
                            else if( i > middleXindex)
                            {
								randomSkewedXIndex = UnityEngine.Random.Range(middleXindex, RegionArrayMaxXIndex);
							}
							correspondingRegion = RegionArray[randomSkewedXIndex, randomY];
							break;
						}
					}
					else
					{
						// The returned Region has zero bounds and is used only for its
						// regionIndex. The row stays 0 (top) unless the shot hit column
						// middleXindex, where column and row are both fully random.
						Debug.Log ("Wrong Wrong Wrong Wrong");
						correspondingRegion = new Region ();
						int middleXindex = (int)Mathf.Floor( RegionArrayMaxXIndex / 2);
						int randomSkewedXIndex = 0;
						int randomY = 0;
						if(i<middleXindex)
						{
							randomSkewedXIndex = UnityEngine.Random.Range(middleXindex,RegionArrayMaxXIndex);
						}
						else if( i > middleXindex)
						{
							randomSkewedXIndex = UnityEngine.Random.Range(0, middleXindex);
						}
						else
						{
							randomY = UnityEngine.Random.Range (0, RegionArrayMaxYIndex);
							randomSkewedXIndex = UnityEngine.Random.Range (0, RegionArrayMaxXIndex);
						}
						correspondingRegion.regionIndex = randomSkewedXIndex.ToString() + "," + randomY.ToString();
					}
				}
			}
		}

		return correspondingRegion;
	}

	/// <summary>
	/// A roll below the threshold sets bRightSide false. A level 1 keeper picks the wrong side half
	/// the time, and a level 5 keeper one time in ten.
	/// </summary>
	private void ChooseSide()
    {
		float threshold = 0;

		switch (GoalKeeperLevel) {
			case 1: threshold = 0.5f; break;
			case 2: threshold = 0.4f; break;
			case 3: threshold = 0.3f; break;
			case 4: threshold = 0.2f; break;
			case 5: threshold = 0.1f; break;
		}

		float diceRoll = UnityEngine.Random.Range(0f, 1f);

		// diceRoll lies in [0, 1], so a threshold of 0 always gives the right side.
		if(diceRoll >= threshold)
        {
			bRightSide = true;
		} 
        else
        {
			bRightSide = false;
		}
	}

	/// <summary>
	/// This is the same roll for the region. A level 1 keeper misses the cell 80% of the time and
	/// level 5 12%. The result matters only when bRightSide is true.
	/// </summary>
	private void ChooseRightOrWrongRegion()
    {
		float threshold = 0;

		switch (GoalKeeperLevel) {
			case 1: threshold = 0.8f; break;
			case 2: threshold = 0.5f; break;
			case 3: threshold = 0.3f; break;
			case 4: threshold = 0.2f; break;
			case 5: threshold = 0.12f; break;
		}

		float diceRoll = UnityEngine.Random.Range(0f, 1f);
		
		if(diceRoll >= threshold)
        {
			bRightRegion= true;
		} 
        else
        {
			bRightRegion = false;
		}
	}

	/// <summary>
	/// Builds the trigger name from the venue and the current state, giving names such as
	/// 'Penalty_indoor_Idle2'. The Jump state needs a non-null region. An index with no case
	/// returns only the prefix, and a venue other than indoor or stadium returns an empty string.
	/// </summary>
	private string ChooseAnimationName(Region region = null)
	{
		string animationName = string.Empty;

		if (GameProperties.locationType == "indoor") {
			animationName = "Penalty_"+GameProperties.locationType+"_";

			if (penaltyGKAnimationState == PenaltyGKAnimationState.Idle) {
				int idleIndex = UnityEngine.Random.Range (1, IdleAnimationNumber + 1);
				animationName = animationName+"Idle"+idleIndex.ToString ();
			} else if (penaltyGKAnimationState == PenaltyGKAnimationState.Preparation) {
				animationName += "Preparation";
				Debug.Log(animationName);
			} else if(penaltyGKAnimationState == PenaltyGKAnimationState.Jump)
				{
					
				// The suffix is the row plus one, then a letter for the column's distance from the
				// edge (A outermost, then B, then C in the stadium), then R for the lower-index
				// half and L for the upper half. For example, stadium cell '4,1' gives
				// 'Penalty_stadium_2BL'.
				switch(region.regionIndex)
				{
				case "0,0":
					animationName+= "1AR";
					break;
				case "0,1":
					animationName+= "2AR";
					break;
				case "0,2":
					animationName+= "3AR";
					break;
				case "1,0":
					animationName+= "1BR";
					break;
				case "1,1":
					animationName+= "2BR";
					break;
				case "1,2":
					animationName+= "3BR";
					break;
				case "2,0":
					animationName+= "1BL";
					break;
				case "2,1":
					animationName+= "2BL";
					break;
				case "2,2":
					animationName+= "3BL";
					break;
				case "3,0":
					animationName+= "1AL";
					break;
				case "3,1":
					animationName+= "2AL";
					break;
				case "3,2":
					animationName+= "3AL";
					break;
				}
			}
		} else if (GameProperties.locationType == "stadium") {
			animationName = "Penalty_" + GameProperties.locationType + "_";

			if (penaltyGKAnimationState == PenaltyGKAnimationState.Idle) {
				int idleIndex = UnityEngine.Random.Range (1, IdleAnimationNumber + 1);
				animationName = animationName + "Idle" + idleIndex.ToString ();
			} else if (penaltyGKAnimationState == PenaltyGKAnimationState.Preparation) {
				animationName += "Preparation";
			} else if (penaltyGKAnimationState == PenaltyGKAnimationState.Jump){
				
				switch (region.regionIndex) {
				case "0,0":
					animationName+= "1AR";
					break;
				case "0,1":
					animationName+= "2AR";
					break;
				case "0,2":
					animationName+= "3AR";
					break;
				case "1,0":
					animationName+= "1BR";
					break;
				case "1,1":
					animationName+= "2BR";
					break;
				case "1,2":
					animationName+= "3BR";
					break;
				case "2,0":
					animationName+= "1CR";
					break;
				case "2,1":
					animationName+= "2CR";
					break;
				case "2,2":
					animationName+= "3CR";
					break;
				case "3,0":
					animationName+= "1CL";
					break;
				case "3,1":
					animationName+= "2CL";
					break;
				case "3,2":
					animationName+= "3CL";
					break;
				case "4,0":
					animationName+= "1BL";
					break;
				case "4,1":
					animationName+= "2BL";
					break;
				case "4,2":
					animationName+= "3BL";
					break;
				case "5,0":
					animationName+= "1AL";
					break;
				case "5,1":
					animationName+= "2AL";
					break;
				case "5,2":
					animationName+= "3AL";
					break;
				}
			}
		}

		return animationName;
	}

	private void PlayJumpAnimation(Region region)
    {
		Debug.Log ("Play Jump");

		if (animator) {
			// The state must be set before ChooseAnimationName, which branches on it.
			penaltyGKAnimationState =  PenaltyGKAnimationState.Jump;
			mShotRegion = region;
			animator.SetTrigger (ChooseAnimationName (region));
		}
	}

	public void PlayIdleAnimation()
	{
		if (animator) {
			penaltyGKAnimationState =  PenaltyGKAnimationState.Idle;
			animator.SetTrigger (ChooseAnimationName (null));
		}
	}

	public void PlayPreparationAnimation ()
	{
		if (animator) {
			penaltyGKAnimationState =  PenaltyGKAnimationState.Preparation;
			animator.SetTrigger (ChooseAnimationName (null));

			// This reads the state playing now, because the trigger only takes effect at the
			// animator's next update.
			Debug.Log ("Length:"+animator.GetCurrentAnimatorStateInfo (0).length);
		}
	}

	/// <summary>
	/// This coroutine must be started with StartCoroutine. It steps the indoor Preparation state
	/// forward in 0.1 normalized steps every half second up to 0.6, then back down to 0.1, and
	/// leaves animator.speed at -1.
	/// </summary>
	public IEnumerator stepThroughPreparation ()
	{
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.0f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.1f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.2f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.3f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.4f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.6f);
		this.animator.speed = -1f;
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.6f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.4f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.2f);
		yield return new WaitForSeconds(0.5f);
		animator.Play("Base Layer.Penalty_indoor_Preparation", 0, 0.1f);
	}

	/// <summary>
	/// Does nothing while the object is inactive. On the 'Ball' turn it dives once per enable,
	/// guarded by isJumped. On the 'GK' turn it dives on every call. A point outside every cell
	/// yields null, and then no dive plays.
	/// </summary>
	public void Jump (float x, float y)
	{
		if (this.gameObject.activeInHierarchy == false) {
			return;
		}

		if (FiveOnFivePenaltyController != null && FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().CurrentTurn == "Ball") {
			if (isJumped == false) {	
				isJumped = true;
				// Both rolls must run before GetCorrespondingRegion, which receives their results.
				ChooseSide ();
				ChooseRightOrWrongRegion ();
				Region targetRegion = GetCorrespondingRegion (x, y, bRightSide, bRightRegion);

				Debug.Log ("Before Null Check");

				if (targetRegion != null) {
					PlayJumpAnimation (targetRegion);
				}
			}
		} else if (FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().CurrentTurn == "GK") {
			ChooseSide ();
			ChooseRightOrWrongRegion ();
			Region targetRegion = GetCorrespondingRegion (x, y, bRightSide, bRightRegion);
			
			Debug.Log ("Before Null Check");
			
			if (targetRegion != null) {
				Debug.Log ("After Null Check");
				PlayJumpAnimation (targetRegion);
			}
		}
	}

	/// <summary>
	/// Each enable rearms the AI dive and restarts idle. If animator is not yet assigned, the guard
	/// in PlayIdleAnimation skips the trigger, since Start fills animator later.
	/// </summary>
	void OnEnable ()
	{
		EasyTouch.On_SimpleTap += On_SimpleTap;
		isJumped = false;
		PlayIdleAnimation ();
	}

	void OnDisable ()
	{
		UnsubscribeEvent ();
	}

	void OnDestroy ()
	{
		UnsubscribeEvent ();
	}

	public void SubscribeEvent ()
	{
		// C# events keep duplicate handlers, so calling this while enabled makes each tap run
		// On_SimpleTap twice. One UnsubscribeEvent removes only one copy.
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	public void UnsubscribeEvent ()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void On_SimpleTap (Gesture gesture)
	{
		
		// The ray is cast from the main camera, not GoalPostCamera. It hits only layer 9 within 20
		// units, and only a collider named RayCollider counts. Its world hit point shares the
		// space of the region bounds.
		if (bShouldJump == true && FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript> ().CurrentTurn == "GK") {
			LayerMask layerMask = 1 << 9;
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (gesture.position.x, gesture.position.y, 0));
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit, 20f, layerMask)) {
				Debug.Log (hit.collider.gameObject.name);
				if(hit.collider.gameObject.name == "RayCollider")
				{
					Jump (hit.point.x, hit.point.y);
				}
			}
		}
	}
}
