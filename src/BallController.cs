/*
 * Turns a finger swipe on the ball into a curved shot and then runs the turn to its end. EasyTouch
 * drag events project screen points onto a plane through the goal post, and a swipe that rises far
 * enough fires kickTheBall. kick then shifts the swipe so it starts at the ball, smooths it into a
 * Bezier path and estimates where the keeper should dive. KickCoroutine applies the force, and
 * FixedUpdate bends the flight toward the path until the ball touches something. Collision and
 * trigger handlers play sounds and record goals and arcade powerups. MissTimer, EndTurn,
 * PlayReplay and ResetAfterReplay then run in that order to score the turn, replay it and prepare
 * the next one, branching throughout on the GameProperties playMode, gameMode and locationType
 * strings.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One instance drives one ball across every turn of a match: the per-turn flags below are cleared
/// by ResetBeforeTurnChange rather than by creating a new ball.
/// </summary>
public class BallController : MonoBehaviour{

	/// <summary>
	/// Set only through InitGameObjects; its position defines the swipe plane in addPosToList and
	/// the distances in FixedUpdate, KickCoroutine and MissTimer, so those all need InitGameObjects
	/// to have run first.
	/// </summary>
	private GameObject GoalPost;
	/// <summary>
	/// Deactivated by OnTriggerEnter when the ball enters it, so each goal is counted once per
	/// kick.
	/// </summary>
	private GameObject GoalTrigger;
	public GameObject PlayerKicker;
	public Animator PlayerKickerAnimator;
	public GameObject AIKicker;
	public Animator AIKickerAnimator;
	/// <summary>
	/// Set by KickCoroutine at the moment the force is applied and cleared by
	/// ResetBeforeTurnChange; while false, FixedUpdate holds the ball still.
	/// </summary>
	public bool bIsShot;
	/// <summary>
	/// Set by the first collision or trigger after the shot; from then on FixedUpdate stops bending
	/// the flight.
	/// </summary>
	public bool bIsCollided;
	public GameObject AIPenaltyGK;
	public GameObject AIFreeKickGK;
	public GameObject FiveOnFivePenaltyController;
	FiveonFivePenaltyScript mFiveonFivePenaltyScript;
	public GameObject FiveOnFiveFreekickController;
	FiveonFiveFreekickScript mFiveonFiveFreekickScript;
	public GameObject ArcadeController;
	ArcadeScript mArcadeScript;
	public GameObject mHud;
	HudScript mHudScript;
	ArcadeHudScript mArcadeHudScript;
	public GameObject PlayerPenaltyGK;
	public GameObject PlayerFreekickGK;
	PracticeScript mPracticeScript;
	public GameObject PracticeController;
	/// <summary>
	/// Multiplies the clamped swipe vector in KickCoroutine; Start scales it by location, for
	/// example 100 becomes 200 for a stadium free kick.
	/// </summary>
	public float mForceFactor=100f;
	/// <summary>
	/// Upper bound on the length of the swipe vector per second before mForceFactor is applied;
	/// longer vectors are scaled down to exactly this length.
	/// </summary>
	public float mForceMagnitudeMaxLimit=50f;
	/// <summary>
	/// Lower bound on the same length; a slow swipe is scaled up to this, so even a weak swipe
	/// produces a usable shot.
	/// </summary>
	public float mForceMagnitudeMinLimit=20;
	public float mYMultiplier=1f;
	/// <summary>
	/// Converts the clamped x offset between ball and path into an x-velocity change each physics
	/// step.
	/// </summary>
	public float mBendForceFactor=160.6f;
	/// <summary>
	/// Bending only applies while the absolute z velocity is above this, so a slowed ball stops
	/// curving.
	/// </summary>
	public float mBendForceTreshold=10;
	/// <summary>
	/// Clamp on the x offset used for bending, in either direction, before it is multiplied by
	/// mBendForceFactor.
	/// </summary>
	public float mBendForceLimit=0.5f;
	/// <summary>
	/// Scales the torque added each step from the velocity, giving the ball spin in the direction
	/// it travels.
	/// </summary>
	public float mRotationFactor=6f;
	public float mBounciness=0.3f;
	/// <summary>
	/// Minimum rise, in plane units, between the first and latest swipe point for a swipe to count
	/// as a shot; smaller rises are discarded.
	/// </summary>
	public float mTimerTriggerY=0.1f;
	/// <summary>
	/// Seconds a held swipe waits, once past the rise threshold, before stopSwipe fires the kick
	/// anyway.
	/// </summary>
	public float mCountdownSeconds=1.5f;
	public string PenaltyOrFreeKick;
	/// <summary>
	/// Read from ShopProperties in InitShopProperties; used as a key into
	/// mKickerAnimationPackDictionary, whose keys run from 1 to 5.
	/// </summary>
	int mKickerAnimationPackNumber;
	/// <summary>
	/// Horizontal (x and z) distance from ball to goal post at the moment of the kick; FixedUpdate
	/// compares it with 16 indoors or 55 in a stadium to choose the keeper's jump height.
	/// </summary>
	float mFirstBallDistance;
	private UnityEngine.Object mLockObject=new UnityEngine.Object();
    /// <summary>
    /// The smoothed flight path in world space, sampled from the Bezier curve; calculateBezierCurve
    /// only appends, so ResetBeforeTurnChange must clear it before the next kick.
    /// </summary>
    private List<Vector3> mPointList;
    /// <summary>
    /// Raw swipe points on the goal-post plane, in touch order with consecutive duplicates dropped;
    /// index 0 is the touch-down point that every rise test compares against.
    /// </summary>
    private List<Vector3> mDrawPointList;
    /// <summary>
    /// Index into mPointList of the path point the ball is currently steered toward.
    /// </summary>
    private int mListIndex;
    private float mBendForce;
    private Vector3 mDelta;
    private Vector3 mTempPos;
    /// <summary>
    /// Holds Time.time at swipe start until kickTheBall replaces it with the elapsed swipe duration
    /// in seconds.
    /// </summary>
    private float mSwipeTime;
    /// <summary>
    /// Non-null exactly while a swipe is in progress; the swipe handlers use it as their
    /// in-progress flag.
    /// </summary>
    private GameObject trail=null;
	/// <summary>
	/// Created at the end of KickCoroutine and moved onto the ball each physics step while bIsShot
	/// is true.
	/// </summary>
	private GameObject mBallTrail=null;
	private bool bIsShotSuccessful=false;
	/// <summary>
	/// Midpoint between where the ball would arrive with no bend and where the bent path ends;
	/// keepers dive toward it and the tutorial hand is placed from it.
	/// </summary>
	private Vector3 mPointForGK;
	public GameObject mKickerTutorialHand;
	public GameObject mGKTutorialHand;
	/// <summary>
	/// Stays empty until set from outside; Update waits for a value before looking up the kicker's
	/// animator child.
	/// </summary>
	public string PlayerHeight="";
	public string AIKickerHeight="";
	/// <summary>
	/// Guards the one-time animator lookups in Update.
	/// </summary>
	bool ArrangePlayerKickerAnimationForOnce=false;
	bool ArrangeAIKickerAnimationForOnce=false;
	/// <summary>
	/// Each sound flag lets its sound play once per turn; ResetBeforeTurnChange clears all of them
	/// except the bounce flag, which BallSoundCoroutine clears when its clip ends.
	/// </summary>
	bool bNetSoundPlayed=false;
	bool bGKSoundPlayed=false;
	bool bMidAdPanelSoundPlayed=false;
	bool bRightAdPanelSoundPlayed=false;
	bool bLeftAdPanelSoundPlayed=false;
	bool bBallBounceSoundPlayed=false;
	bool bBallBarSoundPlayed=false;
	bool bBallBlockSoundPlayed=false;
	bool bCollidedWithNet=false;
	bool bExtraLifeTaken=false;
    bool bExtraScoreTaken=false;
	public bool bGKShouldLookAtBall=true;

	/// <summary>
	/// Maps a kicker animation pack number to how many kick variants that pack has.
	/// </summary>
	private Dictionary<int,int> mKickerAnimationPackDictionary=new Dictionary<int,int>(){{1,5},{2,4},{3,6},{4,2},{5,3}};

    //to add Extra Score
    public int mScoreMultiplier=1;
    /// <summary>
    /// Ensures the bonus ball for hitting ExtraScore at the top multiplier is given only once per
    /// climb to 4.
    /// </summary>
    bool bMaxScoreRewardGiven = false;

	/// <summary>
	/// Set once a kick has fired; blocks any later kickTheBall call, such as a stale countdown,
	/// until ResetBeforeTurnChange clears it.
	/// </summary>
	private bool mBIsKicked;
	public GameObject mExtraScorePowerup;
	public GameObject mExtraLifePowerup;
	public IndicatorController mIndicatorController;
	public List<GameObject> BallKickSounds;
	public List<GameObject> BallNetSounds;
	public GameObject BallKeeperSound;
	public GameObject LeftAdPanelSound;
	public GameObject MidAdPanelSound;
	public GameObject RightAdPanelSound;
	public GameObject BallBounceSound;
	public List<GameObject> BallBarSounds;
	public List<GameObject> BallBlockSounds;
	public AudioSource mExtraLifeSound;
	public AudioSource mExtraScoreSound;
	public AudioSource GoalSoundSource;
	public AudioSource MissSoundSource;

	/// <summary>
	/// Start runs once per component, so the location multipliers below are applied once;
	/// restarting a turn does not scale them again.
	/// </summary>
	void Start(){
        InitShopProperties();

        // Only the controller script for the current mode is fetched; the others stay null, and
        // later code touches them only under the matching mode checks.
        if(GameProperties.playMode=="penalty"){
			mFiveonFivePenaltyScript=FiveOnFivePenaltyController.GetComponent<FiveonFivePenaltyScript>();
		}
		else if(GameProperties.playMode=="freekick"){
			if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
				mFiveonFiveFreekickScript=FiveOnFiveFreekickController.GetComponent<FiveonFiveFreekickScript>();
			}	
			else if(GameProperties.gameMode=="practice"){
				mPracticeScript=PracticeController.GetComponent<PracticeScript>();
			}	
			else if(GameProperties.gameMode=="arcade"){
				mArcadeScript=ArcadeController.GetComponent<ArcadeScript>();
			}		
		}

		// Free kicks from farther away need stronger shots: an indoor free kick multiplies force
		// by 1.3 and lift by 1.2, a stadium one doubles force and multiplies lift by 1.4.
		if(GameProperties.playMode=="freekick"){
			if(GameProperties.locationType=="indoor"){
				mYMultiplier=mYMultiplier*1.2f;
				mForceFactor=mForceFactor*1.3f;
						
			}else if(GameProperties.locationType=="stadium"){
				mYMultiplier=mYMultiplier*1.4f;
				mForceFactor=mForceFactor*2f;
			}
		}
		else if(GameProperties.playMode=="penalty"){
			if(GameProperties.locationType=="stadium"){
				mYMultiplier=mYMultiplier*1.1f;
			}
			else if(GameProperties.locationType=="indoor"){
				mYMultiplier=mYMultiplier*1.1f;
				mForceFactor=mForceFactor*0.8f;
			}
		}
		
        // Seeds the previous-position tracker for the white debug trajectory drawn in FixedUpdate.
        mTempPos=transform.position;
        collider.material.bounciness=mBounciness;
        mPointList=new List<Vector3>();
	    mDrawPointList=new List<Vector3>();
		// Arcade uses its own HUD script; every other mode uses HudScript, and each code path
		// calls only the one fetched here.
		if(GameProperties.gameMode=="arcade"){
			mArcadeHudScript=mHud.GetComponent<ArcadeHudScript>();
		}else{
			mHudScript=mHud.GetComponent<HudScript>();
		}
		
	}

    void InitShopProperties()
    {
        mKickerAnimationPackNumber = ShopProperties.kickerAnimationPackNumber;
    }
	
	/// <summary>
	/// Random.Range with integer bounds excludes the upper bound, so any index from 0 to Count-1
	/// can be chosen; an empty list would throw.
	/// </summary>
	GameObject ChooseKickSound()
	{
		return BallKickSounds[UnityEngine.Random.Range(0,BallKickSounds.Count)];
	}
	
	GameObject ChooseNetSounds(){
		return BallNetSounds[UnityEngine.Random.Range(0,BallNetSounds.Count)];
	}
	GameObject ChooseBarSounds(){
		return BallBarSounds[UnityEngine.Random.Range(0,BallBarSounds.Count)];
	}
	GameObject ChooseBlockSounds(){
		return BallBlockSounds[UnityEngine.Random.Range(0,BallBlockSounds.Count)];
	}
	
	/// <summary>
	/// Clears the bounce flag once the clip has finished, so later bounces in the same turn can
	/// sound again without overlapping.
	/// </summary>
	public IEnumerator BallSoundCoroutine(AudioSource audioSource){
		yield return new WaitForSeconds(audioSource.clip.length);
		bBallBounceSoundPlayed=false;
	
	}
	
	
	/// <summary>
	/// Must be called before any swipe, because addPosToList builds its plane from GoalPost;
	/// activating the object also triggers OnEnable and thus subscribes to the touch events.
	/// </summary>
	public void InitGameObjects(GameObject goalPost, GameObject goalTrigger)
    {
        this.GoalPost = goalPost;
        this.GoalTrigger = goalTrigger;
        gameObject.SetActive(true);
    }
	/// <summary>
	/// Update waits for the height strings to be set, then finds the spawned kicker models by name,
	/// because the height is only known after those models exist.
	/// </summary>
	void Update(){
		if(!ArrangePlayerKickerAnimationForOnce && PlayerHeight!=string.Empty){
			ArrangePlayerKickerAnimationForOnce=true;
			PlayerKickerAnimator=this.PlayerKicker.transform.FindChild("PlayerKickerP"+PlayerHeight+"(Clone)").gameObject.GetComponent<Animator>();
		}
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			if(!ArrangeAIKickerAnimationForOnce && PlayerHeight!=string.Empty){
				ArrangeAIKickerAnimationForOnce=true;
				AIKickerAnimator=this.AIKicker.transform.FindChild("AIKickerP"+AIKickerHeight+"(Clone)").gameObject.GetComponent<Animator>();
			}
		}
		// Each frame turns the kicker's head halfway toward the ball; MissTimer clears
		// bGKShouldLookAtBall to stop this once the outcome plays.
		if(PlayerKickerAnimator!=null && bGKShouldLookAtBall){
			PlayerKickerAnimator.SetLookAtWeight(0.5f);
			PlayerKickerAnimator.SetLookAtPosition(this.transform.position);
		}
	}
	
	/// <summary>
	/// Subscribing in OnEnable and removing in OnDisable and OnDestroy keeps touch handlers active
	/// only while the ball is active.
	/// </summary>
	void OnEnable(){
	    SubscribeEvent();
  	}
  
  	 void OnDisable(){
		UnsubscribeEvent();
 	 }
  	
	void OnDestroy(){
		UnsubscribeEvent();
	}
	
	public void SubscribeEvent() {
		EasyTouch.On_DragStart += On_SwipeStart;
		EasyTouch.On_Drag += On_Swipe;
		EasyTouch.On_DragEnd += On_SwipeEnd;
	}
	
	/// <summary>
	/// Removing a handler that is not currently subscribed does nothing for a C# event, so this can
	/// be called more than once per turn.
	/// </summary>
	public void UnsubscribeEvent(){
		EasyTouch.On_DragStart -= On_SwipeStart;
		EasyTouch.On_Drag -= On_Swipe;
		EasyTouch.On_DragEnd -= On_SwipeEnd;
	}
	
	 /// <summary>
	 /// Only the first finger may start a swipe, and only when it lands on the ball with no swipe
	 /// already running.
	 /// </summary>
	 void On_SwipeStart(Gesture gesture){
        
        if (gesture.fingerIndex!=0){
            return;
        }
        
        if(trail==null && gesture.pickObject==gameObject){
            // A countdown left from a cancelled swipe must not fire into this one.
            StopCoroutine("stopSwipe");
            // Marks the swipe's start time; kickTheBall turns this into a duration, which later
            // divides the kick vector.
            mSwipeTime=Time.time;
            Vector3 touchPosition=gesture.position;
            addPosToList(touchPosition);
            // The trail follows the finger at the depth of the ball and stays hidden; it exists
            // mainly as the in-progress marker.
            trail=Instantiate(Resources.Load("Trail"),gesture.GetTouchToWordlPoint(Camera.main.transform.position.z-transform.position.z,false),Quaternion.identity) as GameObject;
            trail.SetActive(false);	
        }
		
        
    }
    
     void On_Swipe(Gesture gesture){
        if(trail!=null){
            Vector3 touchPosition=gesture.position;
            addPosToList(touchPosition);
            // A swipe whose latest point is lower than its first is cancelled outright: the trail
            // is destroyed and the points are cleared, so the player must touch the ball again.
            if(mDrawPointList[mDrawPointList.Count-1].y<mDrawPointList[0].y){
                Destroy(trail);
                trail=null;
                mDrawPointList.Clear();
                return;
            }
            trail.transform.position=gesture.GetTouchToWordlPoint(Camera.main.transform.position.z-transform.position.z,false);
            if(mDrawPointList.Count>=1){
               
				// Once the swipe has risen more than mTimerTriggerY, a countdown starts. The shot
				// then fires even if the finger is held. This starts a new coroutine on every drag
				// event past the threshold; the checks in kickTheBall keep more than one kick from
				// happening. It is started by name so that the next swipe's start can stop it.
				if(mDrawPointList[mDrawPointList.Count-1].y-mDrawPointList[0].y>mTimerTriggerY){
					StartCoroutine("stopSwipe", touchPosition);
				}
			}
        }
    }
    
     /// <summary>
     /// Release either kicks, when the swipe has risen more than mTimerTriggerY, or discards the
     /// swipe; a downward swipe is cancelled as in On_Swipe.
     /// </summary>
     void On_SwipeEnd(Gesture gesture){
        if(trail!=null){
            Vector3 touchPosition=gesture.position;
            addPosToList(touchPosition);
            if(mDrawPointList[mDrawPointList.Count-1].y<mDrawPointList[0].y){
                Destroy(trail);
                trail=null;
                mDrawPointList.Clear();
                return;
                        
            }
            trail.transform.position=gesture.GetTouchToWordlPoint(Camera.main.transform.position.z-transform.position.z,false);
            if(mDrawPointList.Count>=1){
				if(mDrawPointList[mDrawPointList.Count-1].y-mDrawPointList[0].y>mTimerTriggerY){
					kickTheBall();
				}else{
					Destroy(trail);
					trail=null;
					mDrawPointList.Clear();
				}
			}
        }

		
    }
    
     /// <summary>
     /// Waits mCountdownSeconds of scaled time, then tries to kick; kickTheBall does nothing
     /// harmful if the kick already happened.
     /// </summary>
     IEnumerator stopSwipe(Vector3 position){
        
        yield return new WaitForSeconds(mCountdownSeconds);
		kickTheBall();
	}
	/// <summary>
	/// Called from swipe release and from the countdown. A kick needs enough rise, no earlier kick
	/// this turn and a live trail; every other case discards the swipe.
	/// </summary>
	void kickTheBall(){
		lock(mLockObject){
			if(mDrawPointList.Count>0){
               
				if(mDrawPointList[mDrawPointList.Count-1].y-mDrawPointList[0].y>mTimerTriggerY && !mBIsKicked ){
					
					if(trail!=null){
						// Converts the stored start time into the swipe duration, e.g. start 10.0
						// and now 10.25 give 0.25 seconds.
						mSwipeTime=Time.time-mSwipeTime;
						Destroy(trail);
						trail=null;
						// Input stops here for the rest of the turn; ResetAfterReplay subscribes
						// again before the next player kick.
						UnsubscribeEvent();
						kick(mDrawPointList,mSwipeTime,"PlayerKicker");
						drawLine(mDrawPointList,Color.blue);
						mBIsKicked=true;
					}
					
                }else{
                    // A call after the kick already fired lands here and clears only the raw
                    // points; mPointList, built synchronously inside kick, is left intact.
                    Destroy(trail);
                    trail=null;
                    mDrawPointList.Clear();
                }
			}else{
				Destroy(trail);
				trail=null;
				mDrawPointList.Clear();
			}
		}
		
	}
	/// <summary>
	/// Casts the camera ray through the screen point onto the plane facing +z through the goal
	/// post; Plane.Raycast returns false when the ray is parallel or the hit lies behind the
	/// camera, and then nothing is added.
	/// </summary>
	void addPosToList(Vector3 position){
		Ray ray;
		float distance;
		ray=Camera.main.ScreenPointToRay(position);
		
		if(new Plane(new Vector3(0,0,1),GoalPost.transform.position).Raycast(ray,out distance)){
			// Consecutive identical hits are skipped, so holding the finger still does not pad the
			// list.
			if(mDrawPointList.Count==0){
				mDrawPointList.Add(ray.GetPoint(distance));
			}else if(mDrawPointList[mDrawPointList.Count-1]!=ray.GetPoint(distance)){
					mDrawPointList.Add(ray.GetPoint(distance));
			}
		}
	}
	
	void FixedUpdate(){
    
        // Debug only: draws the ball's path for this step from the previous position.
        Debug.DrawLine(mTempPos,this.transform.position, Color.white,9999f,false);
        mTempPos=transform.position;
		
		// Free-kick keepers dive from here rather than at kick time. The check fires when the
		// horizontal distance to the goal is at most 0.3 times the current speed, e.g. at 30 units
		// per second within 9 units; it runs every physics step while that holds.
		if(bIsShot && GameProperties.playMode=="freekick" ){
			if(GameProperties.gameMode=="arcade"){
				if(GameProperties.locationType=="indoor"){
					float dx=transform.position.x-GoalPost.transform.position.x;
           			float dz=transform.position.z-GoalPost.transform.position.z;
					float hyp=Mathf.Sqrt(dx*dx+dz*dz);
					if(hyp<=0.3f*rigidbody.velocity.magnitude){
						// For long shots the keeper jumps to the ball's current height instead of
						// the aim height; the cutoff is 16 indoors and 55 in a stadium.
						if(mFirstBallDistance>=16){
                     		AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,transform.position.y);
							
						}else{
							AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,mPointForGK.y);
						}
						
						
					}
				}
			}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
				if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
					if(GameProperties.locationType=="indoor"){
						float dx=transform.position.x-GoalPost.transform.position.x;
           				float dz=transform.position.z-GoalPost.transform.position.z;
						float hyp=Mathf.Sqrt(dx*dx+dz*dz);
						if(hyp<=0.3f*rigidbody.velocity.magnitude){
							if(mFirstBallDistance>=16){
                     			AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,transform.position.y);
							}else{
								AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,mPointForGK.y);
							}
						}
	
					}else if (GameProperties.locationType=="stadium"){
						float dx=transform.position.x-GoalPost.transform.position.x;
           				float dz=transform.position.z-GoalPost.transform.position.z;
						float hyp=Mathf.Sqrt(dx*dx+dz*dz);
						if(hyp<=0.3f*rigidbody.velocity.magnitude){
							if(mFirstBallDistance>=55){
								AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,transform.position.y);
							}else{
								AIFreeKickGK.GetComponent<FreeKickGKScript>().Jump(mPointForGK.x,mPointForGK.y);
							}
						}			
					}
				}
			}
		}

		// Keeps the shot trail on the ball; it was created in the same coroutine step that set
		// bIsShot, so it exists here.
		if(bIsShot){
			mBallTrail.transform.position=this.transform.position;	
		}
	

        // Bending runs only between the kick and the first contact with anything.
        if (bIsShot && !bIsCollided){
	  
	        if(mPointList!=null && mListIndex<mPointList.Count){
    	    
        	    // Advances at most one path point per step, once the ball's z is at or below the
        	    // current target's z, so the path is followed in order of decreasing z.
        	    if(transform.position.z<=mPointList[mListIndex].z){
            	    mListIndex++;
        	    }
        	    // Steering stops once every point is passed or the z speed drops to the threshold
        	    // or below.
        	    if(mListIndex<mPointList.Count && Mathf.Abs(rigidbody.velocity.z)>mBendForceTreshold){
					
						
						// The x gap to the target is clamped to plus or minus mBendForceLimit and
						// then scaled. A gap of 0.02 adds 0.02 × 160.6 ≈ 3.2 to the x velocity; a
						// gap of 0.8 is clamped to 0.5 and adds about 80.3.
						mBendForce=mPointList[mListIndex].x-transform.position.x;
						if(mBendForce>mBendForceLimit){
							Debug.Log("LIMITED : "+mBendForce);
							mBendForce=mBendForceLimit;
						}else if (mBendForce<(mBendForceLimit*-1f)){
							Debug.Log("LIMITED : "+mBendForce);
							mBendForce=mBendForceLimit*-1f;
						}
            	        rigidbody.velocity=new Vector3(rigidbody.velocity.x+mBendForce*mBendForceFactor,rigidbody.velocity.y,rigidbody.velocity.z);
						
						Debug.DrawLine(transform.position,new Vector3(transform.position.x+mBendForce,transform.position.y,transform.position.z), Color.black,9999f,false);
        	            
        	      
				}else if(Mathf.Abs(rigidbody.velocity.z)<=mBendForceTreshold){
					Debug.Log("TRESHOLDED : "+Mathf.Abs(rigidbody.velocity.z));
				}

        	    
	        }
	        // Spin is applied for the whole flight, even after the path points run out.
	        rigidbody.AddRelativeTorque(rigidbody.velocity*mRotationFactor);
        }else if(bIsCollided && bCollidedWithNet){
			// After the ball hits the net, its speed is capped at 3, e.g. a speed of 12 gets
			// multiplier 0.25 and becomes 3, so the ball settles in the net instead of bouncing
			// out.
			if(rigidbody.velocity.magnitude>3f){
				Vector3 newVel=rigidbody.velocity;
				float multiplier=3f/rigidbody.velocity.magnitude;
				newVel.Scale(new Vector3(multiplier,multiplier,multiplier));
				rigidbody.velocity=newVel;
				
			}
			
		}
		// Before the shot, any velocity from other bodies is cancelled each step, so the ball
		// stays in place.
		if(!bIsShot && rigidbody.velocity!=Vector3.zero){
			rigidbody.velocity=Vector3.zero;
		}
    }
    
    /// <summary>
    /// Public so an AI kicker can shoot along a prepared path. It builds mPointList and the
    /// keeper's aim point synchronously, then leaves the timed part to KickCoroutine. mPointList
    /// must have been cleared by ResetBeforeTurnChange beforehand, because the curve is appended to
    /// it.
    /// </summary>
    public void kick(List<Vector3> pointList,float swipeTime,string KickerType){
		// The box collider, disabled for the flight, is enabled again only in
		// ResetBeforeTurnChange.
		GetComponent<BoxCollider>().enabled=false;
    	drawLine(pointList,Color.blue);
    	normalizePointList(pointList);
	    // Launch direction comes from the first quarter of the path: with 40 samples it spans
	    // index 0 to index 10; the integer division already floors.
	    Vector3 initialDirection=mPointList[Mathf.FloorToInt(mPointList.Count/4)]-mPointList[0];

        // Extends the initial direction in a straight line to the z of the path end. The result is
        // where the ball would go with no bend. It divides by initialDirection.z, so a zero z gives
        // Infinity or NaN.
        float projectedX=transform.position.x+initialDirection.x*((mPointList[mPointList.Count-1].z-mPointList[0].z)/initialDirection.z);
        float projectedY=transform.position.y+initialDirection.y*((mPointList[mPointList.Count-1].z-mPointList[0].z)/initialDirection.z);
        Debug.DrawLine(transform.position,new Vector3(projectedX,projectedY,mPointList[mPointList.Count-1].z),Color.magenta,9999f,false);
        Debug.DrawLine(transform.position,mPointList[Mathf.FloorToInt(mPointList.Count/4)],Color.green,9999f,false);
        //decide where to go
        mPointForGK=new Vector3(projectedX+(mPointList[mPointList.Count-1].x-projectedX)/2,projectedY+(mPointList[mPointList.Count-1].y-projectedY)/2,mPointList[mPointList.Count-1].z);
        Debug.DrawLine(mPointForGK,new Vector3(projectedX,projectedY,mPointList[mPointList.Count-1].z),Color.red,9999f,false);
        Debug.DrawLine(mPointForGK,mPointList[mPointList.Count-1],Color.blue,9999f,false);
        StartCoroutine(KickCoroutine(swipeTime,KickerType));
}

    /// <summary>
    /// Moves the swipe so it starts at the ball, then pulls it back toward the raw swipe a little
    /// more at each point, so it ends exactly where the finger ended on the goal plane. Example
    /// with 4 points and offset (2,0,0): every point is first shifted by -2 in x, then 0.5, 1, 1.5
    /// and 2 are added back, so the last point returns to its raw x.
    /// </summary>
    private void normalizePointList(List<Vector3> pointList){
        List<Vector3> preNormalizedList=new List<Vector3>();
        List<Vector3> fullNormalizedList=new List<Vector3>();
        float deltaX=pointList[0].x-transform.position.x;
        float deltaY=pointList[0].y-transform.position.y;
        float deltaZ=pointList[0].z-transform.position.z;
        for (int i=0;i<pointList.Count;i++){
            preNormalizedList.Add(new Vector3(pointList[i].x-deltaX,pointList[i].y-deltaY,pointList[i].z-deltaZ));
        }
        // Equals the start offset divided by the point count, because every point was shifted by
        // the same amount.
        mDelta=(pointList[pointList.Count-1]-preNormalizedList[preNormalizedList.Count-1])/preNormalizedList.Count;
        
        for(int i=0;i<preNormalizedList.Count;i++){
            fullNormalizedList.Add(new Vector3(preNormalizedList[i].x+(i+1)*mDelta.x,preNormalizedList[i].y+(i+1)*mDelta.y,preNormalizedList[i].z+(i+1)*mDelta.z));
        }
		drawLine(fullNormalizedList,Color.yellow);
        // Fills mPointList from the adjusted points; the temporary lists are only needed for this
        // call.
        calculateBezierCurve(fullNormalizedList);
        preNormalizedList.Clear();
        fullNormalizedList.Clear();
        mDelta=(mPointList[mPointList.Count-1]-mPointList[0])/mPointList.Count;
        drawLine(mPointList,Color.red);
    }
    
    /// <summary>
    /// Any contact after the shot ends bending. Each surface tag plays its sound once per turn,
    /// except field bounces, which re-arm when their clip ends.
    /// </summary>
    void OnCollisionEnter(Collision collision){
		if(bIsShot){
			bIsCollided=true;
		}
		if(collision.gameObject.tag=="GKCollider"){
			//play keeper sound
			if(!bGKSoundPlayed){
				bGKSoundPlayed=true;
				BallKeeperSound.audio.volume=GameProperties.SoundVolume;
				BallKeeperSound.audio.Play();
			}
		}else if(collision.gameObject.tag=="LeftAdPanelCollider"){
			if(!bLeftAdPanelSoundPlayed){
				bLeftAdPanelSoundPlayed=true;
				LeftAdPanelSound.audio.volume=GameProperties.SoundVolume;
				LeftAdPanelSound.audio.Play();
			}
		}
		else if(collision.gameObject.tag=="MidAdPanelCollider"){
			if(!bMidAdPanelSoundPlayed){
				Debug.Log("Mid AD");
				bMidAdPanelSoundPlayed=true;
				MidAdPanelSound.audio.volume=GameProperties.SoundVolume;
				MidAdPanelSound.audio.Play();
			}
		}else if(collision.gameObject.tag=="RightAdPanelCollider"){
			if(!bRightAdPanelSoundPlayed){
				bRightAdPanelSoundPlayed=true;
				RightAdPanelSound.audio.volume=GameProperties.SoundVolume;
				RightAdPanelSound.audio.Play();
			}
		}else if(collision.gameObject.tag=="field"){
			if(!bBallBounceSoundPlayed){
				bBallBounceSoundPlayed=true;
				BallBounceSound.audio.volume=GameProperties.SoundVolume;
				BallBounceSound.audio.Play();
				StartCoroutine(BallSoundCoroutine(BallBounceSound.audio));
			}
		}else if(collision.gameObject.tag=="BarCollider"){
			Debug.Log("Bar Collided");
			// bBallBarSoundPlayed also records that the bar was hit this turn; OnTriggerEnter
			// reads it to grant an arcade bonus ball.
			if(!bBallBarSoundPlayed){
				bBallBarSoundPlayed=true;
				GameObject selectedBarSound=ChooseBarSounds();
				selectedBarSound.audio.volume=GameProperties.SoundVolume;
				selectedBarSound.audio.Play();
			}
		}else if(collision.gameObject.tag=="BlockCollider"){
			if(!bBallBlockSoundPlayed){
				bBallBlockSoundPlayed=true;
				GameObject selectedBlockSound=ChooseBlockSounds();
				selectedBlockSound.audio.volume=GameProperties.SoundVolume;
				selectedBlockSound.audio.Play();
			}		
		}
	}
	
	/// <summary>
	/// Returns the ball to its pre-kick state: shot and sound flags, path data, trails and
	/// collider. It does not move the ball; the turn controllers do that afterward in
	/// ArrangeFieldAccordingToTurn.
	/// </summary>
	void ResetBeforeTurnChange(){
		Debug.Log("RESET BALL");
	    bIsShot=false;
	    bIsCollided=false;
		bCollidedWithNet=false;
		bIsShotSuccessful=false;
        mListIndex=0;
        mBendForce=0f;
		bNetSoundPlayed=false;
		bGKSoundPlayed=false;
		bLeftAdPanelSoundPlayed=false;
		bMidAdPanelSoundPlayed=false;
		bRightAdPanelSoundPlayed=false;
		bBallBarSoundPlayed=false;
		bBallBlockSoundPlayed=false;
		bGKShouldLookAtBall=true;
		bExtraLifeTaken=false;
        mBIsKicked = false;
		
		// The player's keeper is kept from diving while the field is rearranged;
		// EnableJumpCoroutine allows it again 0.5 seconds later.
		if(GameProperties.playMode=="freekick"){
			if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
				PlayerFreekickGK.GetComponent<FreeKickGKScript>().bShouldJump=false;
			}
		}else if(GameProperties.playMode=="penalty"){
			PlayerPenaltyGK.GetComponent<PenaltyGKScript>().bShouldJump=false;
		}
        //if it is not extrascore kick
        if(!bExtraScoreTaken)
        {
            // The multiplier survives only across consecutive kicks that each hit ExtraScore; a
            // kick without it drops the multiplier back to 1.
            mScoreMultiplier=1;
        }
        bExtraScoreTaken = false;
        Destroy(trail);
        trail = null;
        // Required before the next kick, because calculateBezierCurve only appends to this list.
        mPointList.Clear();
        mDrawPointList.Clear();
        Destroy(mBallTrail);
        mBallTrail=null;
        GetComponent<BoxCollider>().enabled = true;
		
	}
	
	/// <summary>
	/// The goal trigger marks success for MissTimer and EndTurn and is switched off so a ball
	/// rolling back through cannot count twice.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(bIsShot){
			bIsCollided=true;
		}
        if (other.name == "GoalTrigger"){
            bIsShotSuccessful = true;
			GoalTrigger.SetActive(false);
			if(GameProperties.playMode=="freekick"){
				if(GameProperties.gameMode=="arcade"){
					// Arcade bonus: a goal that came off the bar gives back a ball, but the count
					// never exceeds 4; e.g. 3 becomes 4, while 4 stays 4.
					if(bBallBarSoundPlayed){
						if(mArcadeScript.PlayerShotCounter<4){
							mArcadeScript.PlayerShotCounter+=1;
							mArcadeHudScript.updateBalls(true);						
						}
					}
					mArcadeScript.TotalGoals+=1;
					mArcadeScript.PlayerScore+=1;
					mArcadeHudScript.updateScore(mArcadeScript.PlayerScore);
					animateSpectators(mArcadeScript.mSpectators);
					mIndicatorController.showGoalIndicator();
				}else if(GameProperties.gameMode=="practice"){
						mIndicatorController.showGoalIndicator();
					
				}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
					// In match modes the crowd and goal indicator react only on the player's
					// kicking turn ("Ball"); goals against the player's keeper are handled in
					// MissTimer.
					if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
						animateSpectators(mFiveonFiveFreekickScript.mSpectators);
						mIndicatorController.showGoalIndicator();
					}

				}
			}else if (GameProperties.playMode=="penalty"){
				if (mFiveonFivePenaltyScript.CurrentTurn == "Ball"){
					animateSpectators(mFiveonFivePenaltyScript.mSpectators);
					mIndicatorController.showGoalIndicator();
				}
				
			}

			
        }else if(other.tag=="netCollider"){
			if(!bNetSoundPlayed){
				bNetSoundPlayed=true;
				GameObject selectedNetSound=ChooseNetSounds();
				selectedNetSound.audio.volume=GameProperties.SoundVolume;
				selectedNetSound.audio.Play();
			}
			// Net contact is recorded every time, but its sound plays once per turn; FixedUpdate
			// uses the flag to cap the ball's speed.
			bCollidedWithNet=true;
		}else if(other.name=="ExtraLife"){
			// Taken once per kick: plays the crack animation and fades every child except "sound"
			// to transparent white over one second.
			if(!bExtraLifeTaken){
				mExtraLifeSound.volume=GameProperties.SoundVolume;
				mExtraLifeSound.Play();
				bExtraLifeTaken=true;
				mExtraLifePowerup.GetComponent<Animator>().SetTrigger("crack");
				for(int i=0;i<mExtraLifePowerup.transform.GetChildCount();i++){
					GameObject child=mExtraLifePowerup.transform.GetChild(i).gameObject;
					if(child.name!="sound"){
						GoTweenConfig config=new GoTweenConfig();
						ColorTweenProperty color=new ColorTweenProperty("color",new Color(1,1,1,0),false);
						
						config.addTweenProperty(color);
						
						GoTween tween=new GoTween(child.renderer.material,1f,config);
						Go.addTween(tween);
					}
				}


	            // Adds a ball only below the cap of 4, reusing the same limit as the bar bonus.
	            if (mArcadeScript.PlayerShotCounter<4){
                    mIndicatorController.showScoreIndicator("EB");
                    mArcadeScript.PlayerShotCounter+=1;
	                mArcadeHudScript.updateBalls(true);
                    Debug.Log("Shots Increased To : " + mArcadeScript.PlayerShotCounter);
	            }

			}

		}else if(other.name=="ExtraScore"){
			// Taken once per kick; the flag also tells ResetBeforeTurnChange to keep the
			// multiplier for the next kick.
			if(!bExtraScoreTaken){
				mExtraScoreSound.volume=GameProperties.SoundVolume;
				mExtraScoreSound.Play();
				bExtraScoreTaken=true;
				mExtraScorePowerup.GetComponent<Animator>().SetTrigger("crack");
				for(int i=0;i<mExtraScorePowerup.transform.GetChildCount();i++){
					GameObject child=mExtraScorePowerup.transform.GetChild(i).gameObject;
					if(child.name!="sound"){
						GoTweenConfig config=new GoTweenConfig();
						ColorTweenProperty color=new ColorTweenProperty("color",new Color(1,1,1,0),false);
						config.addTweenProperty(color);
						Debug.Log(child.name);
						GoTween tween=new GoTween(child.renderer.material,1f,config);
						Go.addTween(tween);
					}
				}


	            // Scores the current multiplier, then shows the next one. Example: at 1 the score
	            // rises by 1, "x2" is shown and the multiplier becomes 2; at 4 the score rises by
	            // 4, "x5" is shown and the multiplier stays at 4.
	            mArcadeScript.PlayerScore += 1*mScoreMultiplier;
	            mArcadeHudScript.updateScore(mArcadeScript.PlayerScore);
                mIndicatorController.showScoreIndicator("x" + (mScoreMultiplier + 1));
	            if (mScoreMultiplier <4){
                    mScoreMultiplier += 1;
	                // Reaching 4 arms the one-time reward, so the next hit at 4 can give a ball.
	                if (mScoreMultiplier == 4){
                        bMaxScoreRewardGiven = false;
	                }
                }else{
	                // At the top multiplier a hit gives one extra ball, still capped at 4, and
	                // then no more until the multiplier drops and climbs back to 4.
	                if (!bMaxScoreRewardGiven && mArcadeScript.PlayerShotCounter < 4){
                        mArcadeScript.PlayerShotCounter += 1;
	                    mArcadeHudScript.updateBalls(true);
                        Debug.Log("Shots Increased To : " + mArcadeScript.PlayerShotCounter);
                        bMaxScoreRewardGiven = true;
                    }
                }
                Debug.Log("Score:" + mArcadeScript.PlayerScore);	
            }

		}
			

    }

    
    /// <summary>
    /// Only direct children named "SpectatorAnimation" are triggered, and each must have
    /// ClothAnimation and BodyAnimation children with Animators.
    /// </summary>
    void animateSpectators(GameObject Spectators){
		for (int i = 0; i < Spectators.transform.GetChildCount(); i++){
            GameObject child = Spectators.transform.GetChild(i).gameObject;
            if (child.name == "SpectatorAnimation"){
				child.transform.FindChild("ClothAnimation").GetComponent<Animator>().SetTrigger("StartAnimation");
                child.transform.FindChild("BodyAnimation").GetComponent<Animator>().SetTrigger("StartAnimation");
            }
        }
    }
    
    /// <summary>
    /// Cubic Bezier through the first and last points, using the points at one third and two thirds
    /// as control points. The divide by 3 is integer division first, e.g. 10 points give indices 0,
    /// 3, 6 and 9.
    /// </summary>
    private void calculateBezierCurve(List<Vector3> pointList){
        Vector3 p0,p1,p2,p3;
        p0=pointList[0];
        p1=pointList[Mathf.FloorToInt(pointList.Count/3*1)];
        p2=pointList[Mathf.FloorToInt(pointList.Count/3*2)];
        p3=pointList[pointList.Count-1];
        // Samples at steps of 0.025 while t is below 1, about 40 points, so the last sample lies
        // at or just before p3 rather than exactly on it.
        for(float t=0;t<1;t+=0.025f){
            float oneMinusT=1f-t;
            float tt=t*t;
            float oneMinusTT=oneMinusT*oneMinusT;
            float oneMinusTTT=oneMinusTT*oneMinusT;
            float ttt=tt*t;
            Vector3 result=oneMinusTTT*p0;
            result+=3*oneMinusTT*t*p1;
            result+=3*oneMinusT*tt*p2;
            result+=ttt*p3;
            mPointList.Add(result);
        }
        
    }
    
    /// <summary>
    /// Debug only: draws consecutive segments that stay visible for 9999 seconds.
    /// </summary>
    private void drawLine(List<Vector3> pointList,Color color){
        for(int i=1;i<pointList.Count;i++){
            Debug.DrawLine(pointList[i-1],pointList[i],color,9999f,false);
        }
    }
    
    /// <summary>
    /// Random.Range(1,4) with integers yields 1, 2 or 3, e.g. "Penalty_stadium_Happy2"; any other
    /// playMode returns an empty name.
    /// </summary>
    string ChooseGKEmoteAnimationName(string emotion){
        string retVal=String.Empty;
        if(GameProperties.playMode=="penalty"){
            retVal="Penalty_"+GameProperties.locationType+"_"+emotion+UnityEngine.Random.Range(1,4).ToString();
        }else if(GameProperties.playMode=="freekick"){
            retVal="Freekick_"+GameProperties.locationType+"_"+emotion+UnityEngine.Random.Range(1,4).ToString();
        }
        return retVal;
    }
    
    /// <summary>
    /// Produces names such as "Sad3", which the kicker animators receive as trigger names.
    /// </summary>
    string ChoosePlayerEmoteAnimationName(string emotion){
        return emotion+UnityEngine.Random.Range(1,4).ToString();
    }
    
    /// <summary>
    /// Waits longer for farther shots before judging the kick: 1 + (distance − 6) × seconds per
    /// meter. Indoors from 16 units this is 1 + 10 × 0.03 = 1.3 s; a stadium penalty from 11 units
    /// waits 1 + 5 × 0.12 = 1.6 s; stadium free kicks always wait 1 s. Below 6 units the wait drops
    /// under 1 s.
    /// </summary>
    IEnumerator MissTimer(){
        float distanceX=this.transform.position.x-GoalPost.transform.position.x;
        float distanceZ=this.transform.position.z-GoalPost.transform.position.z;
        float hypotenuse=Mathf.Sqrt((distanceX*distanceX)+(distanceZ*distanceZ));
        float secondPerMeter=0.03f;
        if(GameProperties.locationType=="stadium"){
            secondPerMeter=0.12f;
			if(GameProperties.playMode=="freekick"){
				secondPerMeter=0;
			}
        }
        float minimumDistance=6f;
        float delaySeconds=(hypotenuse-minimumDistance)*secondPerMeter;
        yield return new WaitForSeconds(1f+delaySeconds);
		// From here the kicker stops watching the ball while the reaction animations play.
		bGKShouldLookAtBall=false;
		if(GameProperties.playMode=="penalty"){
			// The outcome is read from bIsShotSuccessful, which only the goal trigger sets. On the
			// player's kicking turn ("Ball"), a miss plays the miss sound; on the other turn the
			// AI kicked, so a miss plays the goal sound and the player's keeper celebrates.
			if(!bIsShotSuccessful){
				if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
					MissSoundSource.volume=GameProperties.SoundVolume;
					MissSoundSource.Play();
	                mIndicatorController.showMissIndicator();
	                string AIGKAnimationName=ChooseGKEmoteAnimationName("Happy");
	                string PlayerKickerAnimationName=ChoosePlayerEmoteAnimationName("Sad");
					AIPenaltyGK.transform.Find(GameProperties.locationType+"_penaltyAIGK(Clone)").GetComponent<Animator>().SetTrigger(AIGKAnimationName);
					PlayerKickerAnimator.SetTrigger(PlayerKickerAnimationName);
				}else{
					GoalSoundSource.volume=GameProperties.SoundVolume;
					GoalSoundSource.Play();
					string PlayerGKAnimationName=ChooseGKEmoteAnimationName("Happy");
					string AIKickerAnimationName=ChoosePlayerEmoteAnimationName("Sad");
					PlayerPenaltyGK.transform.Find(GameProperties.locationType+"_penaltyPlayerGK(Clone)").GetComponent<Animator>().SetTrigger(PlayerGKAnimationName);
					AIKickerAnimator.SetTrigger(AIKickerAnimationName);
				}
			}else{
				if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
					GoalSoundSource.volume=GameProperties.SoundVolume;
					GoalSoundSource.Play();
					string AIGKAnimationName=ChooseGKEmoteAnimationName("Sad");
					string PlayerKickerAnimationName=ChoosePlayerEmoteAnimationName("Happy");
					AIPenaltyGK.transform.Find(GameProperties.locationType+"_penaltyAIGK(Clone)").GetComponent<Animator>().SetTrigger(AIGKAnimationName);
					PlayerKickerAnimator.SetTrigger(PlayerKickerAnimationName);
				}else{
					MissSoundSource.volume=GameProperties.SoundVolume;
					MissSoundSource.Play();
					string PlayerGKAnimationName=ChooseGKEmoteAnimationName("Sad");
					string AIKickerAnimationName=ChoosePlayerEmoteAnimationName("Happy");
					PlayerPenaltyGK.transform.Find(GameProperties.locationType+"_penaltyPlayerGK(Clone)").GetComponent<Animator>().SetTrigger(PlayerGKAnimationName);
					AIKickerAnimator.SetTrigger(AIKickerAnimationName);
				}
			}
		}else if(GameProperties.playMode=="freekick"){
			if(!bIsShotSuccessful){
				if(GameProperties.gameMode=="arcade"){
						MissSoundSource.volume=GameProperties.SoundVolume;
						MissSoundSource.Play();
	                    // A missed arcade shot costs a ball; when the count reaches 0,
	                    // ResetAfterReplay ends the game.
	                    mArcadeScript.PlayerShotCounter-=1;
	                    mArcadeHudScript.updateBalls(false);
						mIndicatorController.showMissIndicator();
				}else if(GameProperties.gameMode=="practice"){
					mIndicatorController.showMissIndicator();

				}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
					if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
						MissSoundSource.volume=GameProperties.SoundVolume;
						MissSoundSource.Play();
	                    string AIGKAnimationName=ChooseGKEmoteAnimationName("Happy");
	                    string PlayerKickerAnimationName=ChoosePlayerEmoteAnimationName("Sad");
						AIFreeKickGK.transform.Find(GameProperties.locationType+"_freekickAIGK(Clone)").GetComponent<Animator>().SetTrigger(AIGKAnimationName);
						PlayerKickerAnimator.SetTrigger(PlayerKickerAnimationName);
						mIndicatorController.showMissIndicator();
						// This branch alone pauses an extra half second before the turn ends.
						yield return new WaitForSeconds(0.5f);
					}else{
						GoalSoundSource.volume=GameProperties.SoundVolume;
						GoalSoundSource.Play();
						string PlayerGKAnimationName=ChooseGKEmoteAnimationName("Happy");
	                    string AIKickerAnimationName=ChoosePlayerEmoteAnimationName("Sad");
						PlayerFreekickGK.transform.Find(GameProperties.locationType+"_freekickPlayerGK(Clone)").GetComponent<Animator>().SetTrigger(PlayerGKAnimationName);
	                    AIKickerAnimator.SetTrigger(AIKickerAnimationName);
					}
				}

			}else{
				//scored
				if(GameProperties.gameMode=="arcade"){
						GoalSoundSource.volume=GameProperties.SoundVolume;
						GoalSoundSource.Play();
				}else if(GameProperties.gameMode=="practice"){

				}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
					if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
						GoalSoundSource.volume=GameProperties.SoundVolume;
						GoalSoundSource.Play();
						string AIGKAnimationName=ChooseGKEmoteAnimationName("Sad");
	                    string PlayerKickerAnimationName=ChoosePlayerEmoteAnimationName("Happy");
						AIFreeKickGK.transform.Find(GameProperties.locationType+"_freekickAIGK(Clone)").GetComponent<Animator>().SetTrigger(AIGKAnimationName);
						PlayerKickerAnimator.SetTrigger(PlayerKickerAnimationName);
					}else{
						MissSoundSource.volume=GameProperties.SoundVolume;
						MissSoundSource.Play();
						string PlayerGKAnimationName=ChooseGKEmoteAnimationName("Sad");
	                    string AIKickerAnimationName=ChoosePlayerEmoteAnimationName("Happy");
						PlayerFreekickGK.transform.Find(GameProperties.locationType+"_freekickPlayerGK(Clone)").GetComponent<Animator>().SetTrigger(PlayerGKAnimationName);
	                    AIKickerAnimator.SetTrigger(AIKickerAnimationName);
					}
				}
			}
		
		}
		// Activates the goal post's "BlockAfterMiss" child during the end-of-turn sequence;
		// EndTurn deactivates it again after its waits.
		GoalPost.transform.Find("BlockAfterMiss").gameObject.SetActive(true);
        StartCoroutine(EndTurn());
    }
    
    /// <summary>
    /// Scores the turn and hides the tutorial hands by moving them to the origin. The first
    /// updateScore argument is whether the kick scored; the second is whether it was the player's
    /// kicking turn.
    /// </summary>
    public IEnumerator EndTurn(){
		mKickerTutorialHand.transform.position=Vector3.zero;
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			mGKTutorialHand.transform.position=Vector3.zero;
		}
		if(GameProperties.playMode=="penalty"){
			if(!bIsShotSuccessful){
				if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
					 mHudScript.updateScore(false,true);
				}else{
                    mHudScript.updateScore(false,false);
				}
			}else{
				if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
                    mFiveonFivePenaltyScript.PlayerScore+=1;
                    mHudScript.updateScore(true,true);
				}else{
                    mFiveonFivePenaltyScript.AIScore+=1;
                    mHudScript.updateScore(true,false);
				}
			}
		}else if(GameProperties.playMode=="freekick"){
			if(!bIsShotSuccessful){
				if(GameProperties.gameMode=="arcade"){

				}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
		       		if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
						mHudScript.updateScore(false,true);
					}else{
						mHudScript.updateScore(false,false);
					}
				}else if(GameProperties.gameMode=="practice"){
				}
			}else{
				if(GameProperties.gameMode=="arcade"){
				}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
	            	if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
	                    mFiveonFiveFreekickScript.PlayerScore+=1;
	                    mHudScript.updateScore(true,true);
					}else{
                    	mFiveonFiveFreekickScript.AIScore+=1;
						mHudScript.updateScore(true,false);
					}
				}else if(GameProperties.gameMode=="practice"){
				}
			}
		}

	
		// Match modes wait 2.3 seconds in total before the replay, others 0.5.
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			yield return new WaitForSeconds(1.8f);
		}
		yield return new WaitForSeconds(0.5f);
		GoalPost.transform.Find("BlockAfterMiss").gameObject.SetActive(false);
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			// Ends the recording that KickCoroutine started, so the replay covers just this kick.
			EZReplayManager.get.stop();
		}
		if(GameProperties.playMode=="penalty"){
			// With both sides out of shots the score decides; when both counters are still zero
			// after CheckScoreAndDecideWinner, the end whistle plays with a 2-second pause.
			// Otherwise an early decision in CheckSpecialCasesAndDecideWinner triggers the
			// whistle. ResetAfterReplay repeats these checks to end the match.
			if(mFiveonFivePenaltyScript.AIShotCounter==0 && mFiveonFivePenaltyScript.PlayerShotCounter==0){
                mFiveonFivePenaltyScript.CheckScoreAndDecideWinner();
                if(mFiveonFivePenaltyScript.PlayerShotCounter==0 && mFiveonFivePenaltyScript.AIShotCounter==0){
				mFiveonFivePenaltyScript.WhistleEndSource.volume=GameProperties.SoundVolume;
					mFiveonFivePenaltyScript.WhistleEndSource.Play();
					yield return new WaitForSeconds(2f);
                }
			}else{
                bool bWinnerPicked=mFiveonFivePenaltyScript.CheckSpecialCasesAndDecideWinner();
                if(bWinnerPicked){
				mFiveonFivePenaltyScript.WhistleEndSource.volume=GameProperties.SoundVolume;
					mFiveonFivePenaltyScript.WhistleEndSource.Play();
					yield return new WaitForSeconds(2f);
                }
			}

		}else if(GameProperties.playMode=="freekick"){
			if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){

				if(mFiveonFiveFreekickScript.AIShotCounter==0 && mFiveonFiveFreekickScript.PlayerShotCounter==0){
					mFiveonFiveFreekickScript.CheckScoreAndDecideWinner();
		                if(mFiveonFiveFreekickScript.PlayerShotCounter==0 && mFiveonFiveFreekickScript.AIShotCounter==0){
						mFiveonFiveFreekickScript.WhistleEndSource.volume=GameProperties.SoundVolume;
							mFiveonFiveFreekickScript.WhistleEndSource.Play();
						yield return new WaitForSeconds(2f);
		                }
				}else{
		            bool bWinnerPicked=mFiveonFiveFreekickScript.CheckSpecialCasesAndDecideWinner();
		            if(bWinnerPicked){
						mFiveonFiveFreekickScript.WhistleEndSource.volume=GameProperties.SoundVolume;
						mFiveonFiveFreekickScript.WhistleEndSource.Play();
						yield return new WaitForSeconds(2f);
		            }
				}
			}
		}
		
	    StartCoroutine(PlayReplay());
    }
    
    
    /// <summary>
    /// Arcade hands the reset to its own controller, practice resets at once, and the remaining
    /// modes play the recorded replay at 0.65 times the current time scale.
    /// </summary>
    IEnumerator PlayReplay(){
	    if(GameProperties.playMode=="freekick"){
	        if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
	            if(mFiveonFiveFreekickScript.CurrentTurn=="GK"){
	                mFiveonFiveFreekickScript.ChangeShadersOfObjects(true);
	            }
	        }
	    }
		yield return new WaitForSeconds(0.0f);
		if(GameProperties.gameMode=="arcade"){
			mArcadeScript.WaitForResetAfterReplay();
			
		}else if(GameProperties.gameMode=="practice"){
			ResetAfterReplay();
			
		}else{
			EZReplayManager.get.play(0, true, false, false);
		    // Multiplies instead of assigning, so it combines with any scaling already in effect.
		    Time.timeScale *= 0.65f;
		}
	}

    /// <summary>
    /// Either ends the match or game, unsubscribing input so no more swipes are taken, or resets
    /// the ball and swaps turns.
    /// </summary>
    public void ResetAfterReplay(){
        if(GameProperties.playMode=="penalty"){
			if(mFiveonFivePenaltyScript.AIShotCounter==0 && mFiveonFivePenaltyScript.PlayerShotCounter==0){
                mFiveonFivePenaltyScript.CheckScoreAndDecideWinner();
                if(mFiveonFivePenaltyScript.PlayerShotCounter==0 && mFiveonFivePenaltyScript.AIShotCounter==0){
                    mFiveonFivePenaltyScript.EnterCutSceneMatchEnded();
                    UnsubscribeEvent();
                    return;
                }
			}else{
                bool bWinnerPicked=mFiveonFivePenaltyScript.CheckSpecialCasesAndDecideWinner();
                if(bWinnerPicked){
                    mFiveonFivePenaltyScript.EnterCutSceneMatchEnded();
                    UnsubscribeEvent();
                    return;
                }
			}
			// After the player's kick the next turn is the AI's, so input is not resubscribed;
			// after the AI's kick, input is subscribed again for the player's turn.
			if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
				ResetBeforeTurnChange();
				mFiveonFivePenaltyScript.ArrangeFieldAccordingToTurn("GK");

			}else{
				SubscribeEvent();
				ResetBeforeTurnChange();
				mFiveonFivePenaltyScript.ArrangeFieldAccordingToTurn("Ball");
			}
			
		}else if(GameProperties.playMode=="freekick"){
			if(GameProperties.gameMode=="arcade"){
				// The arcade ends when no balls remain; the count only falls through misses in
				// MissTimer.
				if(mArcadeScript.PlayerShotCounter==0){
					mArcadeScript.finishGame();
					UnsubscribeEvent();
					return;
				}
				if(mArcadeScript.DecideIfDifficultyShouldBeIncreased()){
					mArcadeScript.IncreaseDifficulty();
				}
				SubscribeEvent();
				ResetBeforeTurnChange();
				mArcadeScript.ArrangeFieldAccordingToTurn();
			}else if(GameProperties.gameMode=="practice"){
				SubscribeEvent();
				ResetBeforeTurnChange();
				mPracticeScript.ArrangeFieldAccordingToTurn();
			}else{
                if(mFiveonFiveFreekickScript.AIShotCounter==0 && mFiveonFiveFreekickScript.PlayerShotCounter==0){
                    mFiveonFiveFreekickScript.CheckScoreAndDecideWinner();
                    if(mFiveonFiveFreekickScript.PlayerShotCounter==0 && mFiveonFiveFreekickScript.AIShotCounter==0){
                        mFiveonFiveFreekickScript.EnterCutSceneMatchEnded();
                        UnsubscribeEvent();
                        return;
                    }
				}else{
                    bool bWinnerPicked=mFiveonFiveFreekickScript.CheckSpecialCasesAndDecideWinner();
                    if(bWinnerPicked){
                        mFiveonFiveFreekickScript.EnterCutSceneMatchEnded();
                        UnsubscribeEvent();
                        return;
                    }
				}


                if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
                    ResetBeforeTurnChange();
                    mFiveonFiveFreekickScript.ArrangeFieldAccordingToTurn("GK");
                }else{
                    SubscribeEvent();
                    ResetBeforeTurnChange();
                    mFiveonFiveFreekickScript.ArrangeFieldAccordingToTurn("Ball");
                }
			
			}
			
		}
		
		// Runs on every path that did not end the match.
		StartCoroutine(EnableJumpCoroutine());
    }
    
    /// <summary>
    /// After half a second of scaled time, lets the player's keeper dive again;
    /// ResetBeforeTurnChange disabled it.
    /// </summary>
    IEnumerator EnableJumpCoroutine(){
		yield return new WaitForSeconds(0.5f);
        if(GameProperties.playMode=="freekick"){
            if(GameProperties.gameMode=="5on5" || GameProperties.gameMode=="tournament"){
                PlayerFreekickGK.GetComponent<FreeKickGKScript>().bShouldJump=true;
                yield break;
            }
        }
        if(GameProperties.playMode=="penalty"){
            PlayerPenaltyGK.GetComponent<PenaltyGKScript>().bShouldJump=true;
        }
			yield break;
    }
	
    string DecideKickAnimation(Vector2 KickPoint){
        string animationTrigger=String.Empty;
        animationTrigger="KickerPack"+mKickerAnimationPackNumber+"_";
        int animationCount=mKickerAnimationPackDictionary[mKickerAnimationPackNumber];
        int selectedAnimation=UnityEngine.Random.Range(0,animationCount);
        animationTrigger+=(selectedAnimation+1).ToString()+"_";
        if(KickPoint.y>=GoalPost.renderer.bounds.center.y){
            animationTrigger+="Up_";
        }else{
            animationTrigger+="Down_";
        }
        return animationTrigger;
    }
	
    /// <summary>
    /// A trigger is set only when the kicker's base layer is in ShooterIdle, so a kicker already
    /// mid-animation is not triggered again.
    /// </summary>
    void PlayKickAnimation(Vector2 KickPoint,string KickerType=""){
			if(KickerType=="PlayerKicker"){
				if (PlayerKickerAnimator!=null){
		            AnimatorStateInfo currentBaseState = PlayerKickerAnimator.GetCurrentAnimatorStateInfo(0);
		            if(currentBaseState.nameHash==Animator.StringToHash("Base Layer.ShooterIdle")){
		                string animationTrigger=string.Empty;
						// Penalties always use the right-foot shot; free kicks pick the side from
						// the sign of PlayerKicker's x, with 0 counting as right.
						if(GameProperties.playMode=="penalty")
		                animationTrigger+="RightShoot";
						else if(GameProperties.playMode=="freekick"){
							if(PlayerKicker.transform.position.x>=0)
								animationTrigger+="RightShoot";
							else
								animationTrigger+="LeftShoot";
						}
		                PlayerKickerAnimator.SetTrigger(animationTrigger);
		            }
		        }
			}else if(KickerType=="AIKicker"){
				if(AIKickerAnimator!=null){
		            AnimatorStateInfo currentBaseState = AIKickerAnimator.GetCurrentAnimatorStateInfo(0);
		            if(currentBaseState.nameHash==Animator.StringToHash("Base Layer.ShooterIdle")){
		                string animationTrigger=string.Empty;
						if(GameProperties.playMode=="penalty")
		                	animationTrigger+="RightShoot";
						else if(GameProperties.playMode=="freekick"){
							if(PlayerKicker.transform.position.x>=0)
								animationTrigger+="RightShoot";
							else
								animationTrigger+="LeftShoot";
						}
		                AIKickerAnimator.SetTrigger(animationTrigger);
		            }
		        }
			}
    }
	
	/// <summary>
	/// A block that did not jump is sent back to idle 1.5 seconds after the kick animation starts.
	/// </summary>
	IEnumerator BlockIdleCoroutine(GameObject block){
		yield return new WaitForSeconds(1.5f);
		block.GetComponent<Animator>().SetTrigger("idleAfterJump");
	}
	
    /// <summary>
    /// Timeline in scaled time: hands are set, after 0.2 s the kick animation starts, after 0.35 s
    /// more the blocks react and match recording restarts, and after 0.5 s more the force is
    /// applied. The ball therefore moves 1.05 s after the kick.
    /// </summary>
    IEnumerator KickCoroutine(float swipeTime,string KickerType){
		float tutorialHandY;
		// Caps the hand below the goal's top, e.g. with the goal top at 2.4 and an aim at 3.0 the
		// hand goes to 2.0.
		if(mPointForGK.y>=GoalPost.renderer.bounds.max.y){
			tutorialHandY=GoalPost.renderer.bounds.max.y-0.4f;
		}else{
			tutorialHandY=mPointForGK.y;
		}
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			if(GameProperties.playMode=="freekick" ){
				// On the AI's kicking turn with tips enabled, the keeper hand shows where to dive;
				// otherwise the kicker tutorial is stopped and hidden.
				if(mFiveonFiveFreekickScript.CurrentTurn=="GK" && PlayerPrefs.GetString("GameTips")=="on"){
					mGKTutorialHand.transform.position=new Vector3(mPointForGK.x,tutorialHandY,-60f);
				}else{
					mFiveonFiveFreekickScript.StopCoroutine("TutorialHandAnimation");
					mKickerTutorialHand.transform.position=Vector3.zero;
				}
			}else if(GameProperties.playMode=="penalty"){
				if(mFiveonFivePenaltyScript.CurrentTurn=="GK" && PlayerPrefs.GetString("GameTips")=="on"){
					mGKTutorialHand.transform.position=new Vector3(mPointForGK.x,tutorialHandY,-60f);
				}else{
					mFiveonFivePenaltyScript.StopCoroutine("TutorialHandAnimation");
					mKickerTutorialHand.transform.position=Vector3.zero;
				}
			}
		}else if(GameProperties.gameMode=="arcade"){
			mArcadeScript.StopCoroutine("TutorialHandAnimation");
			mKickerTutorialHand.transform.position=Vector3.zero;
		}else if(GameProperties.gameMode=="practice"){
			mPracticeScript.StopCoroutine("TutorialHandAnimation");
			mKickerTutorialHand.transform.position=Vector3.zero;
		}
		yield return new WaitForSeconds(0.2f);
		PlayKickAnimation(new Vector2(mPointForGK.x,mPointForGK.y),KickerType);
		yield return new WaitForSeconds(0.35f);

		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			if(GameProperties.playMode=="freekick"){
				foreach(GameObject block in mFiveonFiveFreekickScript.BlockList){
					// Each block independently has a one-in-two chance to jump.
					int coinFlip=UnityEngine.Random.Range(0,2);
					if(coinFlip==0){
						block.GetComponent<Block>().BlockJump();
					}else{
						StartCoroutine(BlockIdleCoroutine(block));
					}
				}
			}
		}else if(GameProperties.gameMode=="arcade"){
			if(GameProperties.playMode=="freekick"){
				foreach(GameObject block in mArcadeScript.BlockList){
					int coinFlip=UnityEngine.Random.Range(0,2);
					if(coinFlip==0){
						block.GetComponent<Block>().BlockJump();
					}else{
						StartCoroutine(BlockIdleCoroutine(block));
					}
				}
			}

		}
		
		if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			
			EZReplayManager.get.stop();
			EZReplayManager.get.record();

		}
		
		yield return new WaitForSeconds(0.5f);
		GameObject kickSound=ChooseKickSound();
		kickSound.audio.volume=GameProperties.SoundVolume;
		kickSound.audio.Play();
		// Same quarter-path direction as kick's initial direction, so the launch matches the
		// straight-line projection used for the keeper.
		Vector3 kickForce=mPointList[Mathf.FloorToInt(mPointList.Count/4)]-mPointList[0];
		
		float xDistance=this.transform.position.x-GoalPost.transform.position.x;
		float zDistance=this.transform.position.z-GoalPost.transform.position.z;
		// Recorded at launch, before the ball moves; FixedUpdate compares it with 16 or 55.
		mFirstBallDistance=Mathf.Sqrt((xDistance*xDistance)+(zDistance*zDistance));
		if(GameProperties.gameMode=="arcade"){
			if(GameProperties.playMode=="freekick"){
				mArcadeScript.TotalShots+=1;
			}
		}else if(GameProperties.gameMode=="practice"){
			if(GameProperties.playMode=="freekick"){
				mPracticeScript.TotalShots+=1;
			}
		}else if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
			if(GameProperties.playMode=="penalty"){
				if(mFiveonFivePenaltyScript.CurrentTurn=="Ball"){
					mFiveonFivePenaltyScript.TotalShots+=1;
					mFiveonFivePenaltyScript.PlayerShotCounter-=1;
					// Penalty keepers dive at kick time toward the aim point; free-kick keepers
					// dive later from FixedUpdate.
					AIPenaltyGK.GetComponent<PenaltyGKScript>().Jump(mPointForGK.x,mPointForGK.y);
				}
			}else if (GameProperties.playMode=="freekick"){
				if(mFiveonFiveFreekickScript.CurrentTurn=="Ball"){
					mFiveonFiveFreekickScript.TotalShots+=1;
					mFiveonFiveFreekickScript.PlayerShotCounter-=1;
				}
			}

		}

        // Dividing by the swipe duration makes faster swipes stronger: a (1,2,8) direction over
        // 0.2 seconds becomes (5,10,40), about 41.5 long, which lies between the default 20 and 50
        // limits.
        kickForce/=swipeTime;
        kickForce.y=kickForce.y*mYMultiplier;
        
        
        
        // Scaling keeps the direction and clamps only the length, e.g. a length of 10 is doubled
        // to 20 and a length of 100 is halved to 50.
        if(kickForce.magnitude>mForceMagnitudeMaxLimit){
            float scaleVal=mForceMagnitudeMaxLimit/kickForce.magnitude;
            kickForce.Scale(new Vector3(scaleVal,scaleVal,scaleVal));
        }else if(kickForce.magnitude<mForceMagnitudeMinLimit){
            float scaleVal=mForceMagnitudeMinLimit/kickForce.magnitude;
            kickForce.Scale(new Vector3(scaleVal,scaleVal,scaleVal));
            
        }
    	// The clamped vector times mForceFactor is applied once; after that the ball moves under
    	// physics plus the bending in FixedUpdate.
    	rigidbody.AddForce(kickForce*mForceFactor);
    	bIsShot=true;
    	StartCoroutine(MissTimer());
		// On the AI's kicking turns time is slowed briefly so the player can react with their
		// keeper.
		if(GameProperties.playMode=="penalty"){
			if(mFiveonFivePenaltyScript.CurrentTurn=="GK")
		    	slowTime();
		}else if(GameProperties.playMode=="freekick"){
			if(GameProperties.gameMode=="5on5"||GameProperties.gameMode=="tournament"){
		    	if(mFiveonFiveFreekickScript.CurrentTurn=="GK")
			    	slowTime();
			}
		}

		mBallTrail=Instantiate(Resources.Load("Trail"),this.transform.position,Quaternion.identity) as GameObject;
	}
	
	/// <summary>
	/// Divides rather than assigns, so this nests with other scaling; resetTime multiplies by the
	/// same factor to undo exactly this step.
	/// </summary>
	void slowTime(){
		Time.timeScale /= 4f;
	    StartCoroutine(resetTime());
	}
	
	/// <summary>
	/// The wait runs in scaled time, so at a quarter of the speed 0.1 seconds lasts about 0.4 real
	/// seconds.
	/// </summary>
	IEnumerator resetTime(){
	    yield return new WaitForSeconds(0.1f);
	    Time.timeScale *= 4f;
	}

}
