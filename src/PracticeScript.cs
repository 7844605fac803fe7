/*
 * Runs a practice free-kick scene. Awake pauses the shared background music and OnDestroy resumes
 * it. Start loads the environment, goal post, kicker and ball, builds the lists of field regions a
 * ball may be placed in, and sets up the first kick. Each kick goes through
 * ArrangeFieldAccordingToTurn, which resets kicker and ball; InitializeFreekickField then picks a
 * region at random, drops the ball in it and places the ball camera and kicker relative to ball
 * and goal post. The camera placement also supplies the last keyframe of a generated intro camera
 * animation, so the field must be arranged before playIntroAnimation runs.
 * CheckIfBallCameraIsBehindAdvertisementBoards masks an object that blocks the camera's view of
 * the ball, and the next ArrangeFieldAccordingToTurn restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PracticeScript : MonoBehaviour {
	
	
	GameObject HalfField;
	GameObject PenaltyArea;
	GameObject GoalPost;
	GameObject GoalTrigger;
	GameObject Environment;
	ResourceLoaderScript resourceLoaderScript;
	CustomizerScript customizerScript;
	BallController BallScript;
	public GameObject BallTriggerForFK;
	public Camera ballCamera;
	public GameObject PlayerKicker;
	public GameObject Ball;
	public GameObject MatchPausePanel;
	public int TotalShots;
	
	FieldRegion ActiveFootballFieldRegion;
	/// <summary>
	/// Where the ball was placed for the current kick; ResetBallOnSwitch puts it back here. Until
	/// the first placement it is the zero vector.
	/// </summary>
	Vector3 InitialBallPosition;
	/// <summary>
	/// Kicker pose saved at the end of PlaceKickerAccordingToBallAndGoalPost and reapplied at the
	/// start of ArrangeFieldAccordingToTurn.
	/// </summary>
	Vector3 InitialPlayerKickerPosition;
	Quaternion InitialPlayerKickerRotation;
	GameObject MaskedObject; // Gameobject that gets collider and layer disabled for ballcamera collision
	
	// Stadium distance constants
	float StadiumBallDistanceToBallCameraHypotenuse = 20f; // Hypotenuse of ball - ball camera distance
	float StadiumBallDistanceToGoalPostCameraHypotenuse = 12f; 
	float StadiumKickerDistanceToCameraHypotenuse = 1.7f;
	
	// Indoor distance constants
	float IndoorBallDistanceToBallCameraHypotenuse = 10f; // Hypotenuse of ball - ball camera distance
	float IndoorBallDistanceToGoalPostCameraHypotenuse = 8f; 
	float IndoorKickerDistanceToCameraHypotenuse = 1.4f;
	
	// Outdoor distance constants
	float OutdoorBallDistanceToBallCameraHypotenuse = 20f; // Hypotenuse of ball - ball camera distance
	float OutdoorBallDistanceToGoalPostCameraHypotenuse = 12f; 
	float OutdoorKickerDistanceToCameraHypotenuse = 3f;
	
	// Difficulty constants
	public float CurrentDifficultyLevel = 3;
	
	// Ball Trigger for FK constants
	float BallTriggerForFKOffsetZ = 1f;
	
	// Indoor barrage
	float IndoorBarrageMinZDistance = 3f;
	float IndoorBarrageMaxZDistance = 5f;
	
	// Player height strings
	string PlayerKickerHeight;
	/// <summary>
	/// Keys into RegionContainer.mRegionDictionary for the indoor and outdoor region sets; assigned
	/// in Start before the lists are populated.
	/// </summary>
	string IndoorIndex;
	string OutdoorIndex;
	
	// Region lists
	float HighProbabilityNumber = 0.4f;
	/// <summary>
	/// Chance that ChooseFootballFieldRegion draws from a high-probability list: a draw below 0.4
	/// picks that list, otherwise the low one. Each list is then sampled uniformly, so in the
	/// stadium the 8 high regions get 5% each and the 16 low regions 3.75% each.
	/// </summary>
	List<FieldRegion> HighProbabilityFootballFieldRegionList = new List<FieldRegion>();
	List<FieldRegion> LowProbabilityFootballFieldRegionList = new List<FieldRegion>();
	List<FieldRegion> HighProbabilityIndoorRegionList = new List<FieldRegion>();
	List<FieldRegion> LowProbabilityIndoorRegionList = new List<FieldRegion>();
	List<FieldRegion> HighProbabilityOutdoorRegionList = new List<FieldRegion>();
	List<FieldRegion> LowProbabilityOutdoorRegionList = new List<FieldRegion>();
	
	// Intro animation vars
	Vector3 finalBallCamPosition;
	/// <summary>
	/// Together with finalBallCamPosition, written by PlaceBallCameraAccordingToBallAndGoalPost and
	/// used as the 7-second keyframe of the intro, so the intro ends exactly on the camera pose for
	/// the current kick.
	/// </summary>
	Quaternion finalBallCamRotation;
	public Animation ballCameraAnimation;
	public GameObject mKickerTutorialHand;
	
	public UIButton mIntroAnimationSkipButton;
	//Audios musics...
	public GameObject WhistleStartSound;
	public AudioSource WhistleStartSource;
	
	public GameObject WhistleEnd;
	AudioSource WhistleEndSource;
	
	public GameObject MatchWinSound;
	public GameObject MatchLooseSound;
	
	public AudioSource mStaticSound;
	public GameObject UIRoot;
	
	/// <summary>
	/// Static, so it outlives this scene instance: found once by the Music tag and reused by later
	/// instances of this script.
	/// </summary>
	static AudioSource music;
	/// <summary>
	/// Resumes the background music that Awake stopped, when this scene object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if (music!=null)
		{
			music.Play();	
		}
	}
	/// <summary>
	/// Stops the background music for the duration of the scene. The tag lookup only runs while no
	/// AudioSource is cached; if no object carries the tag, music stays null and both Awake and
	/// OnDestroy do nothing.
	/// </summary>
	private void Awake()
	{
		if(music==null)
		{

			GameObject MusicGO=GameObject.FindGameObjectWithTag("Music");
			if(MusicGO!=null)
			{
				music=MusicGO.GetComponent<AudioSource>();
				music.Stop();
			}
		}
		else
		{
			music.Stop();
		}
	}
	/// <summary>
	/// Order matters here: the component references must exist before loading, GoalPost must be
	/// loaded before GoalTrigger is looked up under it, HalfField must be set before the stadium
	/// regions are built from its bounds, and the field must be arranged before the intro animation
	/// reads the final camera pose.
	/// </summary>
	void Start () {
		GA.API.Design.NewEvent("EnterScene:" + GameProperties.gameMode + ":" + GameProperties.playMode);
		Handheld.StopActivityIndicator();
		
		// Ambient sound plays at half the global sound volume.
		mStaticSound.volume=GameProperties.SoundVolume/2;
		mStaticSound.Play();
		 WhistleStartSource=WhistleStartSound.GetComponent<AudioSource>();
		 WhistleEndSource=WhistleEnd.GetComponent<AudioSource>();
		
		IndoorIndex="futsalBigField";
		OutdoorIndex="futsalLittleField";
		
		InitScripts();
		
		// Load environment
		Environment=resourceLoaderScript.loadEnvironment();
		
		// Load goal post
		GoalPost=resourceLoaderScript.loadGoalPost();
		
		// Load character prefabs
		PlayerKickerHeight="85";
		// Loads the kicker prefab for height "85"; ArrangeFieldAccordingToTurn later finds its
		// clone by a name built from this same string.
		customizerScript.LoadCharacterPrefabs(PlayerKickerHeight,"PlayerKicker");
		BallScript.PlayerHeight=PlayerKickerHeight;
		
		GoalTrigger=GoalPost.transform.FindChild ("GoalTrigger").gameObject;


		customizerScript.LoadBallMaterials();
		
		// Get environment locations
		if(GameProperties.locationType=="stadium") {
			// Only the stadium path looks up these children; indoor and outdoor take their regions
			// from RegionContainer instead, so HalfField stays null there.
			HalfField=Environment.transform.FindChild ("halfField").gameObject;
			PenaltyArea=Environment.transform.FindChild ("penaltyArea").gameObject;
		}
		
		
		BallScript.InitGameObjects(GoalPost, GoalTrigger);
		
		// Populate region lists
		PopulateFootballFieldRegionLists();
		
		// On this first call the saved kicker pose and ball position are still zero vectors, so
		// the reset inside only matters for later turns; the real placement comes from
		// InitializeFreekickField.
		ArrangeFieldAccordingToTurn();
		
		
		
		// Disable BallCamera
		ballCamera.enabled=false;
		
		// Play intro animation
		playIntroAnimation();
		
		// Counts sessions only while the tip button has not been clicked (a missing key reads as
		// 0). On the tenth counted session or any later one, tips are switched off if they were
		// on. Example: PlayCount 9 becomes 10, so a GameTips value of "on" becomes "off".
		if(PlayerPrefs.GetInt("IsTipButtonClicked") == 0){
			int count = PlayerPrefs.GetInt("PlayCount");
			count++;
			if(count >= 10 && PlayerPrefs.GetString("GameTips") == "on"){
				PlayerPrefs.SetString("GameTips", "off");
			}
			PlayerPrefs.SetInt("PlayCount",count);
		}
	}
	void Update() {
		// The Android back key toggles pause: if the pause panel is showing, time resumes and the
		// panel hides; otherwise onPauseClicked freezes time.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape)) {
			if (MatchPausePanel.activeInHierarchy) {
				Time.timeScale = 1f;
				MatchPausePanel.SetActive (false);
				
			}
			else {
				onPauseClicked ();
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the "Intro" clip on each call: curves are cleared, then camera position, rotation
	/// and field of view are keyed at 0, 3, 5 and 7 seconds. The first three keys are fixed, and
	/// the 7-second key comes from finalBallCamPosition and finalBallCamRotation, so the flight
	/// ends on the pose computed for the current ball. An empty path targets the object holding the
	/// Animation component.
	/// </summary>
	void playIntroAnimation()
	{
		ballCameraAnimation.GetClip ("Intro").ClearCurves ();
		
		Keyframe[] keyframes;
		
		// Position X
		keyframes = new Keyframe[]{
			new Keyframe(0f, 12.7f),
			new Keyframe(3.00f, 0.16f),
			new Keyframe(5.00f, 0f),
			new Keyframe(7.00f, finalBallCamPosition.x),
		};
		AnimationCurve curvePositionX = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localPosition.x", curvePositionX);
		
		
		
		// Position Y
		keyframes = new Keyframe[]{
			new Keyframe(0f, 1.7f),
			new Keyframe(3.00f,4.7f),
			new Keyframe(5.00f, 5.9f),
			new Keyframe(7.00f, finalBallCamPosition.y),
		};
		AnimationCurve curvePositionY = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localPosition.y", curvePositionY);
		
		// Position Z
		keyframes = new Keyframe[]{
			new Keyframe(0f, -39f),
			new Keyframe(3.00f, -39f),
			new Keyframe(5.00f, -18.6f),
			new Keyframe(7.00f, finalBallCamPosition.z),
		};
		AnimationCurve curvePositionZ = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localPosition.z", curvePositionZ);
		
		
		
		
		// Rotation X
		Quaternion initialRotation=Quaternion.Euler(0.1f, 270f, 0f);
		Quaternion middleRotation1=Quaternion.Euler(0f, 270f, 0f);
		Quaternion middleRotation2=Quaternion.Euler(3.4f, 180, 1.5f);
		Quaternion finalRotation = Quaternion.Euler(5.55f, 176.92f, 0);
		
		// Rotation is keyed per quaternion component x, y, z and w, each curve reading the same
		// component of the start, middle and final rotations.
		keyframes = new Keyframe[]{
			new Keyframe(0f, initialRotation.x),
			new Keyframe(3.00f, middleRotation1.x),
			new Keyframe(5.00f, middleRotation2.x),
			new Keyframe(7.00f, finalBallCamRotation.x),
		};
		AnimationCurve curveRotationX = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localRotation.x", curveRotationX);
		
		// Rotation Y
		keyframes = new Keyframe[]{
			new Keyframe(0f, initialRotation.y),
			new Keyframe(3.00f, middleRotation1.y),
			new Keyframe(5.00f, middleRotation2.y),
			new Keyframe(7.00f, finalBallCamRotation.y),
		};
		AnimationCurve curveRotationY = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localRotation.y", curveRotationY);
		
		// Rotation Z
		keyframes = new Keyframe[]{
			new Keyframe(0f, initialRotation.z),
			new Keyframe(3.00f, middleRotation1.z),
			new Keyframe(5.00f, middleRotation2.z),
			new Keyframe(7.00f, finalBallCamRotation.z),
		};
		AnimationCurve curveRotationZ= new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localRotation.z", curveRotationZ);
		// Rotation W
		keyframes = new Keyframe[]{
			new Keyframe(0f, initialRotation.w),
			new Keyframe(3.00f, middleRotation1.w),
			new Keyframe(5.00f, middleRotation2.w),
			new Keyframe(7.00f, finalBallCamRotation.w),
		};
		AnimationCurve curveRotationW= new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Transform), "localRotation.w", curveRotationW);
		
		
		
		// Field of view
		keyframes = new Keyframe[]{
			new Keyframe(0, 55f),
			new Keyframe(3.00f, 55f),
			new Keyframe(5.00f, 55f),
			new Keyframe(7.00f, 24.5f),
		};
		AnimationCurve curveFieldOfView = new AnimationCurve (keyframes);
		ballCameraAnimation.GetClip ("Intro").SetCurve (string.Empty, typeof(Camera), "field of view", curveFieldOfView);
		// Per-component quaternion curves can pass between q and -q, which describe the same
		// rotation; EnsureQuaternionContinuity flips keys so the camera does not swing the long
		// way between them.
		ballCameraAnimation.GetClip ("Intro").EnsureQuaternionContinuity ();
		
		
		// The camera was disabled in Start and is only switched on once the clip is built and
		// about to play.
		ballCamera.enabled=true;
		
		ballCameraAnimation.Play ("Intro");
	}
	
	/// <summary>
	/// Keeps the material's red, green and blue and replaces only alpha. Accessing
	/// renderer.material gives the object its own material instance, so objects that shared the
	/// material keep their alpha.
	/// </summary>
	void ChangeAlpha(GameObject gameObject, float alpha){
		gameObject.renderer.material.color=new Color (gameObject.renderer.material.color.r, gameObject.renderer.material.color.g, gameObject.renderer.material.color.b, alpha);
	}
	
	/// <summary>
	/// ResourceLoaderScript and CustomizerScript must sit on this same GameObject and
	/// BallController on Ball; a missing one leaves its field null and Start fails on first use.
	/// </summary>
	void InitScripts() {
		resourceLoaderScript=GetComponent<ResourceLoaderScript> ();
		customizerScript=GetComponent<CustomizerScript> ();
		BallScript=Ball.GetComponent<BallController>();
	}
	
	/// <summary>
	/// The ball is placed first because the tutorial hand, ball camera and kicker are all
	/// positioned from the ball's new position.
	/// </summary>
	public void InitializeFreekickField(){
		// Initialize the scene for a new freekick
		
		PlaceBallAccordingToRegion(ChooseFootballFieldRegion());
		
		if(PlayerPrefs.GetString("GameTips") == "on"){
			PlaceTutorialHandAccordingToBall();
			// Started by name, so StopCoroutine can stop it with the same string; once started it
			// loops forever.
			StartCoroutine("TutorialHandAnimation");
		}
		
		PlaceBallCameraAccordingToBallAndGoalPost();
		PlaceKickerAccordingToBallAndGoalPost();
	}
	
	void PlaceTutorialHandAccordingToBall(){
		// The hand sits 0.3 units toward negative x from the ball, at ball height.
		mKickerTutorialHand.transform.position = new Vector3(Ball.transform.position.x-0.3f, Ball.transform.position.y, Ball.transform.position.z);
	}
	
	/// <summary>
	/// Raises the hand by 0.02 units on each of 80 steps, 1.6 units in all, then drops it the full
	/// 1.6 back and repeats. The 0.0001-second wait is shorter than a frame, so each step takes
	/// about one frame; the wait counts scaled time, so the hand freezes while Time.timeScale is 0.
	/// </summary>
	public IEnumerator TutorialHandAnimation(){
		Vector3 firstPosition = mKickerTutorialHand.transform.position;
		
		while(true){
			int i = 0;
			while(i < 80){
				mKickerTutorialHand.transform.localPosition += new Vector3(0, 0.02f, 0);
				yield return new WaitForSeconds(0.0001f);
				i++;
			}
			mKickerTutorialHand.transform.localPosition -= new Vector3(0, 1.6f, 0);
		}
	}
	
	public void ArrangeFieldAccordingToTurn(){
		// Arrange the player and the ball for a new kick
		
		// Restore kicker to initial position and play animation
		PlayerKicker.transform.position=InitialPlayerKickerPosition;
		PlayerKicker.transform.rotation=InitialPlayerKickerRotation;
		// The prefab clone is found by name, e.g. "PlayerKickerP85(Clone)" for height "85";
		// zeroing its local offset and rotation puts it exactly back on the PlayerKicker root.
		PlayerKicker.transform.Find("PlayerKickerP"+PlayerKickerHeight+"(Clone)").localPosition=Vector3.zero;
		PlayerKicker.transform.Find("PlayerKickerP"+PlayerKickerHeight+"(Clone)").localRotation=Quaternion.identity;
		ResetBallOnSwitch();
		
		GoalTrigger.SetActive(true);
		
		// Place ball and ball camera and player character according to a randomobject
		InitializeFreekickField();
		
		
		// Restore the collision mesh
		if(MaskedObject!=null){
			
			foreach(Transform child in MaskedObject.GetComponentsInChildren<Transform>(true)){
				if(child.name=="TribuneWall"){
					child.gameObject.layer=LayerMask.NameToLayer("Ignore Raycast");
				} else {
					child.gameObject.layer=LayerMask.NameToLayer("Default");
				}
			}
			
			MaskedObject.collider.enabled=true;
			MaskedObject=null;
		}
		
		// Check if ballcamera collides with ad boards
		if(TotalShots!=0) {
			CheckIfBallCameraIsBehindAdvertisementBoards();
		}
		
	}
	/// <summary>
	/// Places the kicker beside the ball and turns it. The final position depends only on the ball:
	/// at x ≥ 0 the kicker stands on the positive x side, at x &lt; 0 it is mirrored to the
	/// negative side. Beyond 5 units from x = 0 it stands 2.6 out and +0.5 on z with a 75 degree
	/// yaw; otherwise it stands 1.6 out and +1.2 on z at 110 degrees.
	/// </summary>
	void PlaceKickerAccordingToBallAndGoalPost() {
		
		// Goalpost coordinates
		float goalPostX=GoalPost.renderer.bounds.center.x;
		float goalPostZ=GoalPost.renderer.bounds.center.z;
		
		// Ball coordinates
		float ballX=Ball.transform.position.x;
		float ballZ=Ball.transform.position.z;
		
		float ballGoalDistanceHypotenuse=Mathf.Sqrt((ballX-goalPostX)*(ballX-goalPostX)+(ballZ-goalPostZ)*(ballZ-goalPostZ));
		
		// Kicker X, Kicker Y, Kicker Z
		float kickerX=0;
		float kickerY=0;
		float kickerZ=0;
		float kickerGoalDistanceHypotenuse=0;
		
		
		if(GameProperties.locationType=="stadium"){
			kickerGoalDistanceHypotenuse=StadiumKickerDistanceToCameraHypotenuse+ballGoalDistanceHypotenuse;
		} else if(GameProperties.locationType=="indoor") {
			kickerGoalDistanceHypotenuse=IndoorKickerDistanceToCameraHypotenuse+ballGoalDistanceHypotenuse;	
		} else if(GameProperties.locationType=="outdoor") {
			kickerGoalDistanceHypotenuse=OutdoorKickerDistanceToCameraHypotenuse+ballGoalDistanceHypotenuse;	
		}
		
		float ballZMinusGoalPostZ=ballZ-goalPostZ;
		float kickerZOffsetFromGoalPost=ballZMinusGoalPostZ*kickerGoalDistanceHypotenuse/ballGoalDistanceHypotenuse;
		
		float ballXMinusGoalPostX=ballX-goalPostX;
		float kickerXOffsetFromGoalPost=ballXMinusGoalPostX*kickerGoalDistanceHypotenuse/ballGoalDistanceHypotenuse;	
		
		// Calculate x coordinates
		kickerX=kickerXOffsetFromGoalPost+goalPostX;
		kickerY=0;
		kickerZ=goalPostZ+kickerZOffsetFromGoalPost;
		
		
			// Example: a ball at (7, 0.08, -20) gives kicker (9.6, 0, -19.5) with yaw -75; a ball
			// at (-3, 0.08, -20) gives (-4.6, 0, -18.8) with yaw 110.
			if(Ball.transform.position.x>=0f) {
				if(Ball.transform.position.x>5f) {
					kickerX=Ball.transform.position.x+2.6f;
					kickerZ=Ball.transform.position.z+0.5f;
					PlayerKicker.transform.eulerAngles=new Vector3(0f,-75f,0f);
				} else {
					kickerX=Ball.transform.position.x+1.6f;
					kickerZ=Ball.transform.position.z+1.2f;
					PlayerKicker.transform.eulerAngles=new Vector3(0f,-110f,0f);	
				}
				
				
			} else {
				if(Ball.transform.position.x<-5f) {
					kickerX=Ball.transform.position.x-2.6f;
					kickerZ=Ball.transform.position.z+0.5f;
					PlayerKicker.transform.eulerAngles=new Vector3(0f,75f,0f);
				} else {
					kickerX=Ball.transform.position.x-1.6f;
					kickerZ=Ball.transform.position.z+1.2f;
					PlayerKicker.transform.eulerAngles=new Vector3(0f,110f,0f);
				}
			}
		
		
		PlayerKicker.transform.position=new Vector3(kickerX, kickerY, kickerZ);
		
		// Save kicker initial position
		InitialPlayerKickerPosition=PlayerKicker.transform.position;
		InitialPlayerKickerRotation=PlayerKicker.transform.rotation;
	}
	/// <summary>
	/// Draws one number in [0, 1]. Below HighProbabilityNumber it picks uniformly from the high
	/// list for the current location, otherwise from the low list. Random.Range with ints excludes
	/// the upper bound, so the index stays in range, though an empty list would still make the
	/// lookup throw. An unmatched locationType returns the freshly constructed FieldRegion.
	/// </summary>
	FieldRegion ChooseFootballFieldRegion() {
		FieldRegion chosenFootballFieldRegion=new FieldRegion();
		float randomNumber=Random.Range(0.0f, 1.0f);
		if(GameProperties.locationType=="stadium") {
			if(randomNumber<HighProbabilityNumber) {
				int randomHighProbabilityRegionIndex=Random.Range(0, HighProbabilityFootballFieldRegionList.Count);
				chosenFootballFieldRegion=HighProbabilityFootballFieldRegionList[randomHighProbabilityRegionIndex];
			} else {
				int randomLowProbabilityRegionIndex=Random.Range(0, LowProbabilityFootballFieldRegionList.Count);
				chosenFootballFieldRegion=LowProbabilityFootballFieldRegionList[randomLowProbabilityRegionIndex];
			}	
		} else if(GameProperties.locationType=="indoor") {
			if(randomNumber<HighProbabilityNumber) {
				int randomHighProbabilityRegionIndex=Random.Range(0, HighProbabilityIndoorRegionList.Count);
				chosenFootballFieldRegion=HighProbabilityIndoorRegionList[randomHighProbabilityRegionIndex];
			} else {
				int randomLowProbabilityRegionIndex=Random.Range(0, LowProbabilityIndoorRegionList.Count);
				chosenFootballFieldRegion=LowProbabilityIndoorRegionList[randomLowProbabilityRegionIndex];
			}
		} else if(GameProperties.locationType=="outdoor") {
			if(randomNumber<HighProbabilityNumber) {
				int randomHighProbabilityRegionIndex=Random.Range(0, HighProbabilityOutdoorRegionList.Count);
				chosenFootballFieldRegion=HighProbabilityOutdoorRegionList[randomHighProbabilityRegionIndex];
			} else {
				int randomLowProbabilityRegionIndex=Random.Range(0, LowProbabilityOutdoorRegionList.Count);
				chosenFootballFieldRegion=LowProbabilityOutdoorRegionList[randomLowProbabilityRegionIndex];
			}
		}
		return chosenFootballFieldRegion;
	}
	/// <summary>
	/// Lists are only appended to, so a second call would duplicate entries. In the stadium,
	/// HalfField's bounds are cut into 8 columns on x, numbered 1 to 8 from max x, and 7 rows on z,
	/// numbered 0 to 6 from min z; each region is one cell. Example: a 40-wide, 35-deep field gives
	/// 5 by 5 cells, and fieldMaxX-2·dx to fieldMaxX-1·dx is column 2.
	/// </summary>
	void PopulateFootballFieldRegionLists() {
		if(GameProperties.locationType=="stadium") {
			float distanceX=HalfField.renderer.bounds.size.x/8f;
			float distanceZ=HalfField.renderer.bounds.size.z/7f;
			float fieldMaxX=HalfField.renderer.bounds.max.x;
			float fieldMinZ=HalfField.renderer.bounds.min.z;
			
			// There are 16 low-probability cells, spread over rows 0, 3, 4 and 6.
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-2f*distanceX, fieldMaxX-1f*distanceX, fieldMinZ+0f*distanceZ, fieldMinZ+1f*distanceZ, 2));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-7f*distanceX, fieldMaxX-6f*distanceX, fieldMinZ+0f*distanceZ, fieldMinZ+1f*distanceZ, 2));
			
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-2f*distanceX, fieldMaxX-1f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 2));
			
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-3f*distanceX, fieldMaxX-2f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 3));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-4f*distanceX, fieldMaxX-3f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 3));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-5f*distanceX, fieldMaxX-4f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 3));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-6f*distanceX, fieldMaxX-5f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 3));
			
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-7f*distanceX, fieldMaxX-6f*distanceX, fieldMinZ+3f*distanceZ, fieldMinZ+4f*distanceZ, 2));
			
			
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-3f*distanceX, fieldMaxX-2f*distanceX, fieldMinZ+4f*distanceZ, fieldMinZ+5f*distanceZ, 2));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-4f*distanceX, fieldMaxX-3f*distanceX, fieldMinZ+4f*distanceZ, fieldMinZ+5f*distanceZ, 2));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-5f*distanceX, fieldMaxX-4f*distanceX, fieldMinZ+4f*distanceZ, fieldMinZ+5f*distanceZ, 2));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-6f*distanceX, fieldMaxX-5f*distanceX, fieldMinZ+4f*distanceZ, fieldMinZ+5f*distanceZ, 2));
			
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-1f*distanceX, fieldMaxX-0f*distanceX, fieldMinZ+6f*distanceZ, fieldMinZ+7f*distanceZ, 0));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-4f*distanceX, fieldMaxX-3f*distanceX, fieldMinZ+6f*distanceZ, fieldMinZ+7f*distanceZ, 0));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-5f*distanceX, fieldMaxX-4f*distanceX, fieldMinZ+6f*distanceZ, fieldMinZ+7f*distanceZ, 0));
			LowProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-8f*distanceX, fieldMaxX-7f*distanceX, fieldMinZ+6f*distanceZ, fieldMinZ+7f*distanceZ, 0));
			
			
			// There are 8 high-probability cells: columns 2 and 7 of row 1, and columns 2 to 7 of
			// row 2.
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-2f*distanceX, fieldMaxX-1f*distanceX, fieldMinZ+1f*distanceZ, fieldMinZ+2f*distanceZ, 3));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-7f*distanceX, fieldMaxX-6f*distanceX, fieldMinZ+1f*distanceZ, fieldMinZ+2f*distanceZ, 3));
			
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-2f*distanceX, fieldMaxX-1f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-3f*distanceX, fieldMaxX-2f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-4f*distanceX, fieldMaxX-3f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-5f*distanceX, fieldMaxX-4f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-6f*distanceX, fieldMaxX-5f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			HighProbabilityFootballFieldRegionList.Add(new FieldRegion(fieldMaxX-7f*distanceX, fieldMaxX-6f*distanceX, fieldMinZ+2f*distanceZ, fieldMinZ+3f*distanceZ, 5));
			
		} else if(GameProperties.locationType=="indoor") {
			
			// Regions whose HighOrLowProbability is exactly "High" go to the high list; any other
			// value lands in the low list.
			foreach (FieldRegion region in RegionContainer.mRegionDictionary[IndoorIndex]) {
				if(region.HighOrLowProbability == "High") 
					HighProbabilityIndoorRegionList.Add(region);
				else
					LowProbabilityIndoorRegionList.Add(region);
			}
			
		} else if(GameProperties.locationType=="outdoor") {

			foreach (FieldRegion region in RegionContainer.mRegionDictionary[OutdoorIndex]) {
				if(region.HighOrLowProbability == "High") 
					HighProbabilityOutdoorRegionList.Add(region);
				else
					LowProbabilityOutdoorRegionList.Add(region);
			}
			
		}
	}
	/// <summary>
	/// The int cast truncates toward zero, e.g. 12.8 gives 12 and -3.7 gives -3, so the ball lands
	/// on whole-unit x and z. Height is fixed at 0.08.
	/// </summary>
	void PlaceBallAccordingToRegion(FieldRegion footballFieldRegion) {
		ActiveFootballFieldRegion=footballFieldRegion;
		
		// Choose whole numbers for ball's position so free kick line won't become weird when using difficulty scene
		int ballXCoordinate=(int)Random.Range(footballFieldRegion.minX, footballFieldRegion.maxX);
		int ballZCoordinate=(int)Random.Range(footballFieldRegion.minZ, footballFieldRegion.maxZ);
		
		Ball.transform.position=new Vector3(ballXCoordinate, 0.08f, ballZCoordinate);
		Ball.transform.rotation=Quaternion.identity;
		// Remembered so that ResetBallOnSwitch can return the ball here.
		InitialBallPosition=Ball.transform.position;
	}
	/// <summary>
	/// Puts the camera on the goal-to-ball line, extended past the ball by 20 units (stadium,
	/// outdoor) or 10 (indoor), at height 2.25, looking at the goal post. The offset from the goal
	/// centre is scaled by (d + extra) / d. Example: goal centre (0, 0), ball (0, -18): d = 18,
	/// stadium distance 38, offset -18·38/18 = -38, so the camera sits at (0, 2.25, -38), 20 units
	/// behind the ball.
	/// </summary>
	void PlaceBallCameraAccordingToBallAndGoalPost() {
		
		
		// Goalpost coordinates
		float goalPostX=GoalPost.renderer.bounds.center.x;
		float goalPostZ=GoalPost.renderer.bounds.center.z;
		
		// Ball coordinates
		float ballX=Ball.transform.position.x;
		float ballZ=Ball.transform.position.z;
		
		float ballGoalDistanceHypotenuse=Mathf.Sqrt((ballX-goalPostX)*(ballX-goalPostX)+(ballZ-goalPostZ)*(ballZ-goalPostZ));

		// Ball camera X, Y, Z
		float ballCamX=0;
		float ballCamY=0;
		float ballCamZ=0;
		float ballCamGoalDistanceHypotenuse=0;
		
		
		// With an unmatched locationType the distance stays 0 and the camera lands on the goal
		// centre.
		if(GameProperties.locationType=="stadium"){
			ballCamGoalDistanceHypotenuse=StadiumBallDistanceToBallCameraHypotenuse+ballGoalDistanceHypotenuse;
		} else if(GameProperties.locationType=="indoor") {
			ballCamGoalDistanceHypotenuse=IndoorBallDistanceToBallCameraHypotenuse+ballGoalDistanceHypotenuse;	
		} else if(GameProperties.locationType=="outdoor") {
			ballCamGoalDistanceHypotenuse=OutdoorBallDistanceToBallCameraHypotenuse+ballGoalDistanceHypotenuse;	
		}
		float ballZMinusGoalPostZ=ballZ-goalPostZ;
		float ballCamZOffsetFromGoalPost=ballZMinusGoalPostZ*ballCamGoalDistanceHypotenuse/ballGoalDistanceHypotenuse;
		
		float ballXMinusGoalPostX=ballX-goalPostX;
		float ballCamXOffsetFromGoalPost=ballXMinusGoalPostX*ballCamGoalDistanceHypotenuse/ballGoalDistanceHypotenuse;
		
		// Calculate ball camera X coordinate
		ballCamX=ballCamXOffsetFromGoalPost+goalPostX;
		ballCamY=2.25f;
		ballCamZ=goalPostZ+ballCamZOffsetFromGoalPost;
		
		// Save final position of ball camera intro animation
		finalBallCamPosition=new Vector3(ballCamX, ballCamY, ballCamZ);
		
		
		// Set ball camera position
		ballCamera.transform.position=new Vector3(ballCamX, ballCamY, ballCamZ);
		// Set ball camera vector
		ballCamera.transform.LookAt(new Vector3(GoalPost.transform.position.x, GoalPost.transform.position.y, GoalPost.transform.position.z));
		
		// Save final position of ball camera intro animation
		finalBallCamRotation=ballCamera.transform.localRotation;
		
	}
	/// <summary>
	/// Zeroing both velocities stops any motion left from the last shot before the ball is moved
	/// back.
	/// </summary>
	void ResetBallOnSwitch() {
		Ball.rigidbody.velocity=Vector3.zero;
		Ball.rigidbody.angularVelocity=Vector3.zero;
		
		Ball.transform.position=InitialBallPosition;
		Ball.transform.rotation=Quaternion.identity;
	}
	/// <summary>
	/// Maps the ball to a screen point with Camera.main and casts a ray from ballCamera through
	/// that point; Physics.Raycast with its default mask skips the Ignore Raycast layer. If the
	/// first hit is not the ball, a field-tagged object or RayCollider, that object and all its
	/// children move to the barrier layer and its collider is disabled. MaskedObject keeps it so
	/// ArrangeFieldAccordingToTurn can restore it.
	/// </summary>
	public void CheckIfBallCameraIsBehindAdvertisementBoards() {
		
		// Convert ball position to camera screen point
		Vector3 ballCameraScreenPoint=Camera.main.WorldToScreenPoint(Ball.transform.position);
		
		// From ball screen point, shoot a ray from the ball camera. If it hits anything that is not the ball, the field or the ray collider, disable it.
		Ray ray=ballCamera.ScreenPointToRay(ballCameraScreenPoint);
		RaycastHit rayCastHit;
		
		if(Physics.Raycast(ray, out rayCastHit) && rayCastHit.collider.gameObject.name!="ball" && rayCastHit.collider.gameObject.tag!="field" && rayCastHit.collider.gameObject.name!="RayCollider") {
			MaskedObject=rayCastHit.collider.gameObject;
			
			foreach(Transform child in MaskedObject.GetComponentsInChildren<Transform>(true)){
				child.gameObject.layer=LayerMask.NameToLayer("barrier");
			}
			
			MaskedObject.collider.enabled=false;
		}
		
	}
	
	/// <summary>
	/// Plays the end whistle at the global sound volume, then waits 2 seconds.
	/// </summary>
	IEnumerator WaitForWhistleEnd() {
		WhistleEndSource.volume=GameProperties.SoundVolume;
		WhistleEndSource.Play();
		yield return new WaitForSeconds(2);
	}
	
	public void finishGame() {
		StartCoroutine(WaitForWhistleEnd());
	}
	
	public void onPauseClicked(){
	 
		// A time scale of 0 freezes physics and scaled-time waits; the Android back handling in
		// Update sets it back to 1.
		Time.timeScale = 0;
		MatchPausePanel.SetActive(true);
		
	}
	
	/// <summary>
	/// Stopping the clip leaves the camera wherever the animation had reached, so the placement is
	/// recomputed and the field of view set to 24.5, the intro's last key. The rest mirrors what
	/// AnimationEventListener does for practice mode when the intro finishes.
	/// </summary>
	public void onIntroAnimationSkipClicked() {
		// Stop animation
		ballCameraAnimation.Stop("Intro");
		
		// Place ball camera final coordinates
		PlaceBallCameraAccordingToBallAndGoalPost();
		
		// Check if ball camera is behind ad boards
		CheckIfBallCameraIsBehindAdvertisementBoards();

		
		// Play starting whistle
		
		WhistleStartSource.volume=GameProperties.SoundVolume;
		WhistleStartSource.Play();
		
		// Correct final FOV
		ballCamera.fieldOfView=24.5f;
		
		// Disable skip button
		mIntroAnimationSkipButton.gameObject.SetActive(false);
	}
}
