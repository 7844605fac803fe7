/*
 * Drives a free-kick goalkeeper. It splits the goal mouth into a grid of regions around the
 * keeper, maps a shot or tap point to one grid cell, and fires the matching Animator trigger for a
 * dive. InitGameObjects must supply the goal post before Start runs, because Start builds the grid
 * from the goal post's and the keeper body's renderer bounds through SetRegions and then
 * FitRegionsToGK. Jump serves both the AI keeper and a tap-driven keeper: it rolls ChooseSide and
 * ChooseRightOrWrongRegion against GoalKeeperLevel, resolves a cell with GetCorrespondingRegion,
 * and hands that cell to PlayJumpAnimation. The animation state field and the trigger name stay in
 * step, because ChooseAnimationName reads the state to decide which kind of name to build. The
 * same grid also places the ExtraScore and ExtraLife pickups inside the goal.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeKickGKScript : MonoBehaviour {
	
	//Related GameObjects
	GameObject GoalPost;

	/// <summary>
	/// Only DrawDebugLines reads these renderers, to outline the region boundaries at the goal
	/// post's depth.
	/// </summary>
	public LineRenderer LineRendererTopY,LineRendererBottomY,LineRendererX1,LineRendererX2,LineRendererX3,
	LineRendererX4,LineRendererX5,LineRendererX6,LineRendererX7,LineRendererX8;

	/// <summary>
	/// In non-arcade play, a CurrentTurn of "Ball" selects the AI keeper model and the
	/// once-per-enable jump path, while "GK" selects the player keeper model and tap-driven jumps.
	/// </summary>
	public GameObject FiveonFiveFreekickController, ArcadeController;
	public Camera GoalPostCamera;
	public GameObject Ball;
	/// <summary>
	/// Start looks these up by child name. The width of Body's renderer sets the width of the two
	/// middle grid columns, and Update tweens the rotation of Hips.
	/// </summary>
	GameObject Body;
	GameObject Hips;
	public GameObject ExtraLife;
	public GameObject ExtraScore;
	/// <summary>
	/// Start replaces any assigned value with the Animator found on the keeper clone. The play
	/// methods do nothing while this is unset.
	/// </summary>
	public Animator animator;

	private Region mShotRegion;

	private Vector2 JumpPoint;

	private string JumpAnimationName;

	/// <summary>
	/// ChooseAnimationName branches on this value, so each play method assigns it before it builds
	/// a trigger name.
	/// </summary>
	public FreekickGKAnimationState freekickGKAnimationState;

	/// <summary>
	/// Blocks a second AI jump after the first one. OnEnable resets it to false.
	/// </summary>
	public bool isJumped;
	/// <summary>
	/// Taps reach Jump only while this is true and it is the GK turn.
	/// </summary>
	public bool bShouldJump;

	/// <summary>
	/// Cached in Start. Update reads its bGKShouldLookAtBall flag every frame.
	/// </summary>
	private BallController ballControllerScript;

	//Region Calculations
	class Region
	{
		/// <summary>
		/// Holds "w,h" for column and row, such as "2,1", or a LeftWalk/RightWalk name for the
		/// extra column. ChooseAnimationName switches on this text.
		/// </summary>
		public string regionIndex;
		/// <summary>
		/// GetCorrespondingRegion treats these bounds as half-open: a point on a min edge is inside
		/// the region, and a point on a max edge is not.
		/// </summary>
		public float minX;
		public float maxX;
		public float minY;
		public float maxY;
	}
	
	/// <summary>
	/// Holds the hashes of the three idle state paths, filled in Start. PlayJumpAnimation allows a
	/// dive only while the current state's hash is in this list.
	/// </summary>
	private List<int> IdleAnimationStateList = new List<int>();
	
	//Meta
	private int RegionArrayMaxXIndex = 6; 
	/// <summary>
	/// RegionArrayMaxXIndex and this field are counts, not highest indices: they size RegionArray
	/// and bound every loop over it. Row 0 is the top row. SetRegions adds one column when the
	/// keeper stands off centre.
	/// </summary>
	private int RegionArrayMaxYIndex = 3;
	/// <summary>
	/// Idle states are numbered 1 to this value. The same count builds the hash list and picks a
	/// random idle trigger.
	/// </summary>
	private int IdleAnimationNumber = 3;
	
	//Adjustable 
	private float GKPositionOffsetX = 0.3f;
	/// <summary>
	/// SpawnExtraLife picks a column and a row from these two arrays independently, so it lands in
	/// cell (0,0), (0,2), (3,0) or (3,2).
	/// </summary>
	private int[] ExtraLifeRegionXArray = new int[]{0,3};
	private int[] ExtraLifeRegionYArray = new int[]{0,2};
	/// <summary>
	/// Four columns times three rows gives twelve possible cells for the score pickup.
	/// </summary>
	private int[] ExtraScoreRegionXArray = new int[]{0,1,2,3};
	private int[] ExtraScoreRegionYArray = new int[]{0,1,2};
	
	/// <summary>
	/// ChooseSide and ChooseRightOrWrongRegion assign odds only for levels 1 to 5. In arcade mode
	/// the level is re-read from ArcadeScript both in Start and on each Jump.
	/// </summary>
	public int GoalKeeperLevel;
	/// <summary>
	/// ChooseSide and ChooseRightOrWrongRegion set these flags from dice rolls, and Jump passes
	/// them to GetCorrespondingRegion.
	/// </summary>
	private bool bRightSide = false;
	private bool bMoved = false;
	private bool bRightRegion = false;
	
	//Regions
	private Region[,] RegionArray;
	
	/// <summary>
	/// ChooseAnimationName builds a name only for Idle, Preparation and Jump. Any other value
	/// yields just the "Freekick_&lt;location&gt;_" prefix.
	/// </summary>
	public enum FreekickGKAnimationState{
		Idle,Walk,Preparation,Jump
	};
	
	void Start(){

		freekickGKAnimationState = FreekickGKAnimationState.Idle;

		#region Set RegionArray according to LocationType
		// Any other location type keeps the six-column default, but ChooseAnimationName then
		// returns an empty trigger name.
		if(GameProperties.locationType == "indoor"){
			RegionArrayMaxXIndex = 4;
			RegionArrayMaxYIndex = 3;
		}
		else if(GameProperties.locationType == "stadium"){
			RegionArrayMaxXIndex = 6;
			RegionArrayMaxYIndex = 3;
		}
		#endregion

		for(var i=1;i<=IdleAnimationNumber;i++){
			// Builds the same "IdleAnimations.<state>" path form that Update compares against
			// nameHash.
			IdleAnimationStateList.Add(Animator.StringToHash("IdleAnimations.Freekick_"+GameProperties.locationType+"_Idle"+i));
		}

		if(GameProperties.gameMode == "arcade"){
			GoalKeeperLevel = (int)ArcadeController.GetComponent<ArcadeScript>().CurrentDifficultyLevel;
		}
		else{
			// A team difficulty of 0-100 divided by 20 gives the level. A value of 100 gives 5,
			// and anything under 20 is raised to level 1, the weakest keeper.
			GoalKeeperLevel = Mathf.Max(1, Mathf.FloorToInt(TeamContainer.mTeamDictionary[GameProperties.opposingTeam].mDifficulty/20));//Gives values 1~5 based on team difficulty
		}

		// The expected clone must already be a child of this object, because each Find result is
		// dereferenced immediately.
		if(GameProperties.gameMode == "arcade"){
			Body = transform.Find(GameProperties.locationType+"_freekickAIGK(Clone)/body").gameObject;
			Hips = transform.Find(GameProperties.locationType+"_"+GameProperties.playMode+"AIGK(Clone)").gameObject;
			animator = transform.Find(GameProperties.locationType + "_freekickAIGK(Clone)").gameObject.GetComponent<Animator>();
		}
		else{
			if(FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().CurrentTurn == "Ball"){
				Body = transform.Find(GameProperties.locationType+"_"+GameProperties.playMode+"AIGK(Clone)/body").gameObject;
				Hips = transform.Find(GameProperties.locationType+"_"+GameProperties.playMode+"AIGK(Clone)").gameObject;
				animator = transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "AIGK(Clone)").gameObject.GetComponent<Animator>();
			}
			else{
				Body = transform.Find(GameProperties.locationType+"_"+GameProperties.playMode+"PlayerGK(Clone)/body").gameObject;
				Hips = transform.Find(GameProperties.locationType+"_"+GameProperties.playMode+"PlayerGK(Clone)").gameObject;
				animator = transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)").gameObject.GetComponent<Animator>();
			}
		}

		// Every state on this Animator plays at double speed.
		animator.speed = 2f;

		//Arrange Regions
		SetRegions();

		// The preparation pose plays only before the first shot, when TotalShots is 0. Every later
		// shot starts from a random idle.
		if(GameProperties.gameMode == "arcade"){
			if(ArcadeController.GetComponent<ArcadeScript>().TotalShots == 0)PlayPreparationAnimation();
			else PlayIdleAnimation();
		}
		else{
			if(FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().TotalShots == 0)PlayPreparationAnimation();
			else PlayIdleAnimation();
		}
		ballControllerScript = Ball.GetComponent<BallController>();
		Physics.IgnoreLayerCollision(10, 11);//Ignore collision with goalpost collider
	}
	
	/// <summary>
	/// Must run before Start reads GoalPost in SetRegions. SetActive(true) calls OnEnable right
	/// away, and Start follows later, before the first Update.
	/// </summary>
	public void InitGameObjects(GameObject goalPost){
		//Referencing Other Objects
		GoalPost = goalPost;
		gameObject.SetActive(true);
	}

	void Update () {
		// Turns the head partway toward the ball, at a weight of 0.45, only while the ball
		// controller asks for it.
		if(ballControllerScript.bGKShouldLookAtBall){
			animator.SetLookAtWeight(0.45f); 
			animator.SetLookAtPosition(Ball.transform.position); 
		}

		#region Preparation Transition
		if(animator.IsInTransition(0)){
			// This fires once per preparation. PlayIdleAnimation switches the state to Idle, so
			// the second test fails on later frames of the same transition.
			if(animator.GetNextAnimatorStateInfo(0).nameHash == Animator.StringToHash("IdleAnimations.FakeTransitionState") && freekickGKAnimationState == FreekickGKAnimationState.Preparation){
				PlayIdleAnimation();
			}
		}
		#endregion

		#region Rotate Hips Based On Animation State
		// While a jump state plays, the hips' yaw (Euler y angle) is tweened to 0 every frame.
		// This keeps the dive facing straight, whatever yaw the animation adds.
		if(animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1AL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2AL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3AL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1BL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2BL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3BL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1CL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2CL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3CL") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1CR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2CR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3CR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1BR") || 
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2BR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3BR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_1AR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_2AR") ||
		   animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("JumpAnimations.Freekick_indoor_3AR")
		   ){
			// A new 0.1 second tween starts on every frame the test holds, each keeping the
			// current x and z angles. Only indoor jump state names are listed, so stadium dives
			// are left alone.
			if(Hips != null){
				Go.to( Hips.transform, 0.1f, new GoTweenConfig().rotation( Quaternion.Euler(Hips.transform.eulerAngles.x,0,Hips.transform.eulerAngles.z), false ) );
			}
		}

		#endregion
	}
	
	/// <summary>
	/// Draws a vertical line at each column edge, spanning from the top of row 0 to the bottom of
	/// row 2, and two horizontal lines at the top and bottom edges of row 1. The stadium branch
	/// reads column 6, so it needs the seven-column grid.
	/// </summary>
	private void DrawDebugLines(){
		if(GameProperties.locationType == "indoor"){
			LineRendererX1.SetPosition(0,new Vector3(RegionArray[0,0].maxX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX1.SetPosition(1,new Vector3(RegionArray[0,0].maxX,RegionArray[1,2].minY,GoalPost.transform.position.z));
			
			LineRendererX2.SetPosition(0,new Vector3(RegionArray[1,0].maxX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX2.SetPosition(1,new Vector3(RegionArray[1,0].maxX,RegionArray[1,2].minY,GoalPost.transform.position.z));
			
			LineRendererX3.SetPosition(0,new Vector3(RegionArray[2,0].maxX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX3.SetPosition(1,new Vector3(RegionArray[2,0].maxX,RegionArray[1,2].minY,GoalPost.transform.position.z));
			
			LineRendererTopY.SetPosition(0,new Vector3(RegionArray[0,1].minX,RegionArray[0,1].maxY,GoalPost.transform.position.z));
			LineRendererTopY.SetPosition(1,new Vector3(RegionArray[3,1].maxX,RegionArray[0,1].maxY,GoalPost.transform.position.z));
			
			LineRendererBottomY.SetPosition(0,new Vector3(RegionArray[0,1].minX,RegionArray[0,1].minY,GoalPost.transform.position.z));
			LineRendererBottomY.SetPosition(1,new Vector3(RegionArray[3,1].maxX,RegionArray[0,1].minY,GoalPost.transform.position.z));
		}
		else if(GameProperties.locationType == "stadium"){
			LineRendererX1.SetPosition(0,new Vector3(RegionArray[0,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX1.SetPosition(1,new Vector3(RegionArray[0,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));
			
			LineRendererX2.SetPosition(0,new Vector3(RegionArray[1,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX2.SetPosition(1,new Vector3(RegionArray[1,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));
			
			LineRendererX3.SetPosition(0,new Vector3(RegionArray[2,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX3.SetPosition(1,new Vector3(RegionArray[2,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererX4.SetPosition(0,new Vector3(RegionArray[3,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX4.SetPosition(1,new Vector3(RegionArray[3,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererX5.SetPosition(0,new Vector3(RegionArray[4,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX5.SetPosition(1,new Vector3(RegionArray[4,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererX6.SetPosition(0,new Vector3(RegionArray[5,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX6.SetPosition(1,new Vector3(RegionArray[5,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererX7.SetPosition(0,new Vector3(RegionArray[6,0].minX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX7.SetPosition(1,new Vector3(RegionArray[6,0].minX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererX8.SetPosition(0,new Vector3(RegionArray[6,0].maxX,RegionArray[1,0].maxY,GoalPost.transform.position.z));
			LineRendererX8.SetPosition(1,new Vector3(RegionArray[6,0].maxX,RegionArray[1,2].minY,GoalPost.transform.position.z));

			LineRendererTopY.SetPosition(0,new Vector3(RegionArray[0,1].minX,RegionArray[0,1].maxY,GoalPost.transform.position.z));
			LineRendererTopY.SetPosition(1,new Vector3(RegionArray[6,1].maxX,RegionArray[0,1].maxY,GoalPost.transform.position.z));
			
			LineRendererBottomY.SetPosition(0,new Vector3(RegionArray[0,1].minX,RegionArray[0,1].minY,GoalPost.transform.position.z));
			LineRendererBottomY.SetPosition(1,new Vector3(RegionArray[6,1].maxX,RegionArray[0,1].minY,GoalPost.transform.position.z));

		}
	}


	/// <summary>
	/// Places the score pickup at a random point inside a random allowed cell, kept 0.3 units
	/// inside the goal post's bounds.
	/// </summary>
	public void SpawnExtraScore(){
		int RandomRegionX = Random.Range(0,ExtraScoreRegionXArray.Length);
		int RandomRegionY = Random.Range(0,ExtraScoreRegionYArray.Length);
		Region region = RegionArray[ExtraScoreRegionXArray[RandomRegionX],ExtraScoreRegionYArray[RandomRegionY]];
		
		//Fit Regions To Goalpost Size, on copies: the region itself keeps its padding for the shots
		float minX = region.minX, maxX = region.maxX, minY = region.minY, maxY = region.maxY;
		// Example: column 0's minX sits 5 units outside the goal's left edge, so it is raised to
		// 0.3 inside that edge. Edges that already lie inside the goal stay as they are.
		if(minX < (GoalPost.renderer.bounds.min.x + 0.3f))minX = GoalPost.renderer.bounds.min.x + 0.3f;
		if(maxX > (GoalPost.renderer.bounds.max.x - 0.3f))maxX = GoalPost.renderer.bounds.max.x - 0.3f;
		if(minY < (GoalPost.renderer.bounds.min.y + 0.3f))minY = GoalPost.renderer.bounds.min.y + 0.3f;
		if(maxY > (GoalPost.renderer.bounds.max.y - 0.3f))maxY = GoalPost.renderer.bounds.max.y - 0.3f;
		
		float x = Random.Range(minX,maxX);
		float y = Random.Range(minY,maxY);
		// The 0.1 drop is applied after clamping, so the point can end up to 0.1 below the inset
		// bottom edge.
		y = y-0.1f;
		// The pickup's depth is fixed at -60 whatever the goal's z is.
		ExtraScore.transform.position = new Vector3(x,y,-60f);
		for(int i=0;i<ExtraScore.transform.GetChildCount();i++){
			GameObject child = ExtraScore.transform.GetChild(i).gameObject;
			// Restores full opacity on every child except the one named "sound".
			if(child.name != "sound")child.renderer.material.color = new Color(1,1,1,1);
		}
		ExtraScore.SetActive(true);
	}
	
	/// <summary>
	/// Works the same way as SpawnExtraScore, but draws from the narrower ExtraLife column and row
	/// sets.
	/// </summary>
	public void SpawnExtraLife(){
		int RandomRegionX = Random.Range(0,ExtraLifeRegionXArray.Length);
		int RandomRegionY = Random.Range(0,ExtraLifeRegionYArray.Length);
		Region region = RegionArray[ExtraLifeRegionXArray[RandomRegionX],ExtraLifeRegionYArray[RandomRegionY]];
		
		//Fit Regions To Goalpost Size, on copies: the region itself keeps its padding for the shots
		float minX = region.minX, maxX = region.maxX, minY = region.minY, maxY = region.maxY;
		if(minX < (GoalPost.renderer.bounds.min.x + 0.3f))minX = GoalPost.renderer.bounds.min.x + 0.3f;
		if(maxX > (GoalPost.renderer.bounds.max.x - 0.3f))maxX = GoalPost.renderer.bounds.max.x - 0.3f;
		if(minY < (GoalPost.renderer.bounds.min.y + 0.3f))minY = GoalPost.renderer.bounds.min.y + 0.3f;
		if(maxY > (GoalPost.renderer.bounds.max.y - 0.3f))maxY = GoalPost.renderer.bounds.max.y - 0.3f;
		
		float x = Random.Range(minX,maxX);
		float y = Random.Range(minY,maxY);
		y = y-0.1f;
		ExtraLife.transform.position = new Vector3(x,y,-60f);
		for(int i=0;i<ExtraLife.transform.GetChildCount();i++){
			GameObject child = ExtraLife.transform.GetChild(i).gameObject;
			if(child.name != "sound")child.renderer.material.color = new Color(1,1,1,1);
		}
		ExtraLife.SetActive(true);
	}
	
	/// <summary>
	/// Builds the grid. The outer columns share the goal width that the keeper's body does not
	/// cover, the two middle columns cover the keeper's body halves, and the outermost columns and
	/// rows reach 5 units past the goal on the open sides.
	/// </summary>
	private void SetRegions(){
		float RegionWidth = 0;
		float RegionWidthOffset = 0f;
		float GoalPostWidth = GoalPost.renderer.bounds.size.x;
		float GoalPostHeight = GoalPost.renderer.bounds.size.y;
		// RegionWidthOffset is 0, so the middle columns are exactly as wide as the body renderer.
		float GoalKeeperWidth = Body.renderer.bounds.size.x - RegionWidthOffset;
		// Example: a goal 3 units high with three rows gives rows 1 unit high.
		float RegionHeight = GoalPostHeight/RegionArrayMaxYIndex;
		
		// If the keeper stands more than 0.3 from the goal's x, one column is added and the side
		// width is shared by count minus 3. Example, indoor centred: a 6-wide goal and a 1-wide
		// body give (6-1)/2 = 2.5 per side column. Off centre, five columns give (6-1)/2 again,
		// with one more column on the right.
		if(Mathf.Abs(GoalPost.transform.position.x - transform.position.x) > GKPositionOffsetX){
			RegionArrayMaxXIndex+=1;
			RegionWidth = (GoalPostWidth-GoalKeeperWidth)/(RegionArrayMaxXIndex-3);
		}
		else
			RegionWidth = (GoalPostWidth-GoalKeeperWidth)/(RegionArrayMaxXIndex-2);
		
		RegionArray = new Region[RegionArrayMaxXIndex,RegionArrayMaxYIndex];
		
		for(int w=0;w<RegionArrayMaxXIndex;w++){
			for(int h=0;h<RegionArrayMaxYIndex;h++){
				Region r = new Region();
				
				// Columns left of the middle pair step right from the goal's left edge. Column 0
				// extends 5 units further left but ends at the same place.
				if(w < Mathf.Floor(RegionArrayMaxXIndex/2)-1){
					if(w == 0){
						r.minX = GoalPost.renderer.bounds.min.x - 5f;
						r.maxX = r.minX + RegionWidth + 5f;
					}
					else{
						r.minX = GoalPost.renderer.bounds.min.x + RegionWidth * w;
						r.maxX = r.minX + RegionWidth;
					}
				}
				else if(w == Mathf.Floor(RegionArrayMaxXIndex/2)-1){
					// With the goal centred on x = 0 and the numbers above, the columns run -8 to
					// -0.5, -0.5 to 0, 0 to 0.5, and 0.5 to 8, before FitRegionsToGK shifts them.
					r.minX = -Body.renderer.bounds.size.x / 2 + (RegionWidthOffset/2);
					r.maxX = 0;
				}
				else if(w == Mathf.Floor(RegionArrayMaxXIndex/2)){
					r.minX = 0;
					r.maxX = Body.renderer.bounds.size.x / 2 - (RegionWidthOffset/2);
				}
				else if(w > Mathf.Floor(RegionArrayMaxXIndex/2)){
					if(w == RegionArrayMaxXIndex-1){
						// Right-side columns start at the previous column's maxX, which relies on
						// the outer loop filling columns left to right. The last column gets 5
						// units of padding.
						r.minX = RegionArray[w-1,h].maxX;
						r.maxX = r.minX + RegionWidth + 5f;
					}
					else{
						r.minX = RegionArray[w-1,h].maxX;
						r.maxX = r.minX + RegionWidth;
					}
				}
				
				// Row 0 runs from 5 units above the crossbar down to one row height below it. The
				// last row runs from 5 units below the goal's bottom. Example, with the bar at 3:
				// row 0 spans 2 to 8, row 1 spans 1 to 2, row 2 spans -5 to 1.
				if(h == 0){
					r.maxY = GoalPost.renderer.bounds.max.y + 5f;
					r.minY = r.maxY-RegionHeight-5f;
				}
				else if(h == RegionArrayMaxYIndex-1){
					r.maxY = GoalPost.renderer.bounds.max.y - RegionHeight * h;
					r.minY = GoalPost.renderer.bounds.min.y - 5f;
				}
				else{
					r.maxY = GoalPost.renderer.bounds.max.y - RegionHeight * h;
					r.minY = r.maxY - RegionHeight;
				}
				
				r.regionIndex = w.ToString() + ","+ h.ToString();
				
				// Off centre, the last column, when the keeper's x is below 0, or column 0, when
				// it is above 0, is renamed so ChooseAnimationName picks a walking dive. Only rows
				// 0 to 2 get names.
				if(Mathf.Abs(GoalPost.transform.position.x - transform.position.x) > GKPositionOffsetX){
					if(transform.position.x < 0 && w == RegionArrayMaxXIndex-1){
						if(h == 0)r.regionIndex = "LeftWalk1";
						else if(h == 1)r.regionIndex = "LeftWalk2";
						else if(h == 2)r.regionIndex = "LeftWalk3";
					}
					else if(transform.position.x > 0 && w == 0){
						if(h == 0)r.regionIndex = "RightWalk1";
						else if(h == 1)r.regionIndex = "RightWalk2";
						else if(h == 2)r.regionIndex = "RightWalk3";
					}
				}
				
				RegionArray[w,h] = r;
			}
		}
		// Must run after every cell exists, because it shifts the finished grid.
		FitRegionsToGK();
		print("Region End");
	}
	
	private void FitRegionsToGK(){
		// Subtracting -x adds the keeper's x to both edges of every cell. A keeper at x = 0.5
		// moves the edge at -0.5 to 0.
		float xDiff = 0f - transform.position.x;
		for(int w=0;w<RegionArrayMaxXIndex;w++){
			for(int h=0;h<RegionArrayMaxYIndex;h++){
				RegionArray[w,h].maxX = RegionArray[w,h].maxX - xDiff;
				RegionArray[w,h].minX = RegionArray[w,h].minX - xDiff;
			}
		}
	}
	
	/// <summary>
	/// Finds the cell containing (x, y), then keeps it, swaps it for a random cell on the same
	/// half, or swaps it for a random cell on the other half, depending on the two flags.
	/// </summary>
	private Region GetCorrespondingRegion(float x, float y, bool bRightSide, bool bRightRegion){
		Region region = null;
		
		// When taps drive the keeper outside arcade mode, both flags are forced true, so the
		// tapped cell is used directly.
		if(GameProperties.gameMode != "arcade"){
			if(FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().CurrentTurn == "GK"){
				bRightSide = true;
				bRightRegion = true;
			}
		}
		
		for(int w=0; w<RegionArrayMaxXIndex;w++){
			for(int h=0; h<RegionArrayMaxYIndex;h++){
				if(x>=RegionArray[w,h].minX && x< RegionArray[w,h].maxX && y>=RegionArray[w,h].minY && y<RegionArray[w,h].maxY){
					if(bRightSide && bRightRegion){
						print("Right Side Right Region");
						
						region = RegionArray[w,h];
						
						// break leaves only the row loop, so the column loop keeps scanning, and a
						// later containing cell would replace this result.
						break;
					}
					else if(bRightSide && !bRightRegion){
						print("Right Side Wrong Region");
						// Example: six columns give a middle index of 3. A hit in column 3 keeps
						// its cell, a hit in column 1 takes a random cell in columns 0 to 2, and a
						// hit in column 4 takes one in columns 3 to 5.
						int midRegion = (int)Mathf.Floor(RegionArrayMaxXIndex/2);
						if(w == midRegion){
							region = RegionArray[w,h];
							break;
						}
						else{
							int newW = 0;
							int newH = Random.Range(0,RegionArrayMaxYIndex);
							if(w < midRegion){
								newW = Random.Range(0,midRegion);
							}
							else if(w > midRegion){
								newW = Random.Range(midRegion,RegionArrayMaxXIndex);
							}
							region = RegionArray[newW,newH];
							break;
						}
					}
					else{
						print("Wrong Wrong Wrong Wrong");
						// Only regionIndex is set on this new region, and that is the only field
						// ChooseAnimationName reads.
						region = new Region();
						int midRegion = (int)Mathf.Floor(RegionArrayMaxXIndex/2);
						int newW = 0;
						int newH = 0;
						if(w < midRegion){
							// In both of these cases newH stays 0, so the mirrored dive always
							// targets the top row. A middle-column hit may go to any cell.
							newW = Random.Range(midRegion,RegionArrayMaxXIndex);
						}
						else if(w > midRegion){
							newW = Random.Range(0,midRegion);
						}
						else{
							newH = Random.Range(0,RegionArrayMaxYIndex);
							newW = Random.Range(0,RegionArrayMaxXIndex);
						}
						
						region.regionIndex = newW.ToString() + ","+ newH.ToString();
					}
				}
			}
		}
		
		//If method didn't work properly, generate a random region
		if(region == null){
			// Reached when no cell contains the point, for example a tap outside the padded grid.
			// Any cell index can come out.
			print("Region NULL");
			region = new Region();
			
			int randomW = 0;
			int randomH = 0;
			
			randomH = Random.Range(0,RegionArrayMaxYIndex);
			randomW = Random.Range(0,RegionArrayMaxXIndex);
			
			region.regionIndex = randomW.ToString() + ","+ randomH.ToString();
		}
		
		return region;
	}
	
	private void ChooseSide(){
		float wrongSideChance = 0;
		// From level 1 to level 5 the wrong-side chance drops by 0.1 per level.
		switch(GoalKeeperLevel){
		case 1:
			wrongSideChance = 0.5f;
			break;
		case 2:
			wrongSideChance = 0.4f;
			break;
		case 3:
			wrongSideChance = 0.3f;
			break;
		case 4:
			wrongSideChance = 0.2f;
			break;
		case 5:
			wrongSideChance = 0.1f;
			break;
		default:
			break;
		}
		
		float diceRoll = Random.Range(0.0f,1.0f);
		
		// The roll succeeds with probability 1 - wrongSideChance. Example: level 5 gives 0.9 and level 1
		// gives 0.5. Any level outside 1..5 leaves the chance at 0, so the keeper always goes the
		// right way.
		if(diceRoll >= wrongSideChance)bRightSide = true;
		else bRightSide = false;
	}
	
	/// <summary>
	/// Sets bRightRegion with probability 1 minus wrongRegionChance. Level 1 keeps the real region
	/// 20% of the time and level 5 keeps it 88% of the time. Levels outside 1 to 5 always keep it.
	/// </summary>
	private void ChooseRightOrWrongRegion(){
		float wrongRegionChance = 0;
		switch(GoalKeeperLevel){
		case 1:
			wrongRegionChance = 0.8f;
			break;
		case 2:
			wrongRegionChance = 0.5f;
			break;
		case 3:
			wrongRegionChance = 0.3f;
			break;
		case 4:
			wrongRegionChance = 0.2f;
			break;
		case 5:
			wrongRegionChance = 0.12f;
			break;
		default:
			break;
		}
		
		float diceRoll = Random.Range(0.0f,1.0f);
		
		if(diceRoll >= wrongRegionChance)bRightRegion = true;
		else bRightRegion = false;
	}
	
	//Called within for animation state parameters and used by goalkeeper jump / idle methods
	private string ChooseAnimationName(Region region = null){
		// A location other than indoor or stadium returns an empty string.
		string AnimationName = string.Empty;
		if(GameProperties.locationType == "indoor"){
			AnimationName = "Freekick_"+ GameProperties.locationType + "_";
			if(freekickGKAnimationState == FreekickGKAnimationState.Idle){
				int RandomIdleIndex = Random.Range(1,IdleAnimationNumber+1);//Requires (x,n+1)
				AnimationName = AnimationName + "Idle" + RandomIdleIndex;
			}
			else if(freekickGKAnimationState == FreekickGKAnimationState.Preparation){
				AnimationName += "Preparation";
			}
			else if(freekickGKAnimationState == FreekickGKAnimationState.Jump){
				// region must be non-null in the Jump state. The digit is row + 1, and the letters
				// come from the column. Example: "2,1" gives Freekick_indoor_2BL. An index with no
				// case leaves only the prefix.
				switch(region.regionIndex){
				case "0,0":
					AnimationName += "1AR";
					break;
				case "0,1":
					AnimationName += "2AR";
					break;
				case "0,2":
					AnimationName += "3AR";
					break;
				case "1,0":
					AnimationName += "1BR";
					break;
				case "1,1":
					AnimationName += "2BR";
					break;
				case "1,2":
					AnimationName += "3BR";
					break;
				case "2,0":
					AnimationName += "1BL";
					break;
				case "2,1":
					AnimationName += "2BL";
					break;
				case "2,2":
					AnimationName += "3BL";
					break;
				case "3,0":
					AnimationName += "1AL";
					break;
				case "3,1":
					AnimationName += "2AL";
					break;
				case "3,2":
					AnimationName += "3AL";
					break;
				default:
					break;
				}
			}
		}
		else if(GameProperties.locationType == "stadium"){
			AnimationName = "Freekick_"+ GameProperties.locationType + "_";
			if(freekickGKAnimationState == FreekickGKAnimationState.Idle){
				int RandomIdleIndex = Random.Range(1,IdleAnimationNumber+1);//Requires (x,n+1)
				AnimationName = AnimationName + "Idle" + RandomIdleIndex;
			}
			else if(freekickGKAnimationState == FreekickGKAnimationState.Preparation){
				AnimationName += "Preparation";
			}
			else if(freekickGKAnimationState == FreekickGKAnimationState.Jump){
				// Stadium columns 0 to 5 map to AR, BR, CR, CL, BL, AL. Example: "3,0" gives
				// Freekick_stadium_1CL.
				switch(region.regionIndex){
				case "0,0":
					AnimationName += "1AR";
					break;
				case "0,1":
					AnimationName += "2AR";
					break;
				case "0,2":
					AnimationName += "3AR";
					break;
				case "1,0":
					AnimationName += "1BR";
					break;
				case "1,1":
					AnimationName += "2BR";
					break;
				case "1,2":
					AnimationName += "3BR";
					break;
				case "2,0":
					AnimationName += "1CR";
					break;
				case "2,1":
					AnimationName += "2CR";
					break;
				case "2,2":
					AnimationName += "3CR";
					break;
				case "3,0":
					AnimationName += "1CL";
					break;
				case "3,1":
					AnimationName += "2CL";
					break;
				case "3,2":
					AnimationName += "3CL";
					break;
				case "4,0":
					AnimationName += "1BL";
					break;
				case "4,1":
					AnimationName += "2BL";
					break;
				case "4,2":
					AnimationName += "3BL";
					break;
				case "5,0":
					AnimationName += "1AL";
					break;
				case "5,1":
					AnimationName += "2AL";
					break;
				case "5,2":
					AnimationName += "3AL";
					break;
					//Conditional Jumping Animations
				case "LeftWalk1":
					AnimationName += "LeftWalk1AL";
					break;
				case "LeftWalk2":
					AnimationName += "LeftWalk2AL";
					break;
				case "LeftWalk3":
					AnimationName += "LeftWalk3AL";
					break;
				case "RightWalk1":
					AnimationName += "RightWalk1AR";
					break;
				case "RightWalk2":
					AnimationName += "RightWalk2AR";
					break;
				case "RightWalk3":
					AnimationName += "RightWalk3AR";
					break;
				default:
					break;
				}
				print("Jump Animation Name: " + AnimationName);
			}
		}
		return AnimationName;
	}
	
	/// <summary>
	/// A dive starts only from one of the idle states. Calls that arrive during preparation or
	/// during another dive change nothing.
	/// </summary>
	private void PlayJumpAnimation(Region region){
		if(animator){
			if(IdleAnimationStateList.Contains(animator.GetCurrentAnimatorStateInfo(0).nameHash)){
				if(GameProperties.locationType == "indoor"){
					freekickGKAnimationState = FreekickGKAnimationState.Jump;
					mShotRegion = region;
					animator.SetTrigger(ChooseAnimationName(region));
				}
				else if(GameProperties.locationType == "stadium"){
					freekickGKAnimationState = FreekickGKAnimationState.Jump;
					print ("Play Jump Animation");
					mShotRegion = region;
					animator.SetTrigger(ChooseAnimationName(region));
				}
			}
		}
	}
	
	//Play a random idle animation
	public void PlayIdleAnimation(){
		if(animator){
			// The state is set first because ChooseAnimationName reads it to build an idle name.
			freekickGKAnimationState = FreekickGKAnimationState.Idle;
			animator.SetTrigger(ChooseAnimationName());
		}
	}
	
	public void PlayPreparationAnimation(){
		if(animator){
			freekickGKAnimationState = FreekickGKAnimationState.Preparation;
			animator.SetTrigger(ChooseAnimationName());
		}
	}

	//Handles Both FreeKick Game Modes // Arcade Animation
	public void Jump(float x, float y){
		// An inactive keeper ignores jump requests.
		if(!gameObject.activeInHierarchy)return;
		
		//Fired from World Controller for 5on5 Freekick
		if((FiveonFiveFreekickController != null && FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().CurrentTurn == "Ball") || GameProperties.gameMode == "arcade"){
			// The AI path dives once per enable. Later calls are dropped until OnEnable clears
			// isJumped.
			if(!isJumped){
				isJumped = true;
				
				if(GameProperties.gameMode == "arcade")
				{
					GoalKeeperLevel = (int)ArcadeController.GetComponent<ArcadeScript>().CurrentDifficultyLevel;
					print ("GoalKeeperLevel" + GoalKeeperLevel);
				}
				
				// Both rolls must run before GetCorrespondingRegion, which reads the flags they
				// set.
				ChooseSide();
				ChooseRightOrWrongRegion();
				
				Region shotRegion = GetCorrespondingRegion(x,y,bRightSide, bRightRegion);
				
				print ("Before Null Check");
				
				if(shotRegion != null){
					print("After Null Check");
					PlayJumpAnimation(shotRegion);
				}
			}
		}
		//Fired from input system
		else if(FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().CurrentTurn == "GK"){
			if(GameProperties.gameMode == "arcade")
			{
				GoalKeeperLevel = (int)ArcadeController.GetComponent<ArcadeScript>().CurrentDifficultyLevel;
				print ("GoalKeeperLevel" + GoalKeeperLevel);
			}
			
			// These rolls still run, but GetCorrespondingRegion overrides them in a non-arcade GK
			// turn. Repeated taps are limited only by PlayJumpAnimation's idle check.
			ChooseSide();
			ChooseRightOrWrongRegion();
			
			Region shotRegion = GetCorrespondingRegion(x,y,bRightSide, bRightRegion);
			
			print ("Before Null Check");
			
			if(shotRegion != null){
				print("After Null Check");
				PlayJumpAnimation(shotRegion);
			}
		}
	}
	
	#region Event-Related Methods
	/// <summary>
	/// Each enable subscribes to taps, re-arms the AI jump and restarts from a random idle.
	/// </summary>
	private void OnEnable(){
		//Subscribing To Input Events
		EasyTouch.On_SimpleTap += On_SimpleTap;

		isJumped = false;//Reset Jump Flag
		
		PlayIdleAnimation();
	}
	
	private void OnDisable(){
		UnsubscribeEvent();
	}
	
	private void OnDestroy(){
		UnsubscribeEvent();
	}
	
	/// <summary>
	/// OnEnable already subscribes. Each += adds one more handler, and each -= in UnsubscribeEvent
	/// removes only one.
	/// </summary>
	public void SubscribeEvent(){
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	public void UnsubscribeEvent(){
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	/// <summary>
	/// Casts a ray from the main camera through the tap, up to 20 units, against layer 9 only (mask
	/// bit 9). Jump runs only when the hit object is named "RayCollider", using the hit's world x
	/// and y.
	/// </summary>
	private void On_SimpleTap(Gesture gesture){
		if(bShouldJump && FiveonFiveFreekickController.GetComponent<FiveonFiveFreekickScript>().CurrentTurn == "GK"){
			//Hit detection for regions
			LayerMask mask = 1 << 9;
			Ray ray = Camera.main.ScreenPointToRay (new Vector3(gesture.position.x, gesture.position.y, 0f));
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 20f, mask))
			{
				if(hit.collider.gameObject.name == "RayCollider"){
					print ("Jump");
					Jump(hit.point.x,hit.point.y);
				}
			}
		}
	}
	#endregion
}
