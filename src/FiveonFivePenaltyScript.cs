/*
 * Runs one five-on-five penalty shootout scene in which the player alternately kicks ("Ball" turn)
 * and keeps goal ("GK" turn) against the AI. Start loads the environment and characters, places
 * everything on the scene's marker objects and plays a generated intro camera flight. Each turn
 * then goes through ArrangeFieldAccordingToTurn, which re-poses kickers, keepers and ball, marks
 * the active objects for EZReplayManager recording and, on a deciding shot, starts a stress
 * animation. Scores, remaining-shot counters and the winner string are shared state that the two
 * winner checks read and update. Replay UI handlers, the end-of-match cutscene and pause handling
 * share the same time scale and camera state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FiveonFivePenaltyScript : MonoBehaviour
{
	/// <summary>
	/// Component lookups on this GameObject and on the prefabs, filled by InitScripts; Start needs
	/// them before loading anything.
	/// </summary>
	private ResourceLoaderScript resourceLoaderScript;
	private CustomizerScript customizerScript;

	private BallController BallScript;
	private AIKicker AIKickerScript;
	private PenaltyGKScript AIPenaltyGKScript;
	private PenaltyGKScript PlayerPenaltyGKScript;
	/// <summary>
	/// The "GoalTrigger" child of the loaded goal post; it is passed to the ball controller and
	/// re-enabled at every turn after the first.
	/// </summary>
	private GameObject GoalTrigger;

	public Camera goalPostCamera;
	public Camera ballCamera;
	
	/// <summary>
	/// Close-up cameras shown only during the last-shot stress animation; GKStressCamera is used on
	/// the player's keeper turn and PlayerStressCamera on the kicking turn.
	/// </summary>
	public Camera GKStressCamera;
	public Camera PlayerStressCamera;
	
	//Prefabs
	public GameObject PlayerKicker;
	public GameObject AIKicker;
	public GameObject Ball;
	public GameObject PlayerPenaltyGK;
	public GameObject AIPenaltyGK;

	//
	public UILabel WinnerText;
	public GameObject TournamentGameEndedPanel;
	public GameObject MatchGameEndedPanel;
	public GameObject TournamentPausePanel;
	public GameObject MatchPausePanel;
	public GameObject TournamentAbandonPanel;
	public GameObject FinalGameEndedPanel;
	
	/// <summary>
	/// Counts kicks taken; aiKick increments it, and a value of zero makes
	/// ArrangeFieldAccordingToTurn treat the call as the first setup.
	/// </summary>
	public int TotalShots = 0;
	public int PlayerScore = 0;
	public int AIScore = 0;
	
	/// <summary>
	/// Remaining shots per side, starting at 5. aiKick lowers the AI count, and a tie in
	/// CheckScoreAndDecideWinner raises both by one for another round.
	/// </summary>
	public int PlayerShotCounter = 5;
	public int AIShotCounter = 5;
	
	/// <summary>
	/// "Ball" means the player kicks at the AI keeper and "GK" means the player keeps goal against
	/// the AI kicker; every switch method branches on these two strings only.
	/// </summary>
	public string CurrentTurn = "Ball";
	
	/// <summary>
	/// Holds "AI", "Player" or an empty string, and selects the win or loss triggers and sound in
	/// EnterCutSceneMatchEnded.
	/// </summary>
	private string mWinner;
	
	/// <summary>
	/// Height suffix used to build the instantiated model names such as "PlayerKickerP85(Clone)",
	/// which later Find calls depend on.
	/// </summary>
	private string PlayerKickerHeight;
	private string AIKickerHeight;
	private int CharacterModelNumber = 3;
	 
	 //game objects
	private GameObject Environment;
	private GameObject GoalPost;
	
	private GameObject BallLocationMarker;
	private GameObject BallCameraLocationMarker;
	private GameObject GoalPostCameraLocationMarker;
	private GameObject KickerLocationMarker;
	
	/// <summary>
	/// The object that hid the ball from the active camera this turn; its children and collider are
	/// restored at the next turn or when the cutscene starts.
	/// </summary>
	private GameObject MaskedObject;
	
	/// <summary>
	/// The ball camera pose at its marker, captured in InitializePenaltyField and used as the last
	/// keyframe of the intro clip.
	/// </summary>
	private Vector3 finalBallCamPosition;
	private Quaternion finalBallCamRotation;
	public Animation ballCameraAnimation;
	
	//Project117 variables
	private bool bReplayDisabled;
	/// <summary>
	/// Set by CheckSpecialCasesAndDecideWinner when the coming shot can decide the match; it
	/// triggers the stress sequence in ArrangeFieldAccordingToTurn.
	/// </summary>
	private bool bLastShotPossibility;
	/// <summary>
	/// True while the current kicker's animator is in the shooterStress state; Update uses it to
	/// detect when that state ends.
	/// </summary>
	private bool bStressShotActive;
	
	public GameObject mSpectators;
	public GameObject mCutSceneGK;
	public GameObject mCutScenePlayer1;
	public GameObject mCutScenePlayer2;
	public GameObject mCutScenePlayer3;
	public GameObject mCutScenePlayer4;
	
	public GameObject mKickerTutorialHand;
	public UIButton mIntroAnimationSkipButton;
	
	public GameObject WhistleStart;
	public AudioSource WhistleStartSource;
	public GameObject WhistleEnd;
	public AudioSource WhistleEndSource;
	
	public GameObject MatchWinSound;
	
	public AudioSource mStaticSound;
	public AudioSource DistractPlayerSource;
	
	//Replay UI variables
	private Dictionary<string, Camera> cameraDictionary = new Dictionary<string, Camera>();
	private Camera ActiveReplayCamera;
	public Camera[] WideCameras;
	public Camera[] EmotionCameras;
	public GameObject UIRoot;
	public GameObject UIReplay;
	private UISlider ReplayProgressSlider;
	private int ReplayCamNumber;
	
	public UIButton mStressAnimationTapButton;
	public UIButton mCutSceneTapButton;
	
	public UITexture mFlashingReplay;
	
	public IndicatorController mIndicatorController;
	public GameObject mReplayPauseTexture;
	public GameObject mReplayPlayTexture;
	
	/// <summary>
	/// Static, so the same menu music source survives scene loads: it is stopped while this scene
	/// runs and played again on destroy.
	/// </summary>
	private static AudioSource music;
	
	void OnDestroy()
	{
		// Resumes the music that Awake stopped when the shootout scene is torn down.
		if(music != null)
		{
			music.Play();
		}
	}

	void Awake()
	{
		// The first time, the tagged music object is looked up; later loads of the scene reuse the
		// cached static reference.
		if(music == null)
		{
			GameObject musicObject = GameObject.FindGameObjectWithTag("Music");
			if(musicObject != null)
			{
				music = musicObject.GetComponent<AudioSource>();
				music.Stop();
			}
		}
		else
		{
			music.Stop();
		}
	}
	 
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () {
		// Reports scene entry to analytics, tagged with game mode and play mode.
		GA.API.Design.NewEvent("EnterScene:" + GameProperties.gameMode + ":" + GameProperties.playMode);
		Handheld.StopActivityIndicator();
		
		// Background crowd noise plays at half the user volume.
		mStaticSound.volume = GameProperties.SoundVolume / 2;
		mStaticSound.Play ();
		
		WhistleStartSource = WhistleStart.GetComponent<AudioSource>();
		WhistleEndSource = WhistleEnd.GetComponent<AudioSource>();
		
		// InitScripts must run first, because every later step uses the components it caches.
		InitScripts();
		
		Environment = resourceLoaderScript.loadEnvironment();
		GoalPost = resourceLoaderScript.loadGoalPost();
		
		// Both kickers use the "85" model; the same string is handed to the ball controller so it
		// can locate the animators by name.
		PlayerKickerHeight = "85";
		
		//instantiate native models with necessary scripts attached
		customizerScript.LoadCharacterPrefabs(PlayerKickerHeight, "PlayerKicker");
		
		BallScript.PlayerHeight = PlayerKickerHeight;
		
		AIKickerHeight = "85";
		
		//instantiate native models with necessary scripts attached
		customizerScript.LoadCharacterPrefabs(AIKickerHeight, "AIKicker");
		
		BallScript.AIKickerHeight = AIKickerHeight;
		
		customizerScript.LoadGKPrefabs("PlayerKicker");
		customizerScript.LoadGKPrefabs("AIKicker");
		
		// Lookup by child name; the goal post prefab must contain a child called "GoalTrigger" or
		// the .gameObject access throws.
		GoalTrigger = GoalPost.transform.FindChild("GoalTrigger").gameObject;
		
		//set randomized ball texture
		customizerScript.LoadBallMaterials();
		
		//set randomized spectators
		GameObject spectators = Environment.transform.FindChild("Spectators").gameObject;
		customizerScript.customizeSpectators(spectators);
		
		spectators = Environment.transform.FindChild("LeftBarrierComponents/Spectators").gameObject;
		customizerScript.customizeSpectators(spectators);
		
		spectators = Environment.transform.FindChild("RightBarrierComponents/Spectators").gameObject;
		customizerScript.customizeSpectators(spectators);
		
		mSpectators = Environment.transform.FindChild("MiddleBarrierComponents/Spectators").gameObject;
		customizerScript.customizeSpectators(mSpectators);
		
		BallScript.InitGameObjects(GoalPost, GoalTrigger);
		
		AIPenaltyGKScript.InitGameObjects(GoalPost);
		PlayerPenaltyGKScript.InitGameObjects(GoalPost);
		
		AIKickerScript.InitGameObjects(GoalPost);
		
		AIKickerScript = AIKicker.GetComponent<AIKicker>();
		
		// Places ball, cameras and characters on the markers and records finalBallCamPosition and
		// finalBallCamRotation, which playIntroAnimation reads, so it must come before that call.
		InitializePenaltyField();
		
		// TotalShots is still 0 here, so this call only sets the turn and starts the tutorial
		// hand; it does not start WaitForSwitch or re-pose the field.
		ArrangeFieldAccordingToTurn("Ball");
		
		// All four characters are hidden, but the WaitForSwitch coroutine started next runs
		// synchronously up to its first yield and at once re-activates the kicker and keeper for
		// the "Ball" turn.
		PlayerKicker.SetActive(false);
		AIKicker.SetActive(false);
		
		PlayerPenaltyGK.SetActive(false);
		AIPenaltyGK.SetActive(false);
		
		StartCoroutine(WaitForSwitch());
		
		// Key names must match the "Cam" + ReplayCamNumber lookups in onCamSelectButtonClicked;
		// WideCameras needs at least three entries.
		cameraDictionary.Add("Cam0", WideCameras[0]);
		cameraDictionary.Add("Cam1", WideCameras[1]);
		cameraDictionary.Add("Cam2", WideCameras[2]);
		cameraDictionary.Add("Cam4", EmotionCameras[0]);
		
		ballCamera.enabled = false;
		
		playIntroAnimation();
		
		StartCoroutine(SpawnPlayersForCutSceneCoroutine());
		
		// While the tip button has not been clicked (a missing key reads as 0), each scene load
		// counts as a play, and from the tenth play on, game tips are switched off.
		if(PlayerPrefs.GetInt("IsTipButtonClicked") == 0)
		{
			int count = PlayerPrefs.GetInt("PlayCount");
			count ++;
			if(count >= 10 && PlayerPrefs.GetString("GameTips") == "on")
			{
				PlayerPrefs.SetString("GameTips", "off");
			}
			PlayerPrefs.SetInt("PlayCount", count);
		}
	}
	
	/// <summary>
	/// Rebuilds the "Intro" clip on the ball camera every time: separate curves for position x, y
	/// and z, the four rotation quaternion components and the field of view, each keyed at 0, 3, 5
	/// and 7 seconds. The empty path animates the object that holds the Animation component. The
	/// last key of each curve is the marker pose captured in InitializePenaltyField, so the flight
	/// ends where normal play starts.
	/// </summary>
	void playIntroAnimation ()
	{
		//intro ball camera position anim clip
		ballCameraAnimation.GetClip("Intro").ClearCurves();//clear previous curves
		Keyframe[] keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,12.7f);
		keyframe[1] = new Keyframe(3,0.16f);
		keyframe[2] = new Keyframe(5,0);
		keyframe[3] = new Keyframe(7,finalBallCamPosition.x);
		AnimationCurve curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.x", curve);
		
		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,1.7f);
		keyframe[1] = new Keyframe(3,4.7f);
		keyframe[2] = new Keyframe(5,5.9f);
		keyframe[3] = new Keyframe(7,finalBallCamPosition.y);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.y", curve);
		
		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,-39f);
		keyframe[1] = new Keyframe(3,-39f);
		keyframe[2] = new Keyframe(5,-18.6f);
		keyframe[3] = new Keyframe(7,finalBallCamPosition.z);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.z", curve);
		
		// Euler poses are turned into quaternions so that their x, y, z and w parts can be keyed
		// one by one.
		Quaternion keyRotation0 = Quaternion.Euler(0.1f,270,0);
		Quaternion keyRotation1 = Quaternion.Euler(0,270,0);
		Quaternion keyRotation2 = Quaternion.Euler(3.4f,180,1.5f);
		Quaternion keyRotation3 = Quaternion.Euler(5.55f, 176.92f, 0);
		
		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,keyRotation0.x);
		keyframe[1] = new Keyframe(3,keyRotation1.x);
		keyframe[2] = new Keyframe(5,keyRotation2.x);
		keyframe[3] = new Keyframe(7,finalBallCamRotation.x);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.x", curve);

		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,keyRotation0.y);
		keyframe[1] = new Keyframe(3,keyRotation1.y);
		keyframe[2] = new Keyframe(5,keyRotation2.y);
		keyframe[3] = new Keyframe(7,finalBallCamRotation.y);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.y", curve);

		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,keyRotation0.z);
		keyframe[1] = new Keyframe(3,keyRotation1.z);
		keyframe[2] = new Keyframe(5,keyRotation2.z);
		keyframe[3] = new Keyframe(7,finalBallCamRotation.z);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.z", curve);

		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,keyRotation0.w);
		keyframe[1] = new Keyframe(3,keyRotation1.w);
		keyframe[2] = new Keyframe(5,keyRotation2.w);
		keyframe[3] = new Keyframe(7,finalBallCamRotation.w);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.w", curve);
		
		// Field of view stays at 55 for the first five seconds and then narrows to 24.5 at the end
		// pose.
		keyframe = new Keyframe[4];
		keyframe[0] = new Keyframe(0,55);
		keyframe[1] = new Keyframe(3,55);
		keyframe[2] = new Keyframe(5,55);
		keyframe[3] = new Keyframe(7,24.5f);
		curve = new AnimationCurve(keyframe);
		ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Camera), "field of view", curve);
		
		// Keeps neighbouring quaternion keys in the same hemisphere so that the per-component
		// rotation curves do not flip the camera the long way round.
		ballCameraAnimation.GetClip("Intro").EnsureQuaternionContinuity();
		
		ballCamera.enabled = true;
		
		ballCameraAnimation.Play("Intro");
	}
	
	/// <summary>
	/// Enables the camera, kicker and keeper for CurrentTurn, waits briefly, then registers that
	/// turn's kicker, keeper and ball with the replay recorder by their clone names. On the keeper
	/// turn it also starts the AI kick countdown.
	/// </summary>
	public IEnumerator WaitForSwitch()
	{
		//waits for kicker to switch
		
		if (CurrentTurn == "GK")
		{
			SwitchCameras(false);
		}
		else if (CurrentTurn == "Ball")
		{
			SwitchCameras(true);
		}
		
		
		SwitchKickers();
		SwitchGKs();
		
		yield return new WaitForSeconds(0.01f);
		
		// Recording names are built from the height and the location type, and must equal the
		// names the customizer gave the instantiated models.
		if (CurrentTurn == "Ball")
		{
			EZReplayManager.get.mark4Recording(PlayerKicker, "PlayerKickerP" + PlayerKickerHeight + "(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME);
			EZReplayManager.get.mark4Recording(AIPenaltyGK, GameProperties.locationType + "_penaltyAIGK(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME);
			EZReplayManager.get.mark4Recording(Ball);
		}
		else if (CurrentTurn == "GK")
		{
			EZReplayManager.get.mark4Recording(AIKicker, "AIKickerP" + AIKickerHeight + "(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME);
			EZReplayManager.get.mark4Recording(PlayerPenaltyGK, GameProperties.locationType + "_penaltyPlayerGK(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME);
			EZReplayManager.get.mark4Recording(Ball);
			StartCoroutine(aiKick());
		}
	}
	
	void Update()
	{
		//Project117	
		if(EZReplayManager.get.getCurrentMode() == ViewMode.REPLAY)
		{
			if((ReplayProgressSlider != null) && (EZReplayManager.get.getCurrentAction() == ActionMode.PLAY))
			{
				ReplayProgressSlider.value = (float)EZReplayManager.get.recorderPosition/EZReplayManager.get.maxPositions;
			}
			
			if(UIReplay.transform.Find("ReplayButton").gameObject.activeInHierarchy)
			{
				if(EZReplayManager.get.maxPositions/2 == EZReplayManager.get.recorderPosition)
				{
					SwitchReplayCameras("Emotion");	
				}
				else
				if(EZReplayManager.get.maxPositions*99/100 == EZReplayManager.get.recorderPosition)
				{
					Time.timeScale=1;
					EZReplayManager.get.switchModeTo(ViewMode.LIVE);
				}
			}	
		}
		//Project117
		
		if(!bStressShotActive)
		{
			if(CurrentTurn == "Ball")
			{
				if(BallScript.PlayerKickerAnimator)
				{
					if(BallScript.PlayerKickerAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.shooterStress"))
					{
						bStressShotActive = true;
					}
				}
			}
			else
			if(CurrentTurn == "GK")
			{
				if(BallScript.AIKickerAnimator)
				{
					if(BallScript.AIKickerAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.shooterStress"))
					{
						bStressShotActive = true;
					}
				}
			}
		}
		else
		{		
			if(CurrentTurn == "Ball")
			{
				if(BallScript.PlayerKickerAnimator)
				{
					if(BallScript.PlayerKickerAnimator.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.shooterStress"))
					{
						bStressShotActive = false;
						mStressAnimationTapButton.gameObject.SetActive(false);
						BallScript.SubscribeEvent();
						GKStressCamera.gameObject.SetActive(false);
						PlayerStressCamera.gameObject.SetActive(false);
					}
				}
			}
			else
			if(CurrentTurn == "GK")
			{
				if(BallScript.AIKickerAnimator)
				{
					if(BallScript.AIKickerAnimator.GetCurrentAnimatorStateInfo(0).nameHash != Animator.StringToHash("Base Layer.shooterStress"))
					{
						bStressShotActive = false;
						mStressAnimationTapButton.gameObject.SetActive(false);
						PlayerPenaltyGKScript.SubscribeEvent();
						
						GKStressCamera.gameObject.SetActive(false);
						PlayerStressCamera.gameObject.SetActive(false);
					}
				}
			}
		}
		
		// The Android back key is ignored once any game-ended panel is shown. Otherwise it opens
		// the mode's pause panel, closes an open pause panel and restores time, or goes back from
		// the abandon panel to the tournament pause panel.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && !MatchGameEndedPanel.activeInHierarchy && !TournamentGameEndedPanel.activeInHierarchy && !FinalGameEndedPanel.activeInHierarchy)
		{
			if(!TournamentPausePanel.activeInHierarchy && !MatchPausePanel.activeInHierarchy && !TournamentAbandonPanel.activeInHierarchy)
				onPauseClicked();
			else
			if(TournamentPausePanel.activeInHierarchy)
			{
				TournamentPausePanel.SetActive(false);
				Time.timeScale = 1;
			}
			else
			if(MatchPausePanel.activeInHierarchy)
			{
				MatchPausePanel.SetActive(false);
				Time.timeScale = 1;
			}
			else
			if(TournamentAbandonPanel.activeInHierarchy)
			{
				TournamentAbandonPanel.SetActive(false);
				TournamentPausePanel.SetActive(true);
			}
		}
	}
	
	private void SwitchKickers()
	{
		if (CurrentTurn == "Ball")
		{
			PlayerKicker.SetActive(true);
			AIKicker.SetActive(false);
		}
		else if (CurrentTurn == "GK")
		{
			PlayerKicker.SetActive(false);
			AIKicker.SetActive(true);
		}
	}


	private void SwitchGKs()
	{
		if (CurrentTurn == "Ball")
		{
			AIPenaltyGK.SetActive(true);
			PlayerPenaltyGK.SetActive(false);
		}
		else if (CurrentTurn == "GK")
		{
			AIPenaltyGK.SetActive(false);
			PlayerPenaltyGK.SetActive(true);
		}
	}

	/// <summary>
	/// Exactly one of the two cameras is active, enabled and tagged MainCamera, so Camera.main in
	/// CheckIfBallCameraIsBehindAdvertisementBoards resolves to the camera for the current turn.
	/// </summary>
	private void SwitchCameras (bool bBallCamera)
	{
		ballCamera.gameObject.SetActive(bBallCamera);
		goalPostCamera.gameObject.SetActive(!bBallCamera);
		
		goalPostCamera.enabled = !bBallCamera;
		ballCamera.enabled = bBallCamera;
		
		if (bBallCamera)
		{
			ballCamera.tag = "MainCamera";
			goalPostCamera.tag = "Untagged";
		}
		else
		{
			ballCamera.tag = "Untagged";
			goalPostCamera.tag = "MainCamera";
		}
	}

	/// <summary>
	/// "Wide" activates a random wide camera (the int Range excludes the upper bound). "Emotion"
	/// only applies once a replay camera is active: with a 1-in-4 chance (bestPlayer 0 of 0 to 3)
	/// it uses emotion camera 2, otherwise camera 1 on the kicking turn and 0 on the keeper turn.
	/// EmotionCameras therefore needs three entries.
	/// </summary>
	private void SwitchReplayCameras(string ReplayCameraType)
	{
		int index = 0;
		
		if(ReplayCameraType == "Wide")
		{
			index = Random.Range (0,WideCameras.Length);
			
			if(ActiveReplayCamera != null)
				ActiveReplayCamera.gameObject.SetActive(false);
			
			WideCameras[index].gameObject.SetActive(true);
			
			ActiveReplayCamera = WideCameras[index];
		}
		else
		if((ActiveReplayCamera !=null) && (ReplayCameraType == "Emotion"))
		{
			int bestPlayer = Random.Range (0,4);
			int emotionIndex = 2;
			
			if(bestPlayer == 0)
				emotionIndex = 2;
			else
			{
				if(CurrentTurn == "Ball")
					emotionIndex = 1;
				else
				if(CurrentTurn == "GK")
					emotionIndex = 0;
			}
			
			if(ActiveReplayCamera != null)
				ActiveReplayCamera.gameObject.SetActive(false);
			
			EmotionCameras[emotionIndex].gameObject.SetActive(true);
			
			ActiveReplayCamera = EmotionCameras[emotionIndex];
		}
	}

	
	private void SwitchUIs(string UIType)
	{
		// Exactly one of the main UI and the replay UI is shown; any other string leaves both as
		// they are.
		if(UIType == "root")
		{
			UIRoot.SetActive(true);
			UIReplay.SetActive(false);
		}
		else
		if(UIType == "replay")
		{
			UIRoot.SetActive(false);
			UIReplay.SetActive(true);
		}
	}

	private void InitializePenaltyField ()
	{
		BallLocationMarker = Environment.transform.FindChild("Markers/BallLocationMarker").gameObject;
		BallCameraLocationMarker = Environment.transform.FindChild("Markers/BallCameraLocationMarker").gameObject;
		GoalPostCameraLocationMarker = Environment.transform.FindChild("Markers/GoalPostCameraLocationMarker").gameObject;
		KickerLocationMarker = Environment.transform.FindChild("Markers/KickerLocationMarker").gameObject;
		
		Ball.transform.position = BallLocationMarker.transform.position;
		Ball.transform.rotation = BallLocationMarker.transform.rotation;
		
		// The tutorial hand is only used while game tips are on; the coroutine is started by name
		// so that ArrangeFieldAccordingToTurn can stop it by name.
		if(PlayerPrefs.GetString("GameTips") == "on")
		{
			PlaceTutorialHandAccordingToBall();
			StartCoroutine("TutorialHandAnimation");
		}

		SwitchCameras(true);
		ballCamera.transform.position = BallCameraLocationMarker.transform.position;
		ballCamera.transform.rotation = BallCameraLocationMarker.transform.rotation;
		
		goalPostCamera.transform.position = GoalPostCameraLocationMarker.transform.position;
		goalPostCamera.transform.rotation = GoalPostCameraLocationMarker.transform.rotation;
		
		PlayerKicker.transform.position = KickerLocationMarker.transform.position;
		PlayerKicker.transform.rotation = KickerLocationMarker.transform.rotation;
		
		AIKicker.transform.position = KickerLocationMarker.transform.position;
		AIKicker.transform.rotation = KickerLocationMarker.transform.rotation;
		
		finalBallCamPosition = ballCamera.transform.position;
		finalBallCamRotation = ballCamera.transform.localRotation;
		
		// Both keepers stand on the ground (y 0) centred on the goal, 0.3 units behind its origin
		// along z.
		PlayerPenaltyGK.transform.position = new Vector3 (GoalPost.transform.position.x,0,GoalPost.transform.position.z+0.3f);
		AIPenaltyGK.transform.position = new Vector3 (GoalPost.transform.position.x,0,GoalPost.transform.position.z+0.3f);

	}
	
	private void PlaceTutorialHandAccordingToBall()
	{
		mKickerTutorialHand.transform.position = new Vector3(BallLocationMarker.transform.position.x-0.2f, BallLocationMarker.transform.position.y, BallLocationMarker.transform.position.z);
	}
	
	/// <summary>
	/// Loops forever: 70 steps of 0.01 raise the hand by 0.7 units over about 2.1 seconds of scaled
	/// time, and then it drops back by the same 0.7 to start again.
	/// </summary>
	public IEnumerator TutorialHandAnimation()
	{
		Vector3 firstPosition = mKickerTutorialHand.transform.position;
		while(true)
		{
			for(int i = 0; i < 70; i ++)
			{
				mKickerTutorialHand.transform.localPosition += new Vector3(0.0f,0.01f,0.0f);
				yield return new WaitForSeconds(0.03f);
			}
			mKickerTutorialHand.transform.localPosition -= new Vector3(0.0f,0.7f,0.0f);
		}
	}
	
	private void InitScripts()
	{
		//normal scripts
		resourceLoaderScript = GetComponent<ResourceLoaderScript>();
		customizerScript = GetComponent<CustomizerScript>();
		//movement scripts
		BallScript = Ball.GetComponent<BallController>();
		AIKickerScript = AIKicker.GetComponent<AIKicker>();
		
		PlayerPenaltyGKScript = PlayerPenaltyGK.GetComponent<PenaltyGKScript>();
		AIPenaltyGKScript = AIPenaltyGK.GetComponent<PenaltyGKScript>();
	}

	/// <summary>
	/// Returns true and sets mWinner when the trailing side cannot catch up even by scoring all its
	/// remaining shots. It sets bLastShotPossibility when the next shot can decide. Example: AI 3,
	/// Player 1 with 1 shot left gives 2 &lt; 3, so the AI wins. With 2 shots left, 3 &lt; 3 fails
	/// but 3 &lt; 4 holds, so a last shot is flagged. On a tie, it is flagged only when
	/// PlayerShotCounter is 0.
	/// </summary>
	public bool CheckSpecialCasesAndDecideWinner()
	{
		bLastShotPossibility = false;
		bool bResult = false;
		
		//AI score is greater
		if(AIScore > PlayerScore)
		{
			if((PlayerScore + PlayerShotCounter) < AIScore)
			{
				bResult = true;
				mWinner = "AI";
				return bResult;
			}
			else
			if((PlayerScore + PlayerShotCounter) < (AIScore+1))
			{
				bLastShotPossibility = true;
				Debug.Log("AI LAST SHOT!!");
			}
		}
		else
		//Player Score is greater
		if(PlayerScore > AIScore)
		{
			if((AIScore + AIShotCounter) < PlayerScore)
			{
				bResult = true;
				mWinner = "Player";
				return bResult;
			}
			else
			if((AIScore + AIShotCounter) < (PlayerScore+1))
			{
				bLastShotPossibility = true;
				Debug.Log("PLAYER LAST SHOT!!");
			}
		}
		else
		{
			if(PlayerShotCounter== 0)
			{
				Debug.Log("LAST SHOT");
				bLastShotPossibility = true;
			}
		}
		
		return bResult;
	}
	
	/// <summary>
	/// Starts the end-of-match cutscene: the win sound plays for a player victory, the five
	/// cutscene characters get a random Win1 to Win5 or Loose1 to Loose5 trigger (int Range 1 to 6
	/// excludes 6), any masked object is restored, and the enabled gameplay camera plays its
	/// MatchEndCutscene clip. The tap button then leads to finishGame.
	/// </summary>
	public void EnterCutSceneMatchEnded()
	{
		AudioSource winSoundSource = null;
		if(mWinner == "Player")
		{
			winSoundSource = MatchWinSound.GetComponent<AudioSource>();
			winSoundSource.volume = GameProperties.SoundVolume;
			winSoundSource.Play();
			
		}
		EnableDisableCutScenePlayers(true);
		if(mWinner == "Player")
		{
			mCutSceneGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)").GetComponent<Animator>().SetTrigger("Win" + Random.Range(1,6).ToString());

			mCutScenePlayer1.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Win" + Random.Range(1,6).ToString());
			mCutScenePlayer2.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Win" + Random.Range(1,6).ToString());
			mCutScenePlayer3.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Win" + Random.Range(1,6).ToString());
			mCutScenePlayer4.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Win" + Random.Range(1,6).ToString());
		}
		else
		if(mWinner == "AI")
		{
			mCutSceneGK.transform.Find(GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)").GetComponent<Animator>().SetTrigger("Loose" + Random.Range(1,6).ToString());

			mCutScenePlayer1.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Loose" + Random.Range(1,6).ToString());
			mCutScenePlayer2.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Loose" + Random.Range(1,6).ToString());
			mCutScenePlayer3.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Loose" + Random.Range(1,6).ToString());
			mCutScenePlayer4.transform.Find("PlayerKickerP85(Clone)").GetComponent<Animator>().SetTrigger("Loose" + Random.Range(1,6).ToString());
		}
		
		// Restores every descendant of the masked object (inactive ones included): the tribune
		// wall goes to Ignore Raycast, everything else goes back to Default, and the collider is
		// re-enabled.
		if(MaskedObject != null)
		{
			Transform[] children = MaskedObject.GetComponentsInChildren<Transform>(true);
			foreach(Transform child in children)
			{
				if(child.name == "TribuneWall")
				{
					child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
				}
				else
				{
					child.gameObject.layer = LayerMask.NameToLayer("Default");
				}
			}

			MaskedObject.collider.enabled =true;
			
			MaskedObject = null;
		}

		// The characters in front of whichever gameplay camera is enabled are hidden, so they do
		// not appear among the cutscene characters.
		if(goalPostCamera.enabled == true)
		{
			PlayerPenaltyGK.SetActive(false);
			AIKicker.SetActive(false);
			goalPostCamera.GetComponent<Animation>().Play("MatchEndCutscene");
		}
		else
		if(ballCamera.enabled == true)
		{
			AIPenaltyGK.SetActive(false);
			PlayerKicker.SetActive(false);
			ballCamera.GetComponent<Animation>().Play("MatchEndCutscene");
		}
		mCutSceneTapButton.gameObject.SetActive(true);
	}
	
	public void onCutSceneTap()
	{
		mCutSceneTapButton.gameObject.SetActive(false);
		finishGame();
	}
	
	/// <summary>
	/// Sets the winner from the final score. On a tie it leaves mWinner empty and gives each side
	/// one more shot, which extends the shootout by a round.
	/// </summary>
	public void CheckScoreAndDecideWinner()
	{
		mWinner = string.Empty;
		
		if(AIScore > PlayerScore)
			mWinner = "AI";
		else
		if(PlayerScore > AIScore)
			mWinner = "Player";	
		else
		{
			PlayerShotCounter++;
			AIShotCounter++;
		}
	}
	
	//Switch kicker field 
	public void ArrangeFieldAccordingToTurn(string turn) 
	{
		// Sets up a new turn. Apart from the first call (TotalShots 0), it switches actors,
		// re-poses keepers, kickers and ball, and re-arms the goal trigger. It then restores last
		// turn's masked object before checking for a new one, and starts the stress sequence when
		// the coming shot can decide the match.
		CurrentTurn = turn;
		
		if(PlayerPrefs.GetString("GameTips") == "on" && CurrentTurn == "Ball")
		{
			PlaceTutorialHandAccordingToBall();
			// Stopping by name first keeps only one hand loop running.
			StopCoroutine("TutorialHandAnimation");
			StartCoroutine("TutorialHandAnimation");
		}
		
		//reset references except First
		if(TotalShots != 0)
		{	
			StartCoroutine(WaitForSwitch());
			
			PositionGKOnSwitch();
			ResetBallOnSwitch();
			GoalTrigger.SetActive(true);
		}
		
		// On the player's keeper turn a distraction sound plays at half volume; aiKick stops it 2
		// seconds after the kick.
		if(CurrentTurn == "GK")
		{
			DistractPlayerSource.volume = GameProperties.SoundVolume/2;
			DistractPlayerSource.Play();
		}
		
		//masked object back visible
		if(MaskedObject != null)
		{
			// This loop goes over the direct children only, giving them the same layer rules as in
			// EnterCutSceneMatchEnded.
			foreach (Transform child in MaskedObject.transform)
			{
				if(child.name == "TribuneWall")
				{
					child.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
				}
				else
				{
					child.gameObject.layer = LayerMask.NameToLayer("Default");
				}
				
			}
			MaskedObject.collider.enabled =true;
			
			MaskedObject = null;
		}
		
		// Runs after WaitForSwitch has already switched cameras synchronously, so Camera.main here
		// is the camera for the new turn.
		if(TotalShots != 0)
		{
			CheckIfBallCameraIsBehindAdvertisementBoards();
		}
		
		// =========== Project 117 =============
		if(bLastShotPossibility)
		{
			if(CurrentTurn == "Ball")
			{
				if(BallScript.PlayerKickerAnimator)
				{
					// Input events are removed while the stress animation plays; Update
					// re-subscribes them once the animator leaves shooterStress.
					BallScript.UnsubscribeEvent();
					mStressAnimationTapButton.gameObject.SetActive(true);
					BallScript.PlayerKickerAnimator.SetTrigger("shooterStress");
					AIPenaltyGKScript.animator.SetTrigger("GKLastShoot");
					PlayerStressCamera.gameObject.SetActive(true);
				}
			}
			else
			if(CurrentTurn == "GK")
			{
				if(BallScript.AIKickerAnimator)
				{
					PlayerPenaltyGKScript.UnsubscribeEvent();
					mStressAnimationTapButton.gameObject.SetActive(true);
					BallScript.AIKickerAnimator.SetTrigger("shooterStress");
					PlayerPenaltyGKScript.animator.SetTrigger("GKLastShoot");
					GKStressCamera.gameObject.SetActive(true);
				}
			}
			mIndicatorController.showLastBallIndicator();
		}
		// =========== Project 117 =============
	}
	
	private void ResetBallOnSwitch()
	{
		// Clears leftover physics motion from the last shot before putting the ball back on its
		// marker.
		Ball.rigidbody.velocity = Vector3.zero;
		Ball.rigidbody.angularVelocity = Vector3.zero;
		Ball.transform.position = BallLocationMarker.transform.position;
		Ball.transform.rotation = BallLocationMarker.transform.rotation;
		
		PlayerPenaltyGK.transform.LookAt(AIKicker.transform);
		AIPenaltyGK.transform.LookAt(PlayerKicker.transform);
	}
	
	private void PositionGKOnSwitch ()
	{
		PlayerPenaltyGK.transform.position = new Vector3 (GoalPost.transform.position.x,0,GoalPost.transform.position.z+0.3f);
		AIPenaltyGK.transform.position = new Vector3 (GoalPost.transform.position.x,0,GoalPost.transform.position.z+0.3f);
		
		// The child models' local offsets are zeroed so that each turn starts exactly at the
		// parent position, whatever the animations left behind.
		PlayerPenaltyGK.transform.Find(GameProperties.locationType + "_penaltyPlayerGK(Clone)").localPosition = Vector3.zero;
		AIPenaltyGK.transform.Find(GameProperties.locationType + "_penaltyAIGK(Clone)").localPosition = Vector3.zero;
		
		PlayerKicker.transform.position = KickerLocationMarker.transform.position;
		PlayerKicker.transform.rotation = KickerLocationMarker.transform.rotation;
		
		PlayerKicker.transform.Find("PlayerKickerP"+PlayerKickerHeight+"(Clone)").localPosition = Vector3.zero;
		PlayerKicker.transform.Find("PlayerKickerP"+PlayerKickerHeight+"(Clone)").localRotation = Quaternion.identity;

		AIKicker.transform.position = KickerLocationMarker.transform.position;
		AIKicker.transform.rotation = KickerLocationMarker.transform.rotation;
		
		AIKicker.transform.Find("AIKickerP"+AIKickerHeight+"(Clone)").localPosition = Vector3.zero;
		AIKicker.transform.Find("AIKickerP"+AIKickerHeight+"(Clone)").localRotation = Quaternion.identity;
	}
	
	//AI kicks after 3 seconds!!
	private IEnumerator aiKick ()
	{
		// WaitForSeconds uses scaled time, so the AI kick is held back while the game is paused
		// with timeScale 0.
		yield return new WaitForSeconds(3f);
		
		//increase total shot attempt
		TotalShots ++;
		AIKickerScript.kick();
		AIShotCounter --;
		
		yield return new WaitForSeconds(2f);
		DistractPlayerSource.Stop();
	}
	
	/// <summary>
	/// Projects the ball to the screen through Camera.main and casts a ray from that camera through
	/// the same pixel. If the first collider hit is not the ball, the field or the mid collider
	/// (and, on the kicking turn, not the middle barrier), that object is treated as blocking the
	/// view. Its direct children go to the "barrier" layer and its collider is disabled, and it is
	/// stored in MaskedObject for restoration. Only one object is masked per turn.
	/// </summary>
	public void CheckIfBallCameraIsBehindAdvertisementBoards()
	{	
		if(CurrentTurn == "GK")
		{
			//ball position to screen point
			Vector3 pos = Camera.main.WorldToScreenPoint(Ball.transform.position);
			
			//forming ray from ballcamera position
			Ray ray = Camera.main.ScreenPointToRay(pos);
			
			RaycastHit hitInfo;
			if(Physics.Raycast(ray, out hitInfo) == true)
			{
				Debug.Log("Tag" + hitInfo.collider.gameObject.tag);
				
				if(hitInfo.collider.gameObject.name != "ball" && hitInfo.collider.gameObject.tag != "field" && hitInfo.collider.gameObject.name != "MidCollider")
				{
					MaskedObject = hitInfo.collider.gameObject;
					
					foreach (Transform child in MaskedObject.transform)
					{
						child.gameObject.layer = LayerMask.NameToLayer("barrier");
					}
					
					MaskedObject.collider.enabled = false;
				}
			}
		}
		else
		if(CurrentTurn == "Ball")
		{
			//ball position to screen point
			Vector3 pos = Camera.main.WorldToScreenPoint(Ball.transform.position);
			
			//forming ray from ballcamera position
			Ray ray = Camera.main.ScreenPointToRay(pos);
			
			RaycastHit hitInfo;
			if(Physics.Raycast(ray, out hitInfo) == true)
			{
				Debug.Log("Tag" + hitInfo.collider.gameObject.tag);
				
				if(hitInfo.collider.gameObject.name != "ball" && hitInfo.collider.gameObject.tag != "field" && hitInfo.collider.gameObject.name != "MidCollider" && hitInfo.collider.gameObject.name != "MiddleBarrierComponents")
				{
					MaskedObject = hitInfo.collider.gameObject;
					
					foreach (Transform child in MaskedObject.transform)
					{
						child.gameObject.layer = LayerMask.NameToLayer("barrier");
					}
					
					MaskedObject.collider.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Freezes time and fills the game-ended panel of the current mode with the score and shot
	/// count. Modes other than "tournament" and "5on5" only freeze time.
	/// </summary>
	private void WaitForWhistleEnd()
	{		
		Time.timeScale = 0f;
		
		if(GameProperties.gameMode == "tournament")
		{
			GameEndedScript ges = TournamentGameEndedPanel.GetComponent<GameEndedScript>();
			ges.fillCurrentMatch(PlayerScore, AIScore, TotalShots, false);
		}
		else
		if(GameProperties.gameMode == "5on5")
		{
			GameEndedScript ges = MatchGameEndedPanel.GetComponent<GameEndedScript>();
			ges.fillCurrentMatch(PlayerScore, AIScore, TotalShots, false);
		}
	}
	
	void finishGame ()
	{
		// The analytics value combines both scores: 3 to 2 reports 3.2.
		GA.API.Design.NewEvent("EndScene:" + GameProperties.gameMode + ":" + GameProperties.playMode, PlayerScore+0.1f*AIScore);
		WaitForWhistleEnd ();
	}
	
	public void abandonGame ()
	{
		// An abandoned match is recorded as a 0 to 3 loss.
		GameEndedScript ges = TournamentGameEndedPanel.GetComponent<GameEndedScript>();
		ges.fillCurrentMatch(0, 3, TotalShots, true);
		
		Debug.Log("Stage:" + GameProperties.tournamentStage);
		
		// Stages 1 to 4 return to the tournament scene; stage 0 or 5 and above go to the main
		// menu.
		if(GameProperties.tournamentStage < 5 && GameProperties.tournamentStage != 0)
			Application.LoadLevel("TournamentScene");
		else
			Application.LoadLevel("MainMenuScene");
	}
	
	//Project117
	public void onPauseClicked()
	{
		// Pausing freezes scaled time, which also halts WaitForSeconds-based coroutines such as
		// aiKick; the Android back handler in Update restores timeScale 1.
		Time.timeScale = 0;
		
		if(GameProperties.gameMode == "tournament")
		{
			TournamentPausePanel.SetActive(true);
		}
		else
		if(GameProperties.gameMode == "5on5")
		{
			MatchPausePanel.SetActive(true);
		}
	}
	
	//Project117
	private void __EZR_live_ready()
	{
		// Not called from this class; it only hands off to WaitForResetAfterReplay.
		WaitForResetAfterReplay();
	}
	
	//Project117
	private void __EZR_replay_ready()
	{
		// Not called from this class; it only hands off to WaitForResetAfterSwitchingReplay.
		WaitForResetAfterSwitchingReplay();
	}

	/// <summary>
	/// A wide camera must be picked here, because the "Emotion" switch in Update only works once
	/// ActiveReplayCamera is set.
	/// </summary>
	private void WaitForResetAfterSwitchingReplay()
	{
		SwitchReplayCameras("Wide");
		SwitchUIs("replay");
		
		UIReplay.transform.Find("ReplayButton").gameObject.SetActive(true);
		UIReplay.transform.Find("ContinueButton").gameObject.SetActive(true);
		UIReplay.transform.Find("Container").gameObject.SetActive(false);

		mFlashingReplay.gameObject.SetActive(true);
	}

	/// <summary>
	/// Puts the ball controller back into live state, hides the replay camera and clears the
	/// recorder's object mappings, so that the next turn's WaitForSwitch registers a fresh set. It
	/// also clears bReplayDisabled so replay can be left again.
	/// </summary>
	private void WaitForResetAfterReplay()
	{		
		BallScript.ResetAfterReplay();
		ActiveReplayCamera.gameObject.SetActive(false);
		
		// Without this clear the recorder would still hold this turn's objects when the next turn
		// marks its own.
		EZReplayManager.get.gOs2propMappings.Clear();

		SwitchUIs("root");
		
		UIReplay.transform.Find("ReplayButton").gameObject.SetActive(true);
		UIReplay.transform.Find("ContinueButton").gameObject.SetActive(true);
		UIReplay.transform.Find("Container").gameObject.SetActive(false);
		
		bReplayDisabled = false;
	}

	public void onContinueClicked()//Replay Skip
	{
		GA.API.Design.NewEvent("ReplaySkipped");
		// bReplayDisabled blocks a second switch to live until WaitForResetAfterReplay has
		// finished.
		if(!bReplayDisabled)
		{
			bReplayDisabled = true;
			Time.timeScale = 1;
			ActiveReplayCamera.gameObject.SetActive(false);
			EZReplayManager.get.switchModeTo(ViewMode.LIVE);
		}
	}	

	/// <summary>
	/// Opens the full replay controls, caches the progress slider that Update and the slider
	/// handlers use, and stops playback so the user starts it.
	/// </summary>
	public void onReplayClicked()//Main replay button click
	{
		UIReplay.transform.Find("ReplayButton").gameObject.SetActive(false);
		UIReplay.transform.Find("ContinueButton").gameObject.SetActive(false);
		UIReplay.transform.Find("Container").gameObject.SetActive(true);
		
		mFlashingReplay.gameObject.SetActive(false);

		ReplayProgressSlider = UIReplay.transform.Find("Container/ReplayProgressPanel/ReplaySlider").gameObject.GetComponent<UISlider>();

		EZReplayManager.get.stop();
	}

	public void onReplayPlayClicked()
	{
		// The visible texture decides the action: the pause icon means playback is running, so it
		// pauses; the play icon resumes from the start position 0.
		if(mReplayPauseTexture.activeInHierarchy)
		{
			EZReplayManager.get.pause();
			mReplayPlayTexture.SetActive(true);
			mReplayPauseTexture.SetActive(false);
		}
		else
		if(mReplayPlayTexture.activeInHierarchy)
		{
			EZReplayManager.get.play(0,true,false,false);
			mReplayPlayTexture.SetActive(false);
			mReplayPauseTexture.SetActive(true);
		}
	}

	public void onReplayStopClicked()
	{
		EZReplayManager.get.stop();
		ReplayProgressSlider.value = 0;
	}

	public void onReplayQuitClicked()
	{
		if(!bReplayDisabled)
		{
			bReplayDisabled = true;
			Time.timeScale = 1;
			ActiveReplayCamera.gameObject.SetActive(false);
			EZReplayManager.get.switchModeTo(ViewMode.LIVE);
		}
	}

	public void onReplayReplayClicked()
	{
		// The replay is stopped first and restarted after a short coroutine wait, so playing again
		// does not happen in the same frame as the stop.
		EZReplayManager.get.stop();
		StartCoroutine(WaitReplayStop());
	}
	
	public IEnumerator WaitReplayStop()
	{
		yield return new WaitForSeconds(0.01f);
		EZReplayManager.get.play(0,true,false,false);
	}

	public void onReplayProgressSliderButtonClicked()
	{
		EZReplayManager.get.pause();
		mReplayPlayTexture.SetActive(true);
		mReplayPauseTexture.SetActive(false);
		// Seeks to the slider fraction of the recording: 0.5 with maxPositions 300 seeks to 150.
		// It then resumes playback.
		EZReplayManager.get.recorderPosition = (int)(ReplayProgressSlider.value * EZReplayManager.get.maxPositions);
		EZReplayManager.get.execRecorderAction();
		EZReplayManager.get.play(0,true,false,false);
	}

	public void onReplayProgressSliderValueChanged()
	{
		// Only seeks when not playing, so the progress writes Update makes to the slider during
		// playback do not feed back as seeks.
		if(EZReplayManager.get.getCurrentAction() != ActionMode.PLAY)
		{
			EZReplayManager.get.recorderPosition = (int)(ReplayProgressSlider.value * EZReplayManager.get.maxPositions);
			EZReplayManager.get.execRecorderAction();
		}
	}

	public void onCamSelectButtonClicked()
	{
		ActiveReplayCamera.gameObject.SetActive(false);
		
		// Cycles Cam0, Cam1, Cam2 and then back to Cam0, because the counter is taken modulo 3
		// after each use.
		cameraDictionary["Cam" + ReplayCamNumber.ToString()].gameObject.SetActive(true);
		ActiveReplayCamera = cameraDictionary["Cam" + ReplayCamNumber.ToString()];
		
		ReplayCamNumber ++;
		ReplayCamNumber %= 3;
	}
	
	/// <summary>
	/// Sends "skip" to the kicker and keeper animators to cut the stress animation short. Update
	/// then sees the kicker leave shooterStress and restores the input events.
	/// </summary>
	public void onStressAnimationTap()
	{
		if(CurrentTurn == "Ball")
		{
			if(BallScript.PlayerKickerAnimator)
			{
				BallScript.PlayerKickerAnimator.SetTrigger("skip");
				AIPenaltyGKScript.animator.SetTrigger("skip");
			}
		}
		else
		if(CurrentTurn == "GK")
		{
			if(BallScript.AIKickerAnimator)
			{
				BallScript.AIKickerAnimator.SetTrigger("skip");
				PlayerPenaltyGKScript.animator.SetTrigger("skip");
			}
		}
		
		GKStressCamera.gameObject.SetActive(false);
		PlayerStressCamera.gameObject.SetActive(false);
		
		mStressAnimationTapButton.gameObject.SetActive(false);
	}
	
	private void EnableDisableCutScenePlayers(bool bActive)
	{
		mCutSceneGK.SetActive(bActive);
		mCutScenePlayer1.SetActive(bActive);
		mCutScenePlayer2.SetActive(bActive);
		mCutScenePlayer3.SetActive(bActive);
		mCutScenePlayer4.SetActive(bActive);
	}
	
	/// <summary>
	/// After 2 seconds, hides the cutscene characters and places them around the point (0, -39)
	/// with radius 4. Player1 stands at the centre, and the keeper and players 2 to 4 get random
	/// spots in the four quarters between the compass points (0,-43), (-4,-39), (0,-35) and
	/// (4,-39), each pulled 1 unit toward the next. For example, the keeper lands with x between -4
	/// and -1 and z between -43 and -40. All of them face Player1.
	/// </summary>
	private IEnumerator SpawnPlayersForCutSceneCoroutine()
	{
		yield return new WaitForSeconds(2f);
		EnableDisableCutScenePlayers(false);
		
		float radius = 4f;
		float offset = 1f;
		Vector2 center = new Vector2(0, -39);
		
		Vector2 region1 = new Vector2(center.x,center.y-radius);
		Vector2 region2 = new Vector2(center.x-radius,center.y);
		Vector2 region3 = new Vector2(center.x,center.y+radius);
		Vector2 region4 = new Vector2(center.x+radius,center.y);
		
		Vector2 gkRegion = new Vector2(Random.Range(region1.x-offset, region2.x), Random.Range(region1.y, region2.y-offset));
		Vector2 player2Region = new Vector2(Random.Range(region2.x, region3.x-offset), Random.Range(region2.y+offset, region3.y));
		Vector2 player3Region = new Vector2(Random.Range(region3.x+offset, region4.x), Random.Range(region3.y, region4.y+offset));
		Vector2 player4Region = new Vector2(Random.Range(region4.x, region1.x+offset), Random.Range(region4.y-offset, region1.y));
		
		// The prefabs are loaded while the characters are hidden; EnterCutSceneMatchEnded shows
		// them.
		customizerScript.LoadCutsceneGKPrefab();
		customizerScript.LoadCutscenePlayerPrefab("Player1");
		customizerScript.LoadCutscenePlayerPrefab("Player2");
		customizerScript.LoadCutscenePlayerPrefab("Player3");
		customizerScript.LoadCutscenePlayerPrefab("Player4");
		
		mCutSceneGK.transform.position = new Vector3 (gkRegion.x,PlayerPenaltyGK.transform.position.y,gkRegion.y);
		mCutScenePlayer1.transform.position = new Vector3 (center.x,PlayerPenaltyGK.transform.position.y,center.y);
		mCutScenePlayer2.transform.position = new Vector3 (player2Region.x,PlayerPenaltyGK.transform.position.y,player2Region.y);
		mCutScenePlayer3.transform.position = new Vector3 (player3Region.x,PlayerPenaltyGK.transform.position.y,player3Region.y);
		mCutScenePlayer4.transform.position = new Vector3 (player4Region.x,PlayerPenaltyGK.transform.position.y,player4Region.y);
		
		mCutSceneGK.transform.LookAt(mCutScenePlayer1.transform);
		mCutScenePlayer2.transform.LookAt(mCutScenePlayer1.transform);
		mCutScenePlayer3.transform.LookAt(mCutScenePlayer1.transform);
		mCutScenePlayer4.transform.LookAt(mCutScenePlayer1.transform);
	}
	
	/// <summary>
	/// Skipping snaps the ball camera straight to its marker pose and sets field of view 25,
	/// instead of the 24.5 the intro clip ends on. The start whistle plays at full user volume.
	/// </summary>
	public void onIntroAnimationSkipClicked()
	{
		ballCameraAnimation.Stop("Intro");
		
		ballCamera.transform.position = BallCameraLocationMarker.transform.position;
		ballCamera.transform.rotation = BallCameraLocationMarker.transform.rotation;
		
		WhistleStartSource.volume = GameProperties.SoundVolume;
		WhistleStartSource.Play();
		ballCamera.fieldOfView = 25;
		mIntroAnimationSkipButton.gameObject.SetActive(false);
	}
}
