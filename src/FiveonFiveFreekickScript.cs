/*
 * Runs a free-kick shootout scene in Unity. It loads the environment, the goal and the characters,
 * picks a random ball spot from weighted field regions, and works out where the cameras,
 * goalkeepers, kickers and defensive wall go from the ball's position relative to the goal. Turns
 * alternate between "Ball" (the player kicks against the AI keeper) and "GK" (the player keeps
 * against the AI kicker). ArrangeFieldAccordingToTurn drives each turn and rebuilds the field only
 * when TotalShots is even, so both sides shoot from the same spot. Scores and remaining-shot
 * counters decide early winners, last-shot stress animations and the end cut scene. Replays go
 * through EZReplayManager, whose mode-change messages swap cameras and UI, and Update follows
 * replay progress, stress animation state and the Android back key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class FiveonFiveFreekickScript : MonoBehaviour
{
    /// <summary>
    /// Offsets added to the ball-to-goal distance when cameras are placed on the goal-to-ball line,
    /// with one set per location type chosen by GameProperties.locationType. Example for the
    /// stadium: a ball 20 from the goal centre gives a ball-camera radius of 40, so the camera sits
    /// 20 behind the ball.
    /// </summary>
    float StadiumBallDistanceToBallCameraHypotenuse = 20;
    float StadiumBallDistanceToGoalPostCameraHypotenuse = 12;
    float StadiumKickerDistanceToCameraHypotenuse = 3f;
    /// <summary>
    /// Distances from the ball, measured along its line to the goal corner on its side, where the
    /// wall's near and far points are placed. Only the stadium and indoor branches of the barrage
    /// calculations read them.
    /// </summary>
    float StadiumBarrageMinZDistance = 9.15f;
    float StadiumBarrageMaxZDistance = 12.15f;

    float IndoorBallDistanceToBallCameraHypotenuse = 10;
    float IndoorBallDistanceToGoalPostCameraHypotenuse = 8;
    float IndoorKickerDistanceToCameraHypotenuse = 1.4f;
    float IndoorBarrageMinZDistance = 3;
    float IndoorBarrageMaxZDistance = 5;

    /// <summary>
    /// Outdoor uses the same camera and kicker offsets as the stadium and has no wall distances of
    /// its own.
    /// </summary>
    float OutdoorBallDistanceToBallCameraHypotenuse = 20;
    float OutdoorBallDistanceToGoalPostCameraHypotenuse = 12;
    float OutdoorKickerDistanceToCameraHypotenuse = 3f;
    /// <summary>
    /// HalfField and PenaltyArea are only looked up for the stadium. HalfField's renderer bounds
    /// form the grid of stadium ball regions.
    /// </summary>
    private GameObject HalfField;
    private GameObject PenaltyArea;
    private GameObject GoalPost;
    private GameObject GoalTrigger;
    private GameObject Environment;
    /// <summary>
    /// Block is the parent that each new BarrageContainer is attached to, so hiding it in the end
    /// cut scene hides the whole wall.
    /// </summary>
    public GameObject BlockPrefab;
    public GameObject Block;
    private ResourceLoaderScript resourceLoaderScript;
    private CustomizerScript customizerScript;
    private BallController BallScript;
    private AIKicker AIKickerScript;

    List<FieldRegion> HighProbabilityFootballFieldRegionList = new List<FieldRegion>(); // will help to decide ball's area
    List<FieldRegion> LowProbabilityFootballFieldRegionList = new List<FieldRegion>();

    /// <summary>
    /// Each location keeps a high-probability and a low-probability list, and
    /// ChooseFootballFieldRegion draws from the high list with chance HighProbabilityNumber. The
    /// lists are filled once in Start and never cleared.
    /// </summary>
    List<FieldRegion> HighProbabilityIndoorRegionList = new List<FieldRegion>();
    List<FieldRegion> LowProbabilityIndoorRegionList = new List<FieldRegion>();

    List<FieldRegion> HighProbabilityOutdoorRegionList = new List<FieldRegion>();
    List<FieldRegion> LowProbabilityOutdoorRegionList = new List<FieldRegion>();

    /// <summary>
    /// Two goalkeeper rigs: PlayerFreeKickGK is active on "GK" turns and AIFreeKickGK on "Ball"
    /// turns (see SwitchGKs). Each holds a clone child named after the location type, whose local
    /// transform is reset between shots.
    /// </summary>
    public GameObject PlayerFreeKickGK;
    public GameObject AIFreeKickGK;

    FreeKickGKScript AIFreeKickGKScript;
    FreeKickGKScript PlayerFreeKickGKScript;

    public GameObject BallTriggerForFK;
    /// <summary>
    /// goalPostCamera views from behind the goal on player-keeper turns and ballCamera from behind
    /// the ball on player kicks. SwitchCameras keeps one of them active and tagged MainCamera. The
    /// two stress cameras only show during last-shot animations.
    /// </summary>
    public Camera goalPostCamera;
    public Camera ballCamera;
    public Camera GKStressCamera;
    public Camera PlayerStressCamera;
    /// <summary>
    /// Both kicker rigs share one position and rotation, set in
    /// PlaceKickerAccordingToBallAndGoalPost, and only the one for the current turn is active.
    /// </summary>
    public GameObject AIKicker;
    public GameObject PlayerKicker;
    /// <summary>
    /// Wall players for the current spot. SpawnBlocks destroys and refills the list, and
    /// ChangeShadersOfObjects walks it to fade them.
    /// </summary>
    public List<GameObject> BlockList = new List<GameObject>();

    /// <summary>
    /// Re-instantiated from the prefab on every SpawnBlocks call, placed at the chosen wall point
    /// and turned to face the ball camera.
    /// </summary>
    private GameObject BarrageContainer;
    public GameObject BarrageContainerPrefab;

    /// <summary>
    /// Near and far wall points, recomputed by CalculateBarrageRegion each time the field is
    /// rebuilt. Both objects are created in Start before the first build writes to them.
    /// </summary>
    BarrageRegion barrageRegionMinLine;
    BarrageRegion barrageRegionMaxLine;

    /// <summary>
    /// Region the ball was last placed in. Its MaxBarrageNumber scales the wall size.
    /// </summary>
    private FieldRegion ActiveFootballFieldRegion;

    #region initial positions
    /// <summary>
    /// Poses saved when the field is built. PositionGKOnSwitch and ResetBallOnSwitch restore them
    /// so the second shot from a spot starts from the same setup, and the replay and stress cameras
    /// aim at them.
    /// </summary>
    Vector3 InitialBallPosition;
    Vector3 InitialGKPosition;
    Vector3 InitialPlayerKickerPosition;
    Quaternion InitialPlayerKickerRotation;
    Vector3 InitialBarrageContainerPosition;
    Quaternion InitialBarrageContainerRotation;

    #endregion

    #region mask object

    /// <summary>
    /// Obstacle between the camera and the ball that has been moved to the "barrier" layer with its
    /// collider off. It is restored and cleared at the next turn change or at match end.
    /// </summary>
    GameObject MaskedObject;

    #endregion

    #region Kicker and GK texts
    public UILabel WinnerText;
    /// <summary>
    /// Both heights are fixed to "85" in Start. They form the kicker clone child names, such as
    /// "PlayerKickerP85(Clone)", that are used for lookups and replay marking.
    /// </summary>
    string PlayerKickerHeight;
    string AIKickerHeight;
    #endregion


    public string StadiumOrIndoorAndOutdoor;
    string IndoorIndex;
    string OutdoorIndex;

    /// <summary>
    /// Counts kicks taken. Zero marks the first setup, and the parity decides when
    /// ArrangeFieldAccordingToTurn rebuilds the field.
    /// </summary>
    [HideInInspector]
    public int TotalShots;
    /// <summary>
    /// PlayerScore and AIScore are compared by both winner checks and passed to the end panel.
    /// </summary>
    [HideInInspector]
    public int PlayerScore;
    [HideInInspector]
    public int AIScore;
    /// <summary>
    /// Shots each side still has, starting at 5. aiKick counts AI shots down, a tie in
    /// CheckScoreAndDecideWinner adds one to both, and CheckSpecialCasesAndDecideWinner compares
    /// score plus shots left to spot a decided match.
    /// </summary>
    [HideInInspector]
    public int PlayerShotCounter = 5;
    [HideInInspector]
    public int AIShotCounter = 5;

    float HighProbabilityNumber = 0.3f; // probability of ball position that can be selected

    /// <summary>
    /// The ratio CurrentDifficultyLevel / MaxDifficultyLevel (0.6 with these values) scales the
    /// wall size and picks where between the near and far wall points the wall stands.
    /// </summary>
    float MaxDifficultyLevel = 10;
    float CurrentDifficultyLevel = 6; // increase or decrease barrage number
    int CharacterModelNumber = 3; // for random model char spawning a 
    /// <summary>
    /// BlockNumber is a float, so the loop i &lt; BlockNumber in SpawnBlocks rounds up: 1.8 gives 2
    /// players and 3.0 gives 3.
    /// </summary>
    float BlockNumber; // final barrage number

    /// <summary>
    /// Compared as a string throughout: "Ball" means the player kicks and "GK" means the player
    /// keeps. Any other value matches none of the branches.
    /// </summary>
    public string CurrentTurn = "Ball";
    public GameObject Ball;

    /// <summary>
    /// Ball camera pose computed by PlaceBallCameraAccordingToBallAndGoalPost. playIntroAnimation
    /// uses it as the last keyframe, so the intro ends at the gameplay view.
    /// </summary>
    Vector3 finalBallCamPosition;
    Quaternion finalBallCamRotation;
    public Animation ballCameraAnimation;

	
	/// <summary>
	/// End, pause and abandon panels. The back-key handling in Update, WaitForWhistleEnd and
	/// onPauseClicked choose between the tournament and match versions by GameProperties.gameMode.
	/// </summary>
	public GameObject TournamentGameEndedPanel;
    public GameObject MatchGameEndedPanel;
    public GameObject TournamentPausePanel;
    public GameObject MatchPausePanel;
    public GameObject TournamentAbandonPanel;
    public GameObject FinalGameEndedPanel;

    float BallTriggerForFKOffsetZ = 1; // to make sure ball scores a goal

    /// <summary>
    /// bReplayDisabled blocks a second switch to live until WaitForResetAfterReplay clears it.
    /// bLastShotPossibility is set by CheckSpecialCasesAndDecideWinner and read at the next turn
    /// change. bStressShotActive tracks whether the current kicker animator is in the shooterStress
    /// state.
    /// </summary>
    bool bReplayDisabled;
    bool bLastShotPossibility;
    bool bStressShotActive;

    public GameObject mSpectators;

    #region cutscene players
    /// <summary>
    /// Cut scene figures, placed by SpawnPlayersForCutSceneCoroutine and animated by
    /// EnterCutSceneMatchEnded.
    /// </summary>
    public GameObject mCutSceneGK;
    public GameObject mCutScenePlayer1;
    public GameObject mCutScenePlayer2;
    public GameObject mCutScenePlayer3;
    public GameObject mCutScenePlayer4;
    #endregion

    /// <summary>
    /// Placed beside the ball and bobbed by TutorialHandAnimation while game tips are "on".
    /// </summary>
    public GameObject mKickerTutorialHand;
    public UIButton mIntroAnimationSkipButton;

    #region sounds
    /// <summary>
    /// Start re-reads both whistle sources from their sound objects, replacing any values set in
    /// the inspector.
    /// </summary>
    public GameObject WhistleStartSound;
    public AudioSource WhistleStartSource;
    public GameObject WhistleEnd;
    public AudioSource WhistleEndSource;
    public GameObject MatchWinSound;
    public AudioSource mStaticSound;
    public AudioSource DistractPlayerSource;
    #endregion

    #region replay
    /// <summary>
    /// Replay camera shown now. SwitchReplayCameras and onCamSelectButtonClicked turn it off before
    /// activating another.
    /// </summary>
    private Camera ActiveReplayCamera;
    public Camera[] WideCameras;
    public Camera[] EmotionCameras;
    public GameObject UIRoot;
    public GameObject UIReplay;
    private UISlider ReplayProgressSlider;
    private int ReplayCamNumber;
    #endregion

    public UIButton mStressAnimationTapButton;
    public UIButton mCutSceneTapButton;
    public UITexture mFlashingReplay;
    public IndicatorController mIndicatorController;
    public GameObject mReplayPauseTexture;
    public GameObject mReplayPlayTexture;

    /// <summary>
    /// Static, so the AudioSource found on the first load is reused whenever the scene loads again.
    /// Awake stops it and OnDestroy restarts it.
    /// </summary>
    private static AudioSource music;

    /// <summary>
    /// Holds "Player", "AI" or empty. The cut scene reads it to choose the sound and animations.
    /// </summary>
    string mWinner = string.Empty;
    /// <summary>
    /// Replay camera lookup for onCamSelectButtonClicked, filled in Start with keys Cam0 to Cam2
    /// for the wide cameras and Cam4 for the first emotion camera.
    /// </summary>
    Dictionary<string, Camera> cameraDictionary = new Dictionary<string, Camera>();

    /// <summary>
    /// Restarts the shared music when this object is destroyed, for example on leaving the scene.
    /// Nothing happens if no music object was ever found.
    /// </summary>
    void OnDestroy()
    {
        if ( music != null )
        {
            music.Play();
        }
    }

    /// <summary>
    /// Only the first load searches by the "Music" tag. Later loads reuse the static reference and
    /// just stop it.
    /// </summary>
    void Awake() 
     {
        // Get the background music playing from MenuScene and stop it on GameScene
        if ( music == null )
        {
            GameObject MusicObject = GameObject.FindGameObjectWithTag( "Music" );
            if ( MusicObject != null )
            {
                music = MusicObject.GetComponent<AudioSource>();
                music.Stop();
            }
        }
        else
        {
            music.Stop();
        }
     }
    
    /// <summary>
    /// Setup order matters. Components are fetched before anything uses them, and the environment
    /// and goal are loaded before their children are looked up. The region lists are filled before
    /// ArrangeFieldAccordingToTurn("Ball") builds the first field, and that build sets
    /// finalBallCamPosition and finalBallCamRotation before playIntroAnimation reads them.
    /// </summary>
    void Start()
    {
        GA.API.Design.NewEvent( "EnterScene:" + GameProperties.gameMode + ":" + GameProperties.playMode );
        Handheld.StopActivityIndicator();
        // The background loop plays at half the stored sound volume.
        mStaticSound.volume = GameProperties.SoundVolume / 2;
        mStaticSound.Play();

        WhistleStartSource = WhistleStartSound.GetComponent<AudioSource>();
        WhistleEndSource = WhistleEnd.GetComponent<AudioSource>();
        // Indoor and outdoor regions come from RegionContainer under these keys, read in
        // PopulateFootballFieldRegionLists.
        IndoorIndex = "futsalBigField";
        OutdoorIndex = "futsalLittleField";
        // Must run before the loader and customizer calls below, which use the components it
        // fetches.
        InitScripts();
        Environment = resourceLoaderScript.loadEnvironment();
        GoalPost = resourceLoaderScript.loadGoalPost();

		PlayerKickerHeight = "85";
		customizerScript.LoadCharacterPrefabs( PlayerKickerHeight, "PlayerKicker" );
        BallScript.PlayerHeight = PlayerKickerHeight;

		AIKickerHeight = "85";
		customizerScript.LoadCharacterPrefabs( AIKickerHeight, "AIKicker" );
        BallScript.AIKickerHeight = AIKickerHeight;

		customizerScript.LoadGKPrefabs( "PlayerKicker" );
		customizerScript.LoadGKPrefabs( "AIKicker" );

        // GoalTrigger must exist under the goal post, because reading .gameObject from a missing
        // child throws.
        GoalTrigger = GoalPost.transform.FindChild( "GoalTrigger" ).gameObject;


        // Stadium areas
        if ( GameProperties.locationType == "stadium" )
        {
            HalfField = Environment.transform.FindChild( "halfField" ).gameObject;
            PenaltyArea = Environment.transform.FindChild( "penaltyArea" ).gameObject;
        }

        customizerScript.LoadBallMaterials();

        // Spectators
        GameObject SpectatorModel = Environment.transform.FindChild( "Spectators" ).gameObject;
        customizerScript.customizeSpectators( SpectatorModel );
        SpectatorModel
        = Environment.transform.FindChild( "LeftBarrierComponents/Spectators" ).gameObject;
        customizerScript.customizeSpectators( SpectatorModel );
        SpectatorModel
        = Environment.transform.FindChild( "RightBarrierComponents/Spectators" ).gameObject;
        customizerScript.customizeSpectators( SpectatorModel );
        // Four spectator groups are customized, and the middle one is also kept in mSpectators.
        mSpectators = Environment.transform.FindChild( "MiddleBarrierComponents/Spectators" ).gameObject;
        customizerScript.customizeSpectators( mSpectators );

		// Each script gets the goal post before the first field build below.
		BallScript.InitGameObjects( GoalPost, GoalTrigger );
		AIFreeKickGKScript.InitGameObjects( GoalPost );
		PlayerFreeKickGKScript.InitGameObjects( GoalPost );
		AIKickerScript.InitGameObjects( GoalPost );

        // Created before ArrangeFieldAccordingToTurn, which writes their points through
        // CalculateBarrageRegion.
        barrageRegionMinLine = new BarrageRegion();
        barrageRegionMaxLine = new BarrageRegion();

        PopulateFootballFieldRegionLists();
        ArrangeFieldAccordingToTurn( "Ball" );

        // All four characters are switched off here. WaitForSwitch's body runs up to its first
        // yield inside StartCoroutine, so it turns the pair for the current turn back on in the
        // same frame.
        PlayerKicker.SetActive( false );
        AIKicker.SetActive( false );
        PlayerFreeKickGK.SetActive( false );
        AIFreeKickGK.SetActive( false );

		StartCoroutine( WaitForSwitch() );

        // Indexing assumes at least three wide cameras and one emotion camera are assigned.
        cameraDictionary.Add( "Cam0", WideCameras[0] );
        cameraDictionary.Add( "Cam1", WideCameras[1] );
        cameraDictionary.Add( "Cam2", WideCameras[2] );

        cameraDictionary.Add( "Cam4", EmotionCameras[0] );

        // Stays off until playIntroAnimation enables it and starts the intro.
        ballCamera.enabled = false;

        playIntroAnimation();
        StartCoroutine( SpawnPlayersForCutSceneCoroutine() );

        // Until the tip button has been clicked, each visit counts one play, and from the 10th
        // play on, tips that are "on" are switched "off". Example: a stored PlayCount of 9 becomes
        // 10, which turns tips off.
        if ( PlayerPrefs.GetInt( "IsTipButtonClicked" ) == 0 )
        {
            int playCount = PlayerPrefs.GetInt( "PlayCount" );
            playCount++;
            if ( playCount >= 10 )
            {
                if ( PlayerPrefs.GetString( "GameTips" ) == "on" )
                    PlayerPrefs.SetString( "GameTips", "off" );
            }
            PlayerPrefs.SetInt( "PlayCount", playCount );
        }
    }

    void Update()
    {
        // replay progress and automatic camera / mode switching
        if ( EZReplayManager.get.getCurrentMode() == ViewMode.REPLAY )
        {
            // The cast to float avoids integer division: position 150 of 300 shows 0.5.
            if ( ReplayProgressSlider != null && EZReplayManager.get.getCurrentAction() == ActionMode.PLAY )
            {
                ReplayProgressSlider.value = ( float )EZReplayManager.get.recorderPosition / EZReplayManager.get.maxPositions;
            }

            // The automatic camera change and return to live only run while ReplayButton is
            // visible, that is before the user presses Replay, because onReplayClicked hides it.
            if ( UIReplay.transform.Find( "ReplayButton" ).gameObject.activeInHierarchy )
            {
                // These exact-equality checks fire only on the frame the recorder sits at that
                // index. With 301 positions, 301 / 2 = 150 switches to the emotion camera and 301
                // * 99 / 100 = 298 returns to live with normal time.
                if ( EZReplayManager.get.maxPositions / 2 == EZReplayManager.get.recorderPosition )
                {
                    SwitchReplayCameras( "Emotion" );
                }
                else if ( EZReplayManager.get.maxPositions * 99 / 100 == EZReplayManager.get.recorderPosition )
                {
                    Time.timeScale = 1f;
                    EZReplayManager.get.switchModeTo( ViewMode.LIVE );
                }
            }
        }

        // stress animation tracking
        if ( !bStressShotActive )
        {
            if ( CurrentTurn == "Ball" )
            {
                // The animator is checked for null first, and without one nothing is tracked.
                if ( BallScript.PlayerKickerAnimator )
                {
                    // Compares layer 0's state hash with the full path "Base Layer.shooterStress",
                    // which the shooterStress trigger in ArrangeFieldAccordingToTurn leads into.
                    if ( BallScript.PlayerKickerAnimator.GetCurrentAnimatorStateInfo( 0 ).nameHash == Animator.StringToHash( "Base Layer.shooterStress" ) )
                    {
                        bStressShotActive = true;
                    }
                }
            }
            else if ( CurrentTurn == "GK" )
            {
                if ( BallScript.AIKickerAnimator )
                {
                    if ( BallScript.AIKickerAnimator.GetCurrentAnimatorStateInfo( 0 ).nameHash == Animator.StringToHash( "Base Layer.shooterStress" ) )
                    {
                        bStressShotActive = true;
                    }
                }
            }
        }
        else
        {
            // Once the kicker leaves shooterStress, whether it finishes or gets the skip trigger
            // from onStressAnimationTap, the stress button and cameras are hidden and input is
            // subscribed again.
            if ( CurrentTurn == "Ball" )
            {
                if ( BallScript.PlayerKickerAnimator )
                {
                    if ( BallScript.PlayerKickerAnimator.GetCurrentAnimatorStateInfo( 0 ).nameHash != Animator.StringToHash( "Base Layer.shooterStress" ) )
                    {
                        bStressShotActive = false;
                        mStressAnimationTapButton.gameObject.SetActive( false );
                        BallScript.SubscribeEvent();
                        GKStressCamera.gameObject.SetActive( false );
                        PlayerStressCamera.gameObject.SetActive( false );
                    }
                }
            }
            else if ( CurrentTurn == "GK" )
            {
                if ( BallScript.AIKickerAnimator )
                {
                    if ( BallScript.AIKickerAnimator.GetCurrentAnimatorStateInfo( 0 ).nameHash != Animator.StringToHash( "Base Layer.shooterStress" ) )
                    {
                        bStressShotActive = false;
                        mStressAnimationTapButton.gameObject.SetActive( false );
                        // On a player-keeper turn the keeper and wall were made opaque for the
                        // stress view. Calling with the default false fades them again.
                        PlayerFreeKickGKScript.SubscribeEvent();
                        Debug.Log( "Disable" );
                        ChangeShadersOfObjects();
                        GKStressCamera.gameObject.SetActive( false );
                        PlayerStressCamera.gameObject.SetActive( false );
                    }
                }
            }
        }

        // android back button
        if ( Application.platform == RuntimePlatform.Android && Input.GetKeyDown( KeyCode.Escape )
            && !MatchGameEndedPanel.activeInHierarchy && !TournamentGameEndedPanel.activeInHierarchy && !FinalGameEndedPanel.activeInHierarchy )
        {
            // The back key does nothing while any game-ended panel is up. Otherwise it pauses, or
            // closes an open pause panel and restores time, or steps from the abandon panel back
            // to the tournament pause panel with time still stopped.
            if ( !TournamentPausePanel.activeInHierarchy && !MatchPausePanel.activeInHierarchy && !TournamentAbandonPanel.activeInHierarchy )
            {
                onPauseClicked();
            }
            else if ( TournamentPausePanel.activeInHierarchy )
            {
                TournamentPausePanel.SetActive( false );
                Time.timeScale = 1f;
            }
            else if ( MatchPausePanel.activeInHierarchy )
            {
                MatchPausePanel.SetActive( false );
                Time.timeScale = 1f;
            }
            else if ( TournamentAbandonPanel.activeInHierarchy )
            {
                TournamentAbandonPanel.SetActive( false );
                TournamentPausePanel.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Rebuilds the "Intro" clip at runtime. Every channel gets keys at 0, 3, 5 and 7 seconds, and
    /// the last key comes from finalBallCamPosition and finalBallCamRotation, so the 7-second
    /// fly-in ends where the gameplay ball camera sits. Those fields must be set first, which the
    /// first field build in Start does.
    /// </summary>
    void playIntroAnimation()
    {
        //clear all the current animation
        ballCameraAnimation[ "Intro" ].clip.ClearCurves();

        //Position;
        Keyframe[] keys = new Keyframe[ 4 ];

        keys[ 0 ] = new Keyframe( 0.0f, 12.7f );
        keys[ 1 ] = new Keyframe( 3.0f, 0.16f );
        keys[ 2 ] = new Keyframe( 5.0f, 0.0f );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamPosition.x );
        AnimationCurve XAnimCurve = new AnimationCurve( keys );
        // An empty path targets the Transform of the object that carries the Animation.
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localPosition.x", XAnimCurve );

        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, 1.7f );
        keys[ 1 ] = new Keyframe( 3.0f, 4.7f );
        keys[ 2 ] = new Keyframe( 5.0f, 5.9f );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamPosition.y );
        AnimationCurve YAnimCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localPosition.y", YAnimCurve );

        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, -39f );
        keys[ 1 ] = new Keyframe( 3.0f, -39f );
        keys[ 2 ] = new Keyframe( 5.0f, -18.6f );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamPosition.z );
        AnimationCurve ZAnimCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localPosition.z", ZAnimCurve );

        //Rotation
        Quaternion startRot = Quaternion.Euler( 0.1f, 270f, 0f );
        // The rotation is keyed as raw quaternion components in four curves (x, y, z, w), because
        // localRotation is animated one component at a time.
        Quaternion FirstRot = Quaternion.Euler( 0.0f, 270f, 0f );
        Quaternion secondRot = Quaternion.Euler( 3.4f, 180f, 1.5f );
        Quaternion FinalRot = Quaternion.Euler( 5.55f, 176.92f, 0f );

        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, startRot.x );
        keys[ 1 ] = new Keyframe( 3.0f, FirstRot.x );
        keys[ 2 ] = new Keyframe( 5.0f, secondRot.x );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamRotation.x );
        AnimationCurve XRotCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localRotation.x", XRotCurve );


        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, startRot.y );
        keys[ 1 ] = new Keyframe( 3.0f, FirstRot.y );
        keys[ 2 ] = new Keyframe( 5.0f, secondRot.y );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamRotation.y );
        AnimationCurve YRotCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localRotation.y", YRotCurve );


        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, startRot.z );
        keys[ 1 ] = new Keyframe( 3.0f, FirstRot.z );
        keys[ 2 ] = new Keyframe( 5.0f, secondRot.z );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamRotation.z );
        AnimationCurve ZRotCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localRotation.z", ZRotCurve );

        keys = new Keyframe[ 4 ];
        keys[ 0 ] = new Keyframe( 0.0f, startRot.w );
        keys[ 1 ] = new Keyframe( 3.0f, FirstRot.w );
        keys[ 2 ] = new Keyframe( 5.0f, secondRot.w );
        keys[ 3 ] = new Keyframe( 7.0f, finalBallCamRotation.w );
        AnimationCurve WRotCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Transform ), "localRotation.w", WRotCurve );

        keys = new Keyframe[ 4 ];
        // The field of view holds 55 for five seconds, then narrows to 24.5 over the last two.
        // onIntroAnimationSkipClicked sets 24.5 directly.
        keys[ 0 ] = new Keyframe( 0.0f, 55 );
        keys[ 1 ] = new Keyframe( 3.0f, 55 );
        keys[ 2 ] = new Keyframe( 5.0f, 55 );
        keys[ 3 ] = new Keyframe( 7.0f, 24.5f );
        AnimationCurve FOVCurve = new AnimationCurve( keys );
        ballCameraAnimation[ "Intro" ].clip.SetCurve( "", typeof( Camera ), "field of view", FOVCurve );

        // Flips quaternion key signs where needed so interpolation takes the short way round. It
        // has to follow all four rotation curves.
        ballCameraAnimation[ "Intro" ].clip.EnsureQuaternionContinuity();
        ballCamera.enabled = true;
        ballCameraAnimation.Play( "Intro" );
    }

    /// <summary>
    /// Changes shader of newly farmed gk and blocks
    /// </summary>
    /// <param name="isReplay">decides transparent or opaque shaders</param>
    public void ChangeShadersOfObjects( bool isReplay = false )
    {
        // Only the "GK" turn is handled, where the player's own keeper and the wall are faded.
        // Live (isReplay false) uses Transparent/VertexLit with alpha 0.5 for shoes and kit and
        // 0.2 for the body. Replay or stress (true) restores Mobile/Diffuse for body and kit, and
        // shoes keep the transparent shader at alpha 1.
        if ( CurrentTurn == "Ball" )
        {

        }
        else if ( CurrentTurn == "GK" )
        {
            if ( !isReplay )
            {
                // Child paths are built from the location type, for example
                // "stadium_freekickPlayerGK(Clone)/shoes", and a missing child throws.
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/shoes" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                ChangeAlpha( PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/shoes" ).renderer.material, 0.5f );
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/body" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                ChangeAlpha( PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/body" ).renderer.material, 0.2f );
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/kit" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                ChangeAlpha( PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/kit" ).renderer.material, 0.5f );

                foreach ( var block in BlockList )
                {
                    block.transform.Find( "shoes" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                    ChangeAlpha( block.transform.Find( "shoes" ).renderer.material, 0.5f );
                    block.transform.Find( "body" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                    ChangeAlpha( block.transform.Find( "body" ).renderer.material, 0.2f );
                    // The kit part goes through WaitForKit with the same live or replay choice.
                    WaitForKit( block );
                }
            }          
            else
            {
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/shoes" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                ChangeAlpha( PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/shoes" ).renderer.material, 1.0f );
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/body" ).renderer.material.shader = Shader.Find( "Mobile/Diffuse" );
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)/kit" ).renderer.material.shader = Shader.Find( "Mobile/Diffuse" );
               

                foreach ( var block in BlockList )
                {
                    block.transform.Find( "shoes" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
                    ChangeAlpha( block.transform.Find( "shoes" ).renderer.material, 1.0f );
                    block.transform.Find( "body" ).renderer.material.shader = Shader.Find( "Mobile/Diffuse" );
                    WaitForKit( block, true );
                }
            }
        }
    }

    /// <summary>
    /// Changes alpha of an object
    /// </summary>
    /// <param name="block">block which alpha value is changed</param>
    public void WaitForKit( GameObject block, bool isReplay = false )
    {
        // Sets the kit shader at once. Live gets Transparent/VertexLit at alpha 0.5, and replay
        // gets Mobile/Diffuse with the colour's alpha left as it was.
        if ( !isReplay )
        {
            block.transform.Find( "kit" ).renderer.material.shader = Shader.Find( "Transparent/VertexLit" );
            ChangeAlpha( block.transform.Find( "kit" ).renderer.material, 0.5f );
        }
        else
        {
            block.transform.Find( "kit" ).renderer.material.shader = Shader.Find( "Mobile/Diffuse" );
        }
    }

    /// <summary>
    /// Changes alpha of a material
    /// </summary>
    /// <param name="mat">material</param>
    /// <param name="alpha">alpha</param>
    public void ChangeAlpha( Material mat, float alpha )
    {
        // Keeps RGB and replaces alpha. In Unity, reading renderer.material at the call sites
        // gives each renderer its own material instance, so the fade does not reach other objects
        // using the same asset.
        mat.color = new Color( mat.color.r, mat.color.g, mat.color.b, alpha );
    }

    /// <summary>
    /// A coroutine to enable player kicker by delay
    /// </summary>
    /// <returns></returns>
    public IEnumerator WaitForSwitch()
    {
        // Everything before the yield runs inside StartCoroutine itself, so the camera, kicker and
        // keeper switch at once, and replay marking follows after a short wait.
        if ( CurrentTurn == "GK" )
        {
            SwitchCameras( false );
        }
        else if ( CurrentTurn == "Ball" )
        {
            SwitchCameras( true );
        }
        SwitchKickers();
        SwitchGKs();
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the marking waits until
        // time resumes.
        yield return new WaitForSeconds( 0.01f );

        if ( CurrentTurn == "Ball" )
        {
            // These names must match the instantiated clones, for example
            // "PlayerKickerP85(Clone)", because children are identified by name.
            EZReplayManager.get.mark4Recording( PlayerKicker, "PlayerKickerP" + PlayerKickerHeight + "(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME );
            EZReplayManager.get.mark4Recording( AIFreeKickGK, GameProperties.locationType + "_freekickAIGK(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME );
            EZReplayManager.get.mark4Recording( Ball );
        }
        else if ( CurrentTurn == "GK" )
        {
            EZReplayManager.get.mark4Recording( AIKicker, "AIKickerP" + AIKickerHeight + "(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME );
            EZReplayManager.get.mark4Recording( PlayerFreeKickGK, GameProperties.locationType + "_freekickPlayerGK(Clone)", ChildIdentificationMode.IDENTIFY_BY_NAME );
            EZReplayManager.get.mark4Recording( Ball );
            // On a player-keeper turn the AI kick is scheduled only after the objects are marked,
            // and the kick itself waits 3 more seconds.
            StartCoroutine( aiKick() );
        }

        EZReplayManager.get.mark4Recording( BarrageContainer );
    }

    /// <summary>
    /// randomly decides block height
    /// </summary>
    /// <returns>height</returns>
    string DecideBlockHeight()
    {
        // The int overload excludes the upper bound, so with CharacterModelNumber 3 the draw is 0,
        // 1 or 2, giving "75", "80" or "85" with equal chance. Any other value leaves the string
        // empty.
        int rndBlock = Random.Range( 0, CharacterModelNumber );
        string Height = string.Empty;
        if ( rndBlock == 0 )
        {
            Height = "75";
        }
        else if ( rndBlock == 1 )
        {
            Height = "80";
        }
        else if ( rndBlock == 2 )
        {
            Height = "85";
        }

        return Height;
    }

    /// <summary>
    /// initilizes scripts
    /// </summary>
    private void InitScripts()
    {
        // Four scripts come from other objects' components, so Ball, AIKicker and both keeper rigs
        // must be assigned before Start.
        resourceLoaderScript = GetComponent<ResourceLoaderScript>();
        customizerScript = GetComponent<CustomizerScript>();
        BallScript = Ball.GetComponent<BallController>();
        AIKickerScript = AIKicker.GetComponent<AIKicker>();
        AIFreeKickGKScript = AIFreeKickGK.GetComponent<FreeKickGKScript>();
        PlayerFreeKickGKScript = PlayerFreeKickGK.GetComponent<FreeKickGKScript>();
    }

    /// <summary>
    /// changes field after each shot - it is called from BallController
    /// </summary>
    public void InitializeFreekickField()
    {
        // Order matters. The ball is placed first because every later step reads its position.
        // BlockNumber must be set before PlaceGKAccordingToBall, which checks it. The wall points
        // come last and are read by SpawnBlocks after this returns.
        PlaceBallAccordingToRegion( ChooseFootballFieldRegion() );

        // tutorial hand logic - it is nulled once it is activated
        if ( PlayerPrefs.GetString( "GameTips" ) == "on" )
        {
            PlaceTutorialHandAccordingToBall();
            StartCoroutine( "TutorialHandAnimation" );
        }

        // Example: 6 / 10 * a MaxBarrageNumber of 5 gives 3 wall players. With 3 it is 1.8, which
        // the SpawnBlocks loop rounds up to 2, and a region with 0 gets no wall.
        BlockNumber = ( CurrentDifficultyLevel / MaxDifficultyLevel ) * ActiveFootballFieldRegion.MaxBarrageNumber;
        PlaceBallCameraAccordingToBallAndGoalPost();

        PlaceGoalPostCameraAccordingToBallAndGoalPost();
        SwitchCameras( true );
        PlaceGKAccordingToBall();
        PlaceTriggerAccordingToGoalPost();
        PlaceKickerAccordingToBallAndGoalPost();
        CalculateBarrageRegion();


    }

    /// <summary>
    /// places tutorial hand acroding to ball position
    /// </summary>
    void PlaceTutorialHandAccordingToBall()
    {
        // The hand sits 0.3 to the left of the ball in x, at the ball's height.
        mKickerTutorialHand.transform.position = new Vector3( Ball.transform.position.x - 0.3f, Ball.transform.position.y, Ball.transform.position.z );
    }

    /// <summary>
    /// coroutine for tutorial hand animation
    /// </summary>
    /// <returns></returns>
    public IEnumerator TutorialHandAnimation()
    {
        // Runs forever: the hand rises 80 × 0.02 = 1.6 in local space, then drops 1.6, so each
        // cycle ends where it began. Each tiny wait resumes on a later frame. It is started by
        // name, so StopCoroutine("TutorialHandAnimation") can end it.
        Vector3 firstPosition = mKickerTutorialHand.transform.position;
        while ( true )
        {
            for ( int i = 0; i < 80; i++ )
            {
                mKickerTutorialHand.transform.localPosition += new Vector3( 0, 0.02f, 0 );
                yield return new WaitForSeconds( 0.0001f );
            }

            mKickerTutorialHand.transform.localPosition -= new Vector3( 0, 1.6f, 0 );
        }
    }

    /// <summary>
    /// after each shot turn is changed, calls an initializefreeKickfield
    /// also changes camera and ifields accordingly
    /// </summary>
    /// <param name="turn">Ball or GK</param>
    public void ArrangeFieldAccordingToTurn( string turn )
    {
        CurrentTurn = turn;
        customizerScript.Turn = turn;

        // Skipped on the first call from Start (TotalShots 0), where Start starts WaitForSwitch
        // itself and there is nothing to reset. Later calls switch characters and cameras and put
        // the keepers, kickers and ball back to their saved poses.
        if ( TotalShots != 0 )
        {
            StartCoroutine( WaitForSwitch() );
            PositionGKOnSwitch();
            ResetBallOnSwitch();
            GoalTrigger.SetActive( true );
        }

        // The field is rebuilt only on even counts. For example, 0 builds the first spot, 1 reuses
        // it for the other side, and 2 picks a new one.
        if ( TotalShots % 2 == 0 )
        {
            InitializeFreekickField();
        }

        // The wall is respawned on every turn, even when the spot is reused, using the barrage
        // points from the last build. On "GK" turns ChangeShadersOfObjects then fades the new
        // wall.
        SpawnBlocks();
        ChangeShadersOfObjects();

        if ( CurrentTurn == "GK" )
        {
            DistractPlayerSource.volume = GameProperties.SoundVolume / 2;
            DistractPlayerSource.Play();
        }

        // Undoes the previous masking before masking again below. Children go back to the Default
        // layer, except those named TribuneWall, which go to Ignore Raycast, and the collider is
        // turned back on.
        if ( MaskedObject != null )
        {
            Transform[] ts = MaskedObject.GetComponentsInChildren<Transform>( true );
            foreach ( Transform t in ts )
            {
                if ( t.name == "TribuneWall" )
                {
                    t.gameObject.layer = LayerMask.NameToLayer( "Ignore Raycast" );
                }
                else
                {
                    t.gameObject.layer = LayerMask.NameToLayer( "Default" );
                }

            }
            MaskedObject.collider.enabled = true;
            MaskedObject = null;
        }

        if ( TotalShots != 0 )
        {
            CheckIfBallCameraIsBehindAdvertisementBoards();
        }
        // On a player kick, the kicker's stress animation and the AI keeper's GKLastShoot play,
        // with input unsubscribed until Update sees the stress state end. PlayerStressCamera is
        // set midway in x between goal and kicker, 1 high and 3.5 behind the kicker in z, and
        // looks at the saved kicker position 1 unit up.
        if ( bLastShotPossibility )
        {
            mIndicatorController.showLastBallIndicator();
            if ( CurrentTurn == "Ball" )
            {
                if ( BallScript.PlayerKickerAnimator )
                {
                    BallScript.UnsubscribeEvent();
                    mStressAnimationTapButton.gameObject.SetActive( true );
                    BallScript.PlayerKickerAnimator.SetTrigger( "shooterStress" );
                    AIFreeKickGKScript.animator.SetTrigger( "GKLastShoot" );
                    PlayerStressCamera.transform.position = new Vector3( ( GoalPost.transform.position.x + PlayerKicker.transform.position.x ) / 2, 1, PlayerKicker.transform.position.z - 3.5f );
                    PlayerStressCamera.transform.LookAt( new Vector3( InitialPlayerKickerPosition.x, InitialPlayerKickerPosition.y + 1, InitialPlayerKickerPosition.z ) );
                    PlayerStressCamera.gameObject.SetActive( true );
                }
            }
            else if ( CurrentTurn == "GK" )
            {
                // On a player-keeper last shot, the keeper and wall are made opaque for
                // GKStressCamera. Update or onStressAnimationTap fades them again afterwards.
                if ( BallScript.AIKickerAnimator )
                {
                    PlayerFreeKickGKScript.UnsubscribeEvent();
                    mStressAnimationTapButton.gameObject.SetActive( true );
                    BallScript.AIKickerAnimator.SetTrigger( "shooterStress" );
                    PlayerFreeKickGKScript.animator.SetTrigger( "GKLastShoot" );
                    ChangeShadersOfObjects( true );
                    GKStressCamera.gameObject.SetActive( true );
                }
            }
        }
    }

    /// <summary>
    /// places goal trigger slightly in front of GK
    /// </summary>
    private void PlaceTriggerAccordingToGoalPost()
    {
        // The trigger is centred at x 0 and ground level, BallTriggerForFKOffsetZ (1) past the
        // goal post's z.
        BallTriggerForFK.transform.position = new Vector3( 0, 0, GoalPost.transform.position.z + BallTriggerForFKOffsetZ );
    }

    /// <summary>
    /// places kicker according to ball and goal post position
    /// </summary>
    private void PlaceKickerAccordingToBallAndGoalPost()
    {
        float h = 0f;
        float goalPostXPos = GoalPost.renderer.bounds.center.x;
        float goalPostZPos = GoalPost.renderer.bounds.center.z;
        float ballXPos = Ball.transform.position.x;
        float ballZPos = Ball.transform.position.z;
        float ballDistanceToGoalPost = Mathf.Sqrt( ( ballXPos - goalPostXPos ) * ( ballXPos - goalPostXPos ) + ( ballZPos - goalPostZPos ) * ( ballZPos - goalPostZPos ) );
        if ( GameProperties.locationType == "stadium" )
        {
            h = StadiumKickerDistanceToCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            h = IndoorKickerDistanceToCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "outdoor" )
        {
            h = OutdoorKickerDistanceToCameraHypotenuse + ballDistanceToGoalPost;
        }

        float deltaZ = ballZPos - goalPostZPos;
        float newBallZGoalPost = deltaZ * h / ballDistanceToGoalPost;

        float deltaX = ballXPos - goalPostXPos;
        float newBallXGoalPost = deltaX * h / ballDistanceToGoalPost;

        float x1 = newBallXGoalPost + goalPostXPos;
        float y1 = 0;
        float z1 = goalPostZPos + newBallZGoalPost;

        // The kicker stands beside and behind the ball, on the side away from x 0, and the x band
        // sets both offset and yaw. Example: a ball at x 7 (over 5) puts the kicker at x 9.6, z +
        // 0.5, turned to −75°, while a ball at x 3 gives x 4.6, z + 1.2 and −110°. Negative x
        // mirrors both offset and yaw.
        if ( Ball.transform.position.x >= 0 )
        {
            if ( Ball.transform.position.x > 5 )
            {
                x1 = Ball.transform.position.x + 2.6f;
                z1 = Ball.transform.position.z + .5f;
                PlayerKicker.transform.eulerAngles = new Vector3( 0, -75f, 0 );
            }
            else
            {
                x1 = Ball.transform.position.x + 1.6f;
                z1 = Ball.transform.position.z + 1.2f;
                PlayerKicker.transform.eulerAngles = new Vector3( 0, -110f, 0 );
            }
        }
        else
        {
            if ( Ball.transform.position.x < -5 )
            {
                x1 = Ball.transform.position.x - 2.6f;
                z1 = Ball.transform.position.z + .5f;
                PlayerKicker.transform.eulerAngles = new Vector3( 0, 75f, 0 );
            }
            else
            {
                x1 = Ball.transform.position.x - 1.6f;
                z1 = Ball.transform.position.z + 1.2f;
                PlayerKicker.transform.eulerAngles = new Vector3( 0, 110f, 0 );
            }
        }

        // AIKicker copies the player kicker's pose so both turns kick from the same place.
        // PositionGKOnSwitch restores the saved pose.
        AIKicker.transform.rotation = PlayerKicker.transform.rotation;
        PlayerKicker.transform.position = new Vector3( x1, y1, z1 );
        AIKicker.transform.position = PlayerKicker.transform.position;
        InitialPlayerKickerPosition = PlayerKicker.transform.position;
        InitialPlayerKickerRotation = PlayerKicker.transform.rotation;
    }

    /// <summary>
    /// switches active kickers by turn
    /// </summary>
    private void SwitchKickers()
    {
        // One kicker is active per turn, and an unrecognised turn string leaves both as they are.
        if ( CurrentTurn == "Ball" )
        {
            PlayerKicker.SetActive( true );
            AIKicker.SetActive( false );
        }
        else if ( CurrentTurn == "GK" )
        {
            PlayerKicker.SetActive( false );
            AIKicker.SetActive( true );
        }
    }

    private void SwitchGKs()
    {
        // The keeper opposing the active kicker is shown, so on "Ball" turns the AI keeper
        // defends.
        if ( CurrentTurn == "Ball" )
        {
            AIFreeKickGK.SetActive( true );
            PlayerFreeKickGK.SetActive( false );
        }
        else if ( CurrentTurn == "GK" )
        {
            AIFreeKickGK.SetActive( false );
            PlayerFreeKickGK.SetActive( true );
        }
    }

    /// <summary>
    /// switches camera by turn
    /// </summary>
    /// <param name="bBallCamera">boolean type variable expressing ball or gk camera</param>
    private void SwitchCameras( bool bBallCamera )
    {
        // Both the GameObject and the Camera component are toggled. The MainCamera tag moves with
        // them, so Camera.main, used by CheckIfBallCameraIsBehindAdvertisementBoards, returns the
        // active view.
        ballCamera.gameObject.SetActive( bBallCamera );
        goalPostCamera.gameObject.SetActive( !bBallCamera );
        goalPostCamera.enabled = !bBallCamera;
        ballCamera.enabled = bBallCamera;
        if ( bBallCamera )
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
    /// switches to replay cameras
    /// </summary>
    /// <param name="ReplayCameraType">Wide or Emotin</param>
    private void SwitchReplayCameras( string ReplayCameraType )
    {
        int cameraIndex = 0;
        if ( ReplayCameraType == "Wide" )
        {
            // An int draw of 0 to 5: a 0 (1 in 6) picks wide camera 2, otherwise camera 0 or 1 is
            // picked with 5 in 12 each. Cameras 0 and 1 are turned to the saved ball spot at
            // height 0.2, and camera 2 keeps its aim.
            int wideCamRnd = Random.Range( 0, 6 );
            if ( wideCamRnd == 0 ) //low probability cam for random cam
            {
                cameraIndex = 2;
            }
            else
            {
                cameraIndex = Random.Range( 0, 2 );
            }

            if ( cameraIndex == 0 || cameraIndex == 1 )
            {
                WideCameras[ cameraIndex ].transform.LookAt( new Vector3( InitialBallPosition.x, 0.2f, InitialBallPosition.z ) );
            }

            if ( ActiveReplayCamera != null )
                ActiveReplayCamera.gameObject.SetActive( false );

            WideCameras[ cameraIndex ].gameObject.SetActive( true );
            ActiveReplayCamera = WideCameras[ cameraIndex ];

        }
        else if ( ActiveReplayCamera != null && ReplayCameraType == "Emotion" )
        {
            // The emotion view is used only once a wide camera is active. On a player kick,
            // emotion camera 0 moves to the same place as PlayerStressCamera and aims 2 above the
            // saved kicker position. On a player-keeper turn, camera 1 is only re-aimed, 2 above
            // the saved keeper position.
            if ( CurrentTurn == "Ball" )
            {
                cameraIndex = 0;
                EmotionCameras[ cameraIndex ].transform.position = new Vector3( ( GoalPost.transform.position.x + PlayerKicker.transform.position.x ) / 2, 1, PlayerKicker.transform.position.z - 3.5f );
                EmotionCameras[ cameraIndex ].transform.LookAt( new Vector3( InitialPlayerKickerPosition.x, InitialPlayerKickerPosition.y + 2, InitialPlayerKickerPosition.z ) );
            }
            else if ( CurrentTurn == "GK" )
            {
                cameraIndex = 1;
                EmotionCameras[ cameraIndex ].transform.LookAt( new Vector3( InitialGKPosition.x, InitialGKPosition.y + 2, InitialGKPosition.z ) );
            }

            if ( ActiveReplayCamera != null )
                ActiveReplayCamera.gameObject.SetActive( false );

            EmotionCameras[ cameraIndex ].gameObject.SetActive( true );
            ActiveReplayCamera = EmotionCameras[ cameraIndex ];
        }
    }

    /// <summary>
    /// switches uis
    /// </summary>
    /// <param name="UIType">root or replay</param>
    private void SwitchUIs( string UIType )
    {
        // One of UIRoot and UIReplay is shown, and any other string changes nothing.
        if ( UIType == "root" )
        {
            UIRoot.SetActive( true );
            UIReplay.SetActive( false );
        }
        else if ( UIType == "replay" )
        {
            UIRoot.SetActive( false );
            UIReplay.SetActive( true );
        }
    }

    /// <summary>
    /// places gk according to ball position
    /// </summary>
    private void PlaceGKAccordingToBall()
    {
        // Indoor keepers stand centred at x 0, 0.7 past the goal post's z, with their clone
        // children reset to local zero.
        if ( GameProperties.locationType == "indoor" )
        {
            PlayerFreeKickGK.transform.position = new Vector3( 0, PlayerFreeKickGK.transform.position.y, GoalPost.transform.position.z + .7f );
            AIFreeKickGK.transform.position = new Vector3( 0, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + .7f );
            PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );

            AIFreeKickGK.transform.Find( GameProperties.locationType + "_freekickAIGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
        }
        else if ( GameProperties.locationType == "stadium" )
        {
            // The stadium offset is 0.5, raised to 1.2 for wide angles where |dx / dz| is 1.5 or
            // more. Example: dx 15 and dz 9 give 1.67, so 1.2.
            float gkOffsetZ = 0.5f;
            if ( Mathf.Abs( ( Ball.transform.position.x - GoalPost.transform.position.x ) / ( Ball.transform.position.z - GoalPost.transform.position.z ) ) >= 1.5f )
            {
                gkOffsetZ += 0.7f;
            }

            // With at most one wall player the keepers stay centred. With more, they move halfway
            // from the goal's pivot toward the side of the goal opposite the ball, and a ball left
            // of or level with the pivot gives the max-x side. Example: pivot x 0 and bounds max x
            // 3.66 give x 1.83.
            if ( BlockNumber <= 1 )
            {
                PlayerFreeKickGK.transform.position = new Vector3( 0, PlayerFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                AIFreeKickGK.transform.position = new Vector3( 0, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );

                AIFreeKickGK.transform.Find( GameProperties.locationType + "_freekickAIGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
            }

            else
            {
                if ( Ball.transform.position.x <= GoalPost.transform.position.x )
                {
                    PlayerFreeKickGK.transform.position =
                        new Vector3( ( GoalPost.renderer.bounds.max.x + GoalPost.transform.position.x ) / 2, PlayerFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                    AIFreeKickGK.transform.position =
                        new Vector3( ( GoalPost.renderer.bounds.max.x + GoalPost.transform.position.x ) / 2, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                }
                else
                {
                    PlayerFreeKickGK.transform.position =
                        new Vector3( ( GoalPost.renderer.bounds.min.x + GoalPost.transform.position.x ) / 2, PlayerFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                    AIFreeKickGK.transform.position =
                        new Vector3( ( GoalPost.renderer.bounds.min.x + GoalPost.transform.position.x ) / 2, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + gkOffsetZ );
                }
            }
        }

        // Every location ends with both keepers turned to face the ball, with their own height
        // kept. InitialGKPosition is taken from the AI keeper.
        PlayerFreeKickGK.transform.LookAt( new Vector3( Ball.transform.position.x, PlayerFreeKickGK.transform.position.y, Ball.transform.position.z ) );
        AIFreeKickGK.transform.LookAt( new Vector3( Ball.transform.position.x, AIFreeKickGK.transform.position.y, Ball.transform.position.z ) );

        InitialGKPosition = AIFreeKickGK.transform.position;
    }

    /// <summary>
    /// choosing corresponding region for field
    /// </summary>
    /// <returns>region object which includes region area and barrage number</returns>
    FieldRegion ChooseFootballFieldRegion()
    {
        // This default region is returned only when the location type matches none of the three
        // branches.
        FieldRegion footballFieldRegion = new FieldRegion();
        // The float Random.Range includes both ends, and a draw below HighProbabilityNumber (0.3)
        // uses the high list, so about 30% of spots come from it. The index draw excludes Count,
        // and an empty list makes the indexer throw.
        float footballFieldLocationChanceNumber = Random.Range( 0f, 1f );
        if ( GameProperties.locationType == "stadium" )
        {
            if ( footballFieldLocationChanceNumber < HighProbabilityNumber )
            {
                int regionIndex = Random.Range( 0, HighProbabilityFootballFieldRegionList.Count );
                footballFieldRegion = HighProbabilityFootballFieldRegionList[ regionIndex ];
            }
            else
            {
                int regionIndex = Random.Range( 0, LowProbabilityFootballFieldRegionList.Count );
                footballFieldRegion = LowProbabilityFootballFieldRegionList[ regionIndex ];
            }
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            if ( footballFieldLocationChanceNumber < HighProbabilityNumber )
            {
                int regionIndex = Random.Range( 0, HighProbabilityIndoorRegionList.Count );
                footballFieldRegion = HighProbabilityIndoorRegionList[ regionIndex ];
            }
            else
            {
                int regionIndex = Random.Range( 0, LowProbabilityIndoorRegionList.Count );
                footballFieldRegion = LowProbabilityIndoorRegionList[ regionIndex ];
            }
        }
        else if ( GameProperties.locationType == "outdoor" )
        {
            if ( footballFieldLocationChanceNumber < HighProbabilityNumber )
            {
                int regionIndex = Random.Range( 0, HighProbabilityOutdoorRegionList.Count );
                footballFieldRegion = HighProbabilityOutdoorRegionList[ regionIndex ];
            }
            else
            {
                int regionIndex = Random.Range( 0, LowProbabilityOutdoorRegionList.Count );
                footballFieldRegion = LowProbabilityOutdoorRegionList[ regionIndex ];
            }
        }

        return footballFieldRegion;
    }

    /// <summary>
    /// populates region lists for both high and low probability
    /// </summary>
    void PopulateFootballFieldRegionLists()
    {
        // low probability
        if ( GameProperties.locationType == "stadium" )
        {
            // Stadium spots form a grid on HalfField's bounds: 8 columns in x counted down from
            // max x and 7 rows in z counted up from min z. Each FieldRegion takes minX, maxX,
            // minZ, maxZ and the largest wall size. Example: a width of 40 gives columns of 5, so
            // a 2-step to 1-step column spans max x − 10 to max x − 5.
            float stepLengthX = HalfField.renderer.bounds.size.x / 8f;
            float stepLengthZ = HalfField.renderer.bounds.size.z / 7f;

            float highXValue = HalfField.renderer.bounds.max.x;
            float zValue = HalfField.renderer.bounds.min.z;

            // The low list has 16 cells, and the four in row 6, farthest from min z, allow no
            // wall.
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 2 * stepLengthX ), highXValue - 1 * stepLengthX, zValue + ( 0 * stepLengthZ ), zValue + 1 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 7 * stepLengthX ), highXValue - 6 * stepLengthX, zValue + ( 0 * stepLengthZ ), zValue + 1 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 2 * stepLengthX ), highXValue - 1 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 3 * stepLengthX ), highXValue - 2 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 3, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 4 * stepLengthX ), highXValue - 3 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 3, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 5 * stepLengthX ), highXValue - 4 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 3, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 6 * stepLengthX ), highXValue - 5 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 3, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 7 * stepLengthX ), highXValue - 6 * stepLengthX, zValue + ( 3 * stepLengthZ ), zValue + 4 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 3 * stepLengthX ), highXValue - 2 * stepLengthX, zValue + ( 4 * stepLengthZ ), zValue + 5 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 4 * stepLengthX ), highXValue - 3 * stepLengthX, zValue + ( 4 * stepLengthZ ), zValue + 5 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 5 * stepLengthX ), highXValue - 4 * stepLengthX, zValue + ( 4 * stepLengthZ ), zValue + 5 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 6 * stepLengthX ), highXValue - 5 * stepLengthX, zValue + ( 4 * stepLengthZ ), zValue + 5 * stepLengthZ, 2, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 1 * stepLengthX ), highXValue - 0 * stepLengthX, zValue + ( 6 * stepLengthZ ), zValue + 7 * stepLengthZ, 0, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 4 * stepLengthX ), highXValue - 3 * stepLengthX, zValue + ( 6 * stepLengthZ ), zValue + 7 * stepLengthZ, 0, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 5 * stepLengthX ), highXValue - 4 * stepLengthX, zValue + ( 6 * stepLengthZ ), zValue + 7 * stepLengthZ, 0, "" ) );
            LowProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 8 * stepLengthX ), highXValue - 7 * stepLengthX, zValue + ( 6 * stepLengthZ ), zValue + 7 * stepLengthZ, 0, "" ) );

            //high probability
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 2 * stepLengthX ), highXValue - 1 * stepLengthX, zValue + ( 1 * stepLengthZ ), zValue + 2 * stepLengthZ, 3, "" ) );
            // With the line above, the high list has 8 cells in rows 1 and 2: wall size 3 for the
            // two cells in row 1 and 5 for the six in row 2.
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 7 * stepLengthX ), highXValue - 6 * stepLengthX, zValue + ( 1 * stepLengthZ ), zValue + 2 * stepLengthZ, 3, "" ) );
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 2 * stepLengthX ), highXValue - 1 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 3 * stepLengthX ), highXValue - 2 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 4 * stepLengthX ), highXValue - 3 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 5 * stepLengthX ), highXValue - 4 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );
            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 6 * stepLengthX ), highXValue - 5 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );

            HighProbabilityFootballFieldRegionList.Add( new FieldRegion( highXValue - ( 7 * stepLengthX ), highXValue - 6 * stepLengthX, zValue + ( 2 * stepLengthZ ), zValue + 3 * stepLengthZ, 5, "" ) );
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            // Indoor and outdoor regions come prebuilt. Any HighOrLowProbability other than "High"
            // lands in the low list, and a missing key makes the dictionary lookup throw.
            foreach ( FieldRegion region in RegionContainer.mRegionDictionary[ IndoorIndex ] )
            {
                if ( region.HighOrLowProbability == "High" )
                {
                    HighProbabilityIndoorRegionList.Add( region );
                }
                else
                {
                    LowProbabilityIndoorRegionList.Add( region );
                }
            }
        }
        else if ( GameProperties.locationType == "outdoor" )
        {
            foreach ( FieldRegion region in RegionContainer.mRegionDictionary[ OutdoorIndex ] )
            {
                if ( region.HighOrLowProbability == "High" )
                {
                    HighProbabilityOutdoorRegionList.Add( region );
                }
                else
                {
                    LowProbabilityOutdoorRegionList.Add( region );
                }
            }
        }
    }

    /// <summary>
    /// places ball as determined by region dimensions and y pos
    /// </summary>
    /// <param name="footballFieldRegion">Region Object which contains min ,max values of the region</param>
    private void PlaceBallAccordingToRegion( FieldRegion footballFieldRegion )
    {
        // The region is recorded here so InitializeFreekickField can size the wall from its
        // MaxBarrageNumber.
        ActiveFootballFieldRegion = footballFieldRegion;
        // Casting truncates toward zero, so the ball lands on whole-unit coordinates: 3.7 becomes
        // 3 and −2.4 becomes −2.
        int ballPosX = ( int )Random.Range( footballFieldRegion.minX, footballFieldRegion.maxX );
        int ballPosZ = ( int )Random.Range( footballFieldRegion.minZ, footballFieldRegion.maxZ );
        Ball.transform.position = new Vector3( ballPosX, 0.08f, ballPosZ );
        Ball.transform.rotation = new Quaternion( 0, 0, 0, 0 );
        // The spot is kept for the second shot from it and for aiming replay cameras.
        InitialBallPosition = Ball.transform.position;
    }

    /// <summary>
    /// places goal post cam according to ball and goal post pos
    /// </summary>
    private void PlaceGoalPostCameraAccordingToBallAndGoalPost()
    {
        // Distances are measured in x and z from the goal's renderer-bounds centre. The ball must
        // not sit at that centre, since d is the divisor below.
        float h = 0f;
        float goalPostXPos = GoalPost.renderer.bounds.center.x;
        float goalPostZPos = GoalPost.renderer.bounds.center.z;
        float ballXPos = Ball.transform.position.x;
        float ballZPos = Ball.transform.position.z;
        float ballDistanceToGoalPost = Mathf.Sqrt( ( ballXPos - goalPostXPos ) * ( ballXPos - goalPostXPos ) + ( ballZPos - goalPostZPos ) * ( ballZPos - goalPostZPos ) );
        if ( GameProperties.locationType == "stadium" )
        {
            h = StadiumBallDistanceToGoalPostCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            h = IndoorBallDistanceToGoalPostCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "outdoor" )
        {
            h = OutdoorBallDistanceToGoalPostCameraHypotenuse + ballDistanceToGoalPost;
        }
        float deltaZ = ballZPos - goalPostZPos;
        float newBallZGoalPost = deltaZ * h / ballDistanceToGoalPost;

        float deltaX = ballXPos - goalPostXPos;
        float newBallXGoalPost = deltaX * h / ballDistanceToGoalPost;

        // Puts the camera on the far side of the goal, on the ball-goal line: ball − (ball − goal)
        // · h / d, with h = d + offset. Example: goal (0, 0), ball at z 20 and stadium offset 12
        // give h 32 and z = 20 − 32 = −12, so the camera is 12 behind the goal, 2.5 high, looking
        // 1 below the ball.
        float x1 = ballXPos - newBallXGoalPost;
        float y1 = 2.5f;
        float z1 = ballZPos - newBallZGoalPost;

        goalPostCamera.transform.position = new Vector3( x1, y1, z1 );
        goalPostCamera.transform.LookAt( new Vector3( Ball.transform.position.x, Ball.transform.position.y - 1, Ball.transform.position.z ) );
    }

    /// <summary>
    /// places ball cam according to ball and goal post position
    /// </summary>
    private void PlaceBallCameraAccordingToBallAndGoalPost()
    {
        float h = 0f;
        float goalPostXPos = GoalPost.renderer.bounds.center.x;
        float goalPostZPos = GoalPost.renderer.bounds.center.z;
        float ballXPos = Ball.transform.position.x;
        float ballZPos = Ball.transform.position.z;
        float ballDistanceToGoalPost = Mathf.Sqrt( ( ballXPos - goalPostXPos ) * ( ballXPos - goalPostXPos ) + ( ballZPos - goalPostZPos ) * ( ballZPos - goalPostZPos ) );

        if ( GameProperties.locationType == "stadium" )
        {
            h = StadiumBallDistanceToBallCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            h = IndoorBallDistanceToBallCameraHypotenuse + ballDistanceToGoalPost;
        }
        else if ( GameProperties.locationType == "outdoor" )
        {
            h = OutdoorBallDistanceToBallCameraHypotenuse + ballDistanceToGoalPost;
        }

        float deltaZ = ballZPos - goalPostZPos;
        float newBallZGoalPost = deltaZ * h / ballDistanceToGoalPost;

        float deltaX = ballXPos - goalPostXPos;
        float newBallXGoalPost = deltaX * h / ballDistanceToGoalPost;

        // goal + (ball − goal) · h / d extends the goal-to-ball line past the ball by the offset.
        // Example: goal (0, 0), ball (6, 8), d 10 and stadium h 30 put the camera at (18, 24), 20
        // behind the ball and 2.25 high.
        float x1 = newBallXGoalPost + goalPostXPos;
        float y1 = 2.25f;
        float z1 = goalPostZPos + newBallZGoalPost;

        finalBallCamPosition = new Vector3( x1, y1, z1 );
        ballCamera.transform.position = new Vector3( x1, y1, z1 );
        ballCamera.transform.LookAt( GoalPost.transform.position );
        // Saved after LookAt so the intro's last key matches this orientation.
        finalBallCamRotation = ballCamera.transform.localRotation;
    }

    /// <summary>
    /// calculates min position for barrage
    /// </summary>
    private void CalculateBarrageRegionMinPoint()
    {
        // Measures from the ball to the goal corner on its own side, using max x when x is 0 or
        // more and min x otherwise, at the bounds' max z.
        float deltaZ = 0;
        float deltaX = 0;

        if ( Ball.transform.position.x >= 0 )
        {
            deltaX = Ball.transform.position.x - GoalPost.renderer.bounds.max.x;
            deltaZ = Ball.transform.position.z - GoalPost.renderer.bounds.max.z;
        }

        else
        {
            deltaX = Ball.transform.position.x - GoalPost.renderer.bounds.min.x;
            deltaZ = Ball.transform.position.z - GoalPost.renderer.bounds.max.z;
        }

        float gpBallDistance = Mathf.Sqrt( ( deltaZ * deltaZ ) + ( deltaX * deltaX ) );

        float newDeltaZ = 0;
        float newDeltaX = 0;
        if ( GameProperties.locationType == "stadium" )
        {
            // These give the point StadiumBarrageMinZDistance (9.15) from the ball along the line
            // toward that corner. Example: corner (3.66, 0) and ball (3.66, 20) give distance 20
            // and deltaX 0, so the point is (3.66, 20 · 10.85 / 20) = (3.66, 10.85).
            newDeltaZ = ( deltaZ * ( gpBallDistance - StadiumBarrageMinZDistance ) ) / gpBallDistance;
            newDeltaX = ( deltaX * StadiumBarrageMinZDistance ) / gpBallDistance;
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            newDeltaZ = ( deltaZ * ( gpBallDistance - IndoorBarrageMinZDistance ) ) / gpBallDistance;
            newDeltaX = ( deltaX * IndoorBarrageMinZDistance ) / gpBallDistance;

        }
        float newBarrageZPointFromTopGoalPost = GoalPost.renderer.bounds.max.z + newDeltaZ;
        float newBarrageXPointFromTopGoalPost = Ball.transform.position.x - newDeltaX;

        barrageRegionMinLine.Point = new Vector2( newBarrageXPointFromTopGoalPost, newBarrageZPointFromTopGoalPost );
    }

    /// <summary>
    /// calculates max position for barrage
    /// </summary>
    private void CalculateBarrageRegionMaxPoint()
    {
        // Built the same way at 12.15 (stadium) or 5 (indoor), but z is measured from the goal's
        // transform z instead of its bounds' max z. Example: goal z 0, corner x 3.66 and ball
        // (3.66, 20) give z = 20 − 12.15 = 7.85, farther from the ball than the near point.
        float deltaZ = Ball.transform.position.z - GoalPost.transform.position.z;
        float deltaX = 0;

        if ( Ball.transform.position.x >= 0 )
        {
            deltaX = Ball.transform.position.x - GoalPost.renderer.bounds.max.x;
        }

        else
        {
            deltaX = Ball.transform.position.x - GoalPost.renderer.bounds.min.x;
        }

        float gpBallDistance = Mathf.Sqrt( ( deltaZ * deltaZ ) + ( deltaX * deltaX ) );

        float newDeltaZ = 0;
        float newDeltaX = 0;
        if ( GameProperties.locationType == "stadium" )
        {
            newDeltaZ = ( deltaZ * ( gpBallDistance - StadiumBarrageMaxZDistance ) ) / gpBallDistance;
            newDeltaX = ( deltaX * StadiumBarrageMaxZDistance ) / gpBallDistance;
        }
        else if ( GameProperties.locationType == "indoor" )
        {
            newDeltaZ = ( deltaZ * ( gpBallDistance - IndoorBarrageMaxZDistance ) ) / gpBallDistance;

            newDeltaX = ( deltaX * IndoorBarrageMaxZDistance ) / gpBallDistance;
        }
        float newBarrageZPointFromTopGoalPost = GoalPost.transform.position.z + newDeltaZ;
        float newBarrageXPointFromTopGoalPost = Ball.transform.position.x - newDeltaX;

        barrageRegionMaxLine.Point = new Vector2( newBarrageXPointFromTopGoalPost, newBarrageZPointFromTopGoalPost );
    }

    /// <summary>
    /// calls calculate min max points
    /// </summary>
    private void CalculateBarrageRegion()
    {
        // Both points must be ready before SpawnBlocks reads them.
        CalculateBarrageRegionMinPoint();
        CalculateBarrageRegionMaxPoint();
    }

    /// <summary>
    /// spawns blocks to px, pz, pz-.2m
    /// </summary>
    private void SpawnBlocks()
    {
        // Destroy takes effect at the end of the frame, but the list is cleared at once, so
        // nothing below touches the old players.
        foreach ( GameObject blockObj in BlockList )
            Destroy( blockObj );

        if ( BlockList.Count > 0 )
        {
            BlockList.Clear();
        }

        if ( BarrageContainer != null )
        {
            Destroy( BarrageContainer );
        }

		// A fresh container is made each call, and its starting pose is saved before it is moved.
		BarrageContainer = ( GameObject )Instantiate( BarrageContainerPrefab );
        BarrageContainer.SetActive( true );
        InitialBarrageContainerPosition = BarrageContainer.transform.position;
        InitialBarrageContainerRotation = BarrageContainer.transform.rotation;

        float barragePosX = 0f;
        float barragePosZ = 0f;
        float dZ = Ball.transform.position.z - GoalPost.transform.position.z;
        float dX = Ball.transform.position.x - GoalPost.transform.position.x;
        float gpBallDistance = Mathf.Sqrt( dX * dX + dZ * dZ );

        // A ratio of 0.4 or less uses the far point, up to 0.6 uses the midpoint of both, and
        // above that the near point, so 6 / 10 = 0.6 takes the midpoint.
        if ( ( CurrentDifficultyLevel / MaxDifficultyLevel ) <= 0.4f ) // closer to gp
        {
            barragePosX = barrageRegionMaxLine.Point.x;
            barragePosZ = barrageRegionMaxLine.Point.y;
        }
        else if ( ( CurrentDifficultyLevel / MaxDifficultyLevel ) > 0.4f
            && ( CurrentDifficultyLevel / MaxDifficultyLevel ) <= 0.6f )
        {
            barragePosX = ( barrageRegionMinLine.Point.x + barrageRegionMaxLine.Point.x ) / 2f;
            barragePosZ = ( barrageRegionMinLine.Point.y + barrageRegionMaxLine.Point.y ) / 2f;
        }
        else
        {
            barragePosX = barrageRegionMinLine.Point.x;
            barragePosZ = barrageRegionMinLine.Point.y;
        }

        BarrageContainer.transform.position = new Vector3( barragePosX, 0.2f, barragePosZ );

        // Players are spread along x from the wall point, a third of a body width apart: toward +x
        // when the ball is at negative x and toward −x otherwise.
        for ( int i = 0; i < BlockNumber; i++ )
        {
            GameObject modelObject = customizerScript.LoadBlockPrefabs( DecideBlockHeight() );

            GameObject bodyObject = modelObject.transform.Find( "body" ).gameObject;
            modelObject.transform.rotation = Quaternion.identity;
            if ( GameProperties.locationType == "stadium" )
            {
                if ( Ball.transform.position.x < 0 )
                {
                    if ( gpBallDistance < 25 )
                    {
                        modelObject.transform.position = new Vector3( barragePosX + ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                    }
                    else
                    {
                        modelObject.transform.position = new Vector3( barragePosX + ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                    }
                }
                else if ( gpBallDistance > 25 )
                {
                    modelObject.transform.position = new Vector3( barragePosX - ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                }
                else
                {
                    modelObject.transform.position = new Vector3( barragePosX - ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                }
            }
            else if ( GameProperties.locationType == "indoor" )
            {
                if ( Ball.transform.position.x < 0 )
                {
                    if ( gpBallDistance < 10 )
                    {
                        modelObject.transform.position = new Vector3( barragePosX + ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                    }
                    else
                    {
                        modelObject.transform.position = new Vector3( barragePosX + ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                    }
                }
                else if ( gpBallDistance > 10 )
                {
                    modelObject.transform.position = new Vector3( barragePosX - ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                }
                else
                {
                    modelObject.transform.position = new Vector3( barragePosX - ( bodyObject.renderer.bounds.size.x / 3f ) * i, 0, barragePosZ );
                }
            }

            BlockList.Add( modelObject );
            // Setting the parent keeps each world position, so the row turns as one when the
            // container faces the camera.
            modelObject.transform.parent = BarrageContainer.transform;
        }

        // Turns the wall toward the ball camera, with its own height kept, so ballCamera must
        // already be placed for the current spot.
        BarrageContainer.transform.LookAt( new Vector3( ballCamera.transform.position.x, BarrageContainer.transform.position.y, ballCamera.transform.position.z ) );

        BarrageContainer.transform.parent = Block.transform;
    }

    /// <summary>
    /// reset ball position to initial
    /// </summary>
    void ResetBallOnSwitch()
    {
        // Velocities are zeroed before the ball is moved so it does not keep the last shot's
        // motion. Each keeper is then turned toward a kicker rig, and both rigs stand at the saved
        // kicker position.
        Ball.rigidbody.velocity = Vector3.zero;
        Ball.rigidbody.angularVelocity = Vector3.zero;
        Ball.transform.position = InitialBallPosition;
        Ball.transform.rotation = new Quaternion( 0, 0, 0, 0 );
        PlayerFreeKickGK.transform.LookAt( new Vector3( AIKicker.transform.position.x, PlayerFreeKickGK.transform.position.y, AIKicker.transform.position.z ) );
        AIFreeKickGK.transform.LookAt( new Vector3( PlayerKicker.transform.position.x, AIFreeKickGK.transform.position.y, PlayerKicker.transform.position.z ) );
    }

    /// <summary>
    /// places gk
    /// </summary>
    void PositionGKOnSwitch()
    {
        // Both keepers and both kickers go back to the poses saved at the last field build. Their
        // clone children are zeroed so any offset picked up during the previous shot is cleared,
        // and AIKicker reuses the player kicker's saved pose.
        PlayerFreeKickGK.transform.position = InitialGKPosition;
        AIFreeKickGK.transform.position = InitialGKPosition;
        PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
        PlayerFreeKickGK.transform.Find( GameProperties.locationType + "_freekickPlayerGK(Clone)" ).localRotation = new Quaternion( 0, 0, 0, 0 );

        AIFreeKickGK.transform.Find( GameProperties.locationType + "_freekickAIGK(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
        AIFreeKickGK.transform.Find( GameProperties.locationType + "_freekickAIGK(Clone)" ).localRotation = new Quaternion( 0, 0, 0, 0 );

        PlayerKicker.transform.position = InitialPlayerKickerPosition;
        PlayerKicker.transform.rotation = InitialPlayerKickerRotation;

        PlayerKicker.transform.Find( "PlayerKickerP" + PlayerKickerHeight + "(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
        PlayerKicker.transform.Find( "PlayerKickerP" + PlayerKickerHeight + "(Clone)" ).localRotation = new Quaternion( 0, 0, 0, 0 );

        AIKicker.transform.position = InitialPlayerKickerPosition;
        AIKicker.transform.rotation = InitialPlayerKickerRotation;

        AIKicker.transform.Find( "AIKickerP" + AIKickerHeight + "(Clone)" ).localPosition = new Vector3( 0, 0, 0 );
        AIKicker.transform.Find( "AIKickerP" + AIKickerHeight + "(Clone)" ).localRotation = new Quaternion( 0, 0, 0, 0 );
    }

    /// <summary>
    /// coroutine for ai kicking after 3f
    /// </summary>
    /// <returns></returns>
    IEnumerator aiKick()
    {
        // The wait uses scaled time, so a pause delays the kick. TotalShots counts the shot before
        // the kick and AIShotCounter drops after it. The distracting sound stops 2 seconds later.
        yield return new WaitForSeconds( 3f );
        TotalShots++;
        AIKickerScript.kick();
        AIShotCounter--;
        yield return new WaitForSeconds( 2f );
        DistractPlayerSource.Stop();
    }


    /// <summary>
    /// checks if any of the teams are at the highest number, also checks if last turn comes and assigns it to bool
    /// </summary>
    /// <returns>if there is a winner now</returns>
    public bool CheckSpecialCasesAndDecideWinner()
    {
        // Reset on each call so an earlier last-shot flag never carries over.
        bLastShotPossibility = false;
        bool bReturnValue = false;

        // The leader wins early when the trailing side cannot catch up even by scoring every
        // remaining shot. Example: AI 4, player 1 with 2 shots left gives 3 < 4, so the AI wins.
        // With integers the second test holds only when score plus shots equals the leader's
        // score, such as player 2 with 2 left against 4, and then a last-shot moment is flagged.
        if ( AIScore > PlayerScore )
        {
            if ( PlayerScore + PlayerShotCounter < AIScore )
            {
                bReturnValue = true;
                mWinner = "AI";
            }
            else if ( PlayerScore + PlayerShotCounter < AIScore + 1 )
            {
                bLastShotPossibility = true;
                Debug.Log( "AI LAST SHOT!!" );
            }
        }
        else if ( PlayerScore > AIScore )
        {
            if ( AIScore + AIShotCounter < PlayerScore )
            {
                bReturnValue = true;
                mWinner = "Player";
            }
            else if ( AIScore + AIShotCounter < PlayerScore + 1 )
            {
                bLastShotPossibility = true;
                Debug.Log( "PLAYER LAST SHOT!!" );
            }
        }
        else
        {
            // Level scores raise the flag only once PlayerShotCounter reaches 0. AIShotCounter is
            // not checked here.
            if ( PlayerShotCounter == 0 )
            {
                bLastShotPossibility = true;
                Debug.Log( "LAST SHOT" );
            }
        }

        return bReturnValue;
    }

    /// <summary>
    /// plays match ended cut scene
    /// </summary>
    public void EnterCutSceneMatchEnded()
    {
        // The win sound plays only when mWinner is "Player", at full sound volume.
        AudioSource MatchWinSource = null;
        if ( mWinner == "Player" )
        {
            MatchWinSource = MatchWinSound.GetComponent<AudioSource>();
            MatchWinSource.volume = GameProperties.SoundVolume;
            MatchWinSource.Play();
        }

        EnableDisableCutScenePlayers( true );

        if ( mWinner == "Player" )
        {
            // The int Random.Range(1, 6) gives 1 to 5, so each character picks one of Win1 to
            // Win5, or Loose1 to Loose5 below. The keeper's child name is the location type, an
            // underscore, the play mode and "PlayerGK(Clone)".
            mCutSceneGK.transform.Find( GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)" ).GetComponent<Animator>().SetTrigger( "Win" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer1.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Win" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer2.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Win" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer3.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Win" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer4.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Win" + Random.Range( 1, 6 ).ToString() );
        }
        else if ( mWinner == "AI" )
        {
            mCutSceneGK.transform.Find( GameProperties.locationType + "_" + GameProperties.playMode + "PlayerGK(Clone)" ).GetComponent<Animator>().SetTrigger( "Loose" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer1.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Loose" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer2.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Loose" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer3.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Loose" + Random.Range( 1, 6 ).ToString() );
            mCutScenePlayer4.transform.Find( "PlayerKickerP85(Clone)" ).GetComponent<Animator>().SetTrigger( "Loose" + Random.Range( 1, 6 ).ToString() );
        }

        // Same unmasking as at a turn change, so the cut scene does not keep an obstacle hidden.
        if ( MaskedObject != null )
        {
            Transform[] ts = MaskedObject.GetComponentsInChildren<Transform>( true );
            foreach ( Transform t in ts )
            {
                if ( t.name == "TribuneWall" )
                {
                    t.gameObject.layer = LayerMask.NameToLayer( "Ignore Raycast" );
                }
                else
                {
                    t.gameObject.layer = LayerMask.NameToLayer( "Default" );
                }

            }
            MaskedObject.collider.enabled = true;
            MaskedObject = null;
        }

        // The cut scene plays on whichever gameplay camera is enabled, after the wall and that
        // view's keeper and kicker are hidden.
        if ( goalPostCamera.enabled )
        {
            PlayerFreeKickGK.SetActive( false );
            Block.SetActive( false );
            AIKicker.SetActive( false );
            goalPostCamera.GetComponent<Animation>().Play( "MatchEndCutscene" );
        }
        else if ( ballCamera.enabled )
        {            
            AIFreeKickGK.SetActive( false );
            Block.SetActive( false );
            PlayerKicker.SetActive( false );
            ballCamera.GetComponent<Animation>().Play( "MatchEndCutscene" );
        }

        // The match ends only when this button is tapped, through onCutSceneTap and finishGame.
        mCutSceneTapButton.gameObject.SetActive( true );
    }

    /// <summary>
    /// callback for onclick of cut scene tap button
    /// </summary>
    public void onCutSceneTap()
    {
        mCutSceneTapButton.gameObject.SetActive( false );
        finishGame();
    }

    /// <summary>
    /// checks score and decides winner
    /// </summary>
    public void CheckScoreAndDecideWinner()
    {
        // Reset on each call so a winner from an earlier check is not kept.
        mWinner = string.Empty;
        if ( AIScore > PlayerScore )
        {
            mWinner = "AI";
        }
        else if ( PlayerScore > AIScore )
        {
            mWinner = "Player";
        }
        else
        {
            // if there is equals just increment one shot to avoid exceptions(there are some in windows client because of wp8)
            PlayerShotCounter++;
            AIShotCounter++;
        }
    }

    /// <summary>
    /// checks of ballcam is behind adverts, masks them if they are active
    /// </summary>
    public void CheckIfBallCameraIsBehindAdvertisementBoards()
    {
        if ( CurrentTurn == "GK" ) // its opposite because of "new turn" being asigned to current turn
        {
            // The ball's screen point under Camera.main is cast back as a ray from the goal
            // camera. SwitchCameras keeps the MainCamera tag on the active view.
            Vector3 screenPos = Camera.main.WorldToScreenPoint( Ball.transform.position );
            Ray ballPointRay = goalPostCamera.ScreenPointToRay( screenPos );
            RaycastHit hit;

            if ( Physics.Raycast( ballPointRay, out hit ) )
            {
                // The first hit that is not the ball, the field or RayCollider gets masked: all
                // its children move to the "barrier" layer and its collider is turned off so later
                // rays pass through. Only one object is held in MaskedObject, and
                // ArrangeFieldAccordingToTurn or the end cut scene restores it.
                if ( hit.collider.gameObject.name != "ball"
                    && hit.collider.gameObject.tag != "field"
                    && hit.collider.gameObject.name != "RayCollider" )
                {
                    MaskedObject = hit.collider.gameObject;
                    Transform[] ts = MaskedObject.GetComponentsInChildren<Transform>( true );
                    foreach ( Transform t in ts )
                    {
                        t.gameObject.layer = LayerMask.NameToLayer( "barrier" );
                    }

                    MaskedObject.collider.enabled = false;
                }

            }
        }
        else if ( CurrentTurn == "Ball" )
        {
            // Same test from the ball camera on a player kick.
            Vector3 screenPos = Camera.main.WorldToScreenPoint( Ball.transform.position );
            Ray ballPointRay = ballCamera.ScreenPointToRay( screenPos );
            RaycastHit hit;

            if ( Physics.Raycast( ballPointRay, out hit ) )
            {
                if ( hit.collider.gameObject.name != "ball"
                    && hit.collider.gameObject.tag != "field"
                    && hit.collider.gameObject.name != "RayCollider" )
                {
                    MaskedObject = hit.collider.gameObject;
                    Transform[] ts = MaskedObject.GetComponentsInChildren<Transform>( true );
                    foreach ( Transform t in ts )
                    {
                        t.gameObject.layer = LayerMask.NameToLayer( "barrier" );
                    }
                    MaskedObject.collider.enabled = false;
                }

            }
        }

    }

    void WaitForWhistleEnd()
    {
        Time.timeScale = 0; //it pauses the game quitly (it is different to the pause button)

        // Only "tournament" and "5on5" fill a panel. The final false separates a finished match
        // from the call in abandonGame.
        if ( GameProperties.gameMode == "tournament" )
        {
            GameEndedScript gameEndedScript = TournamentGameEndedPanel.GetComponent<GameEndedScript>();
            gameEndedScript.fillCurrentMatch( PlayerScore, AIScore, TotalShots, false );
        }
        else if ( GameProperties.gameMode == "5on5" )
        {
            GameEndedScript gameEndedScript = MatchGameEndedPanel.GetComponent<GameEndedScript>();
            gameEndedScript.fillCurrentMatch( PlayerScore, AIScore, TotalShots, false );
        }
    }

    /// <summary>
    /// logs the match end and shows the game ended panel
    /// </summary>
    private void finishGame()
    {
        GA.API.Design.NewEvent( "EndScene:" + GameProperties.gameMode + ":" + GameProperties.playMode, PlayerScore + 0.1f * AIScore );
		// Stops time and passes the final scores to the end panel.
		WaitForWhistleEnd();
    }

    public void abandonGame()
    {
        // Records the abandoned match as 0 to 3 with the abandon flag set. It then loads
        // TournamentScene for stages 1 to 4 and the main menu otherwise (stage 0, or 5 and above).
        GameEndedScript gameEndedScript = TournamentGameEndedPanel.GetComponent<GameEndedScript>();
        gameEndedScript.fillCurrentMatch( 0, 3, TotalShots, true );
        if ( GameProperties.tournamentStage < 5 && GameProperties.tournamentStage != 0 )
        {
            Application.LoadLevel( "TournamentScene" );
        }
        else
        {
            Application.LoadLevel( "MainMenuScene" );
        }
    }

    public void onPauseClicked()
    {
        Time.timeScale = 0; //it pauses the game quitly (it is different to the pause button)

        // Shared by the back key and the pause button. Update closes the panel and restores time.
        if ( GameProperties.gameMode == "tournament" )
        {
            TournamentPausePanel.SetActive( true );
        }
        else if ( GameProperties.gameMode == "5on5" )
        {
            MatchPausePanel.SetActive( true );
        }
    }

    #region Replay
    void __EZR_live_ready() // to be triggered when swtiching to LIVE mode from REPLAY mode
    {
        WaitForResetAfterReplay();
    }

    void __EZR_replay_ready() // to be triggered when swtiching to replay mode
    {
        WaitForResetAfterSwitchingReplay();
    }

    /// <summary>
    /// Runs when replay mode begins: it shows a random wide camera, the replay UI and the flashing
    /// replay label.
    /// </summary>
    void WaitForResetAfterSwitchingReplay()
    {        
        SwitchReplayCameras( "Wide" );
        SwitchUIs( "replay" );
        mFlashingReplay.gameObject.SetActive( true );
    }

    /// <summary>
    /// Runs when live mode returns. It resets the ball, hides the replay camera and clears
    /// gOs2propMappings before the next turn marks objects again. It restores the root UI, re-arms
    /// the replay and continue buttons, and lets continue and quit work once more.
    /// </summary>
    void WaitForResetAfterReplay()
    {     
        BallScript.ResetAfterReplay();
        ActiveReplayCamera.gameObject.SetActive(false);
        EZReplayManager.get.gOs2propMappings.Clear();
        SwitchUIs( "root" );
        UIReplay.transform.Find( "ReplayButton" ).gameObject.SetActive( true );
        UIReplay.transform.Find( "ContinueButton" ).gameObject.SetActive( true );
        UIReplay.transform.Find( "Container" ).gameObject.SetActive( false );
        bReplayDisabled = false;
    }

    public void onContinueClicked()
    {
        GA.API.Design.NewEvent("ReplaySkipped");
        // Repeated taps switch to live only once, and the guard is cleared in
        // WaitForResetAfterReplay.
        if ( !bReplayDisabled )
        {
            bReplayDisabled = true;
            Time.timeScale = 1f;
            ActiveReplayCamera.gameObject.SetActive( false );
            EZReplayManager.get.switchModeTo( ViewMode.LIVE );
        }
    }

    public void onReplayClicked()
    {
        // Hiding ReplayButton also stops Update's automatic emotion-camera switch and return to
        // live, leaving control to the replay buttons.
        UIReplay.transform.Find( "ReplayButton" ).gameObject.SetActive( false );
        UIReplay.transform.Find( "ContinueButton" ).gameObject.SetActive( false );
        UIReplay.transform.Find( "Container" ).gameObject.SetActive( true );
        mFlashingReplay.gameObject.SetActive( false );
        // The slider is looked up here, so the slider and stop handlers assume Replay was pressed
        // first.
        ReplayProgressSlider = UIReplay.transform.Find( "Container/ReplayProgressPanel/ReplaySlider" ).gameObject.GetComponent<UISlider>();
        EZReplayManager.get.stop();

    }

    public void onReplayPlayClicked()
    {
        // The visible texture shows the state: a showing pause texture means playing, so the tap
        // pauses, and the reverse starts play.
        if ( mReplayPauseTexture.activeInHierarchy )
        {
            EZReplayManager.get.pause();
            mReplayPlayTexture.SetActive( true );
            mReplayPauseTexture.SetActive( false );
        }
        else if ( mReplayPlayTexture.activeInHierarchy )
        {
            EZReplayManager.get.play( 0, true, false, false );
            mReplayPlayTexture.SetActive( false );
            mReplayPauseTexture.SetActive( true );
        }
    }

    public void onReplayStopClicked()
    {
        EZReplayManager.get.stop();
        // Stopping also moves the slider back to the start.
        ReplayProgressSlider.value = 0;
    }

    public void onReplayQuitClicked()
    {
        if ( !bReplayDisabled )
        {
            bReplayDisabled = true;
            Time.timeScale = 1f;
            ActiveReplayCamera.gameObject.SetActive( false );
            EZReplayManager.get.switchModeTo( ViewMode.LIVE );
        }
    }

    public void onReplayReplayClicked()
    {
        EZReplayManager.get.stop();
        // Play is issued after a 0.01-second wait, once the stop call has gone through.
        StartCoroutine( WaitReplayStop() );
    }

    public IEnumerator WaitReplayStop()
    {
        yield return new WaitForSeconds( 0.01f );
        EZReplayManager.get.play( 0, true, false, false );
    }

    public void onReplayProgressSliderButtonClicked()
    {
        EZReplayManager.get.pause();
        mReplayPlayTexture.SetActive( true );
        mReplayPauseTexture.SetActive( false );

        // The slider value maps to a recorder index by truncation, for example 0.5 × 300 = 150,
        // and execRecorderAction applies it before play resumes.
        EZReplayManager.get.recorderPosition = ( int )( ReplayProgressSlider.value * EZReplayManager.get.maxPositions );
        EZReplayManager.get.execRecorderAction();
        EZReplayManager.get.play( 0, true, false, false );
    }

    public void onReplayProgressSliderValueChanged()
    {
        // Seeks only while not playing. During play, Update drives the slider instead.
        if ( EZReplayManager.get.getCurrentAction() != ActionMode.PLAY )
        {
            EZReplayManager.get.recorderPosition = ( int )( ReplayProgressSlider.value * EZReplayManager.get.maxPositions );
            EZReplayManager.get.execRecorderAction();
        }
    }

    public void onCamSelectButtonClicked()
    {
        // Shows the camera for the current ReplayCamNumber, then advances the number 0 → 1 → 2 →
        // 0, so the first press shows Cam0. A replay camera must already be active.
        ActiveReplayCamera.gameObject.SetActive( false );
        cameraDictionary[ "Cam" + ReplayCamNumber.ToString() ].gameObject.SetActive( true );
        ActiveReplayCamera = cameraDictionary[ "Cam" + ReplayCamNumber.ToString() ];
        ReplayCamNumber++;
        ReplayCamNumber %= 3;
    }


    public void onStressAnimationTap()
    {
        // Sends "skip" to the current kicker and its opposing keeper, then restores the faded
        // shaders and hides the stress cameras and button. Update then sees the state change and
        // subscribes input again.
        if ( CurrentTurn == "Ball" )
        {
            if ( BallScript.PlayerKickerAnimator )
            {
                BallScript.PlayerKickerAnimator.SetTrigger( "skip" );
                AIFreeKickGKScript.animator.SetTrigger( "skip" );
            }

        }
        else if ( CurrentTurn == "GK" )
        {
            if ( BallScript.AIKickerAnimator )
            {
                BallScript.AIKickerAnimator.SetTrigger( "skip" );
                PlayerFreeKickGKScript.animator.SetTrigger( "skip" );
            }
        }

        ChangeShadersOfObjects();
        GKStressCamera.gameObject.SetActive( false );
        PlayerStressCamera.gameObject.SetActive( false );
        mStressAnimationTapButton.gameObject.SetActive( false );
    }
    #endregion


    #region Cutscene

    /// <summary>
    /// enables or disables cutscene players
    /// </summary>
    /// <param name="bActive">enable/disable</param>
    private void EnableDisableCutScenePlayers( bool bActive )
    {
        mCutSceneGK.SetActive( bActive );
        mCutScenePlayer1.SetActive( bActive );
        mCutScenePlayer2.SetActive( bActive );
        mCutScenePlayer3.SetActive( bActive );
        mCutScenePlayer4.SetActive( bActive );
    }

    /// <summary>
    /// spawns players to circumstance with triangular equation as in stadium template
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnPlayersForCutSceneCoroutine()
    {
        // Waits 2 seconds of scaled time, then hides the cut scene figures and arranges them for
        // later use.
        yield return new WaitForSeconds( 2.0f );

        EnableDisableCutScenePlayers( false );

        // Five figures around a circle of radius 4 at (0, −39) in x and z. Player1 stands at the
        // centre, and the others are drawn in boxes between neighbouring compass points, each
        // shifted by the 1-unit offset. Example: the keeper's x lies between −1 and −4 and its z
        // between −43 and −40.
        float radius = 4.0f;
        float offset = 1.0f;
        Vector2 center = new Vector2( 0, -39 );

        Vector2 region1 = new Vector2( center.x, center.y - radius );
        Vector2 region2 = new Vector2( center.x - radius, center.y );
        Vector2 region3 = new Vector2( center.x, center.y + radius );
        Vector2 region4 = new Vector2( center.x + radius, center.y );

        Vector2 gkRegion = new Vector2( UnityEngine.Random.Range( region1.x - offset, region2.x ), UnityEngine.Random.Range( region1.y, region2.y - offset ) );
        Vector2 player2Region = new Vector2( UnityEngine.Random.Range( region2.x, region3.x - offset ), UnityEngine.Random.Range( region2.y + offset, region3.y ) );
        Vector2 player3Region = new Vector2( UnityEngine.Random.Range( region3.x + offset, region4.x ), UnityEngine.Random.Range( region3.y, region4.y + offset ) );
        Vector2 player4Region = new Vector2( UnityEngine.Random.Range( region4.x, region1.x + offset ), UnityEngine.Random.Range( region4.y - offset , region1.y ) );

        customizerScript.LoadCutsceneGKPrefab();
        customizerScript.LoadCutscenePlayerPrefab( "Player1" );
        customizerScript.LoadCutscenePlayerPrefab( "Player2" );
        customizerScript.LoadCutscenePlayerPrefab( "Player3" );
        customizerScript.LoadCutscenePlayerPrefab( "Player4" );

        // All figures use the player keeper's current height, and each one turns toward Player1 at
        // the centre.
        mCutSceneGK.transform.position = new Vector3( gkRegion.x, PlayerFreeKickGK.transform.position.y, gkRegion.y );
        mCutScenePlayer1.transform.position = new Vector3( center.x, PlayerFreeKickGK.transform.position.y, center.y );
        mCutScenePlayer2.transform.position = new Vector3( player2Region.x, PlayerFreeKickGK.transform.position.y, player2Region.y );
        mCutScenePlayer3.transform.position = new Vector3( player3Region.x, PlayerFreeKickGK.transform.position.y, player3Region.y );
        mCutScenePlayer4.transform.position = new Vector3( player4Region.x, PlayerFreeKickGK.transform.position.y, player4Region.y );


        mCutSceneGK.transform.LookAt( mCutScenePlayer1.transform );
        mCutScenePlayer2.transform.LookAt( mCutScenePlayer1.transform );
        mCutScenePlayer3.transform.LookAt( mCutScenePlayer1.transform );
        mCutScenePlayer4.transform.LookAt( mCutScenePlayer1.transform );
    }
    #endregion

    /// <summary>
    /// plays animation skip button
    /// </summary>
    public void onIntroAnimationSkipClicked()
    {
        // Stopping the clip leaves the camera mid-flight, so its pose is recomputed from ball and
        // goal. The masking check and whistle follow, and the field of view is set to the intro's
        // final 24.5.
        ballCameraAnimation.Stop( "Intro" );
        PlaceBallCameraAccordingToBallAndGoalPost();
        CheckIfBallCameraIsBehindAdvertisementBoards();
        WhistleStartSource.volume = GameProperties.SoundVolume;
        WhistleStartSource.Play();
        ballCamera.fieldOfView = 24.5f;
        mIntroAnimationSkipButton.gameObject.SetActive( false );
    }

    /// <summary>
    /// One wall point: Point.x is world x and Point.y is world z.
    /// </summary>
    class BarrageRegion
    {
        public Vector2 Point;
    }

}
