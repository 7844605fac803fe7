/*
 * Runs one arcade free-kick session. At start it loads the environment, goal and characters,
 * builds the lists of field regions where a ball may be placed, lays out the first turn and plays
 * a camera intro. Each turn is laid out by ArrangeFieldAccordingToTurn: it restores saved poses,
 * picks a random region for the ball, then places the ball camera, keeper, trigger, kicker and a
 * wall of blocks from the ball's position relative to the goal. Difficulty rises at goal-count
 * thresholds drawn at start, which turn on the keeper, raise its difficulty and add blocks.
 * Pausing, the post-replay reset with bonus pickups, and the closing whistle with the end panel
 * are handled here too.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds all per-session state. The saved Initial* transforms written while objects are placed are
/// what the next turn's reset reads back, so placement and reset must stay in step.
/// </summary>
public class ArcadeScript : MonoBehaviour
{
    /// <summary>
    /// Stadium layout constants. The ball camera sits this far beyond the ball, on the line from
    /// the goal center. The barrage min and max distances are measured from the ball toward the
    /// goal corner on its side when the wall is placed.
    /// </summary>
    private float StadiumBallDistanceToBallCameraHypotenuse = 20F;
    private float StadiumBallDistanceToGoalPostCameraHypotenuse = 12F;
    private float StadiumKickerDistanceToCameraHypotenuse = 1.7F;
    private float StadiumBarrageMinZDistance = 9.15F;
    private float StadiumBarrageMaxZDistance = 12.15F;

    /// <summary>
    /// Indoor counterparts of the stadium values, used the same way when locationType is indoor.
    /// </summary>
    private float IndoorBallDistanceToBallCameraHypotenuse = 10F;
    private float IndoorBallDistanceToGoalPostCameraHypotenuse = 8F;
    private float IndoorKickerDistanceToCameraHypotenuse = 1.4F;
    private float IndoorBarrageMinZDistance = 3.0F;
    private float IndoorBarrageMaxZDistance = 5.0F;

    /// <summary>
    /// Outdoor has no barrage distances, so both wall points are computed with zero offsets for
    /// this location.
    /// </summary>
    private float OutdoorBallDistanceToBallCameraHypotenuse = 20F; //Ball distance to ball camera
    private float OutdoorBallDistanceToGoalPostCameraHypotenuse = 12F; //Ball distance to goalpost camera
    private float OutdoorKickerDistanceToCameraHypotenuse = 3F; //Kicker distance to main camera

    private GameObject HalfField;
    private GameObject PenaltyArea;
    private GameObject GoalPost;
    private GameObject GoalTrigger;
    private GameObject Environment;
    private ResourceLoaderScript resourceLoaderScript;
    private CustomizerScript customizerScript;
    private BallController BallScript;
    private FreeKickGKScript AIFreeKickGKScript;

    public GameObject BlockPrefab;
    public GameObject Block;
    public GameObject AIFreeKickGK;
    public GameObject BallTriggerForFK;
    public Camera ballCamera;
    public GameObject PlayerKicker;
    private GameObject BarrageContainer;
    public GameObject BarrageContainerPrefab;
    public GameObject Ball;
    public GameObject ArcadeGameEndedPanel;
    public GameObject MatchPausePanel;

    /// <summary>
    /// In this file these are only read. A nonzero TotalShots enables the advertisement-board check
    /// at the next turn. Both values go into the end-of-game analytics event, with their difference
    /// sent as misses.
    /// </summary>
    public int TotalShots;
    public int TotalGoals;

    public int PlayerScore;
    /// <summary>
    /// When this equals 1 as a turn is laid out, the last-ball indicator is shown.
    /// </summary>
    public int PlayerShotCounter = 30;
    /// <summary>
    /// Exclusive upper bound for DecideBlockHeight's random pick, so 3 yields indices 0 to 2, each
    /// mapped to a height string.
    /// </summary>
    private int CharacterModelNumber = 3;
    /// <summary>
    /// Counts post-replay resets with the score multiplier at 1 since the last extra-score spawn.
    /// It is set to -1 on a spawn, so with an interval of 1 the next spawn needs two more such
    /// resets.
    /// </summary>
    private int GoalCounterWhileExtraScoreInactive = 0;
    private int ExtraScoreSpawnInterval = 1;
    /// <summary>
    /// An extra life may spawn when TotalGoals is a nonzero multiple of this value, for example at
    /// 3, 6 or 9 goals.
    /// </summary>
    private int ExtraLifeSpawnInterval = 3;

    /// <summary>
    /// Stadium regions come from a grid over HalfField, while the indoor and outdoor pairs are
    /// filled from RegionContainer by probability tag. Only the pair for the current location is
    /// ever filled.
    /// </summary>
    private List<FieldRegion> HighProbabilityFootballFieldRegionList = new List<FieldRegion>();
    private List<FieldRegion> LowProbabilityFootballFieldRegionList = new List<FieldRegion>();

    private List<FieldRegion> HighProbabilityIndoorRegionList = new List<FieldRegion>();
    private List<FieldRegion> LowProbabilityIndoorRegionList = new List<FieldRegion>();

    private List<FieldRegion> HighProbabilityOutdoorRegionList = new List<FieldRegion>();
    private List<FieldRegion> LowProbabilityOutdoorRegionList = new List<FieldRegion>();

    /// <summary>
    /// Blocks spawned this turn. SpawnBlocks destroys and clears them before creating the next set.
    /// </summary>
    public List<GameObject> BlockList = new List<GameObject>();

    /// <summary>
    /// Wall anchor points. The min point lies the smaller barrage distance from the ball and the
    /// max point the larger one. SpawnBlocks picks one of them or their midpoint.
    /// </summary>
    private BarrageRegion barrageRegionMinLine = new BarrageRegion();
    private BarrageRegion barrageRegionMaxLine = new BarrageRegion();

    /// <summary>
    /// A uniform draw below this value selects the high-probability list, so about 30% of turns
    /// draw from it and the rest from the low list.
    /// </summary>
    private float HighProbabilityNumber = 0.3F;

    private FieldRegion ActiveFootballFieldRegion;

    /// <summary>
    /// Saved each time objects are placed and written back by the reset methods at the start of the
    /// next turn. Before the first placement they hold default values.
    /// </summary>
    private Vector3 InitialBallPosition;
    private Vector3 InitialGKPosition;
    private Vector3 InitialPlayerKickerPosition;
    private Quaternion InitialPlayerKickerRotation;
    private Vector3 InitialBarrageContainerPosition;
    private Quaternion InitialBarrageContainerRotation;
    /// <summary>
    /// The single object currently hidden from the ball-camera ray. ArrangeFieldAccordingToTurn
    /// restores its layers and collider, then clears this field.
    /// </summary>
    private GameObject MaskedObject = null;

    private Dictionary<string, Camera> cameraDictionary = new Dictionary<string, Camera>();

    //-------------------DIFFICULTY SWITCH---------------
    private List<int> DifficultySwitchList = new List<int>();


    /// <summary>
    /// The current difficulty step and the settings it controls. Only IncreaseDifficulty changes
    /// it.
    /// </summary>
    private DifficultyClass mDifficultyClass = new DifficultyClass();

    /// <summary>
    /// Divisor in SpawnBlocks' wall placement. With keeper difficulty from 0 to 5, the ratio runs
    /// from 0 to 1.
    /// </summary>
    private float MaxDifficultyLevel = 5;

    // DIFFICULTY 
    public float CurrentDifficultyLevel = 3;
    //---------------------------------------------------

    private string PlayerKickerHeight;
    /// <summary>
    /// Keys into RegionContainer.mRegionDictionary. Start sets them before the region lists are
    /// filled.
    /// </summary>
    private string IndoorIndex;
    private string OutdoorIndex;

    /// <summary>
    /// PlaceTriggerAccordingToGoalPost puts the trigger this far along +z from the goal transform.
    /// </summary>
    private float BallTriggerForFKOffsetZ = 1;
    /// <summary>
    /// Copied from the difficulty settings in each InitializeFreekickField call.
    /// PlaceGKAccordingToBall reads it, and SpawnBlocks uses it as its loop bound, so it must be
    /// set before both run.
    /// </summary>
    private float BlockNumber;

    //-----------------------BALL CAMERA ANIMATION FOR INTRO--------------
    private Vector3 finalBallCamPosition;
    /// <summary>
    /// Final pose for the intro animation, recorded by PlaceBallCameraAccordingToBallAndGoalPost.
    /// The intro must be built after that method runs, or it ends on default values.
    /// </summary>
    private Quaternion finalBallCamRotation;
    public Animation ballCameraAnimation;
    
    public GameObject mSpectators;
    public GameObject mKickerTutorialHand;
    public UIButton mIntroAnimationSkipButton;
    /// <summary>
    /// Holds one wall anchor point. Point.x is world x and Point.y holds world z.
    /// </summary>
    private class BarrageRegion
    {
        public Vector2 Point;
    }

    //------------------------MUSIC PLAYER---------------------
    static AudioSource music;

    /// <summary>
    /// The music source is static, so it outlives this object. Leaving the scene restarts the
    /// background music that Awake stopped.
    /// </summary>
    private void OnDestroy()
    {
        if (music != null)
        {
            music.Play();
        }
    }
    /// <summary>
    /// Looks up the object tagged Music only while the cached source is null. Later instances reuse
    /// the cache and just stop it. If no tagged object exists, the field stays null and both
    /// methods do nothing.
    /// </summary>
    private void Awake()
    {
        if (music == null)
        {
            GameObject theMusicPlayer = GameObject.FindGameObjectWithTag("Music");
            if (theMusicPlayer != null)
            {
                music = theMusicPlayer.GetComponent<AudioSource>();
                music.Stop();
            }
        }
        else
        {
            music.Stop();
        }
    }
    //------------------------WHISTLE SOUND------------------------
    //---------------------START---------------------
    public GameObject WhistleStartSound;
    /// <summary>
    /// Start assigns this from WhistleStartSound, replacing any inspector value.
    /// </summary>
    public AudioSource WhistleStartSource;
    //---------------------END--------------------- 
    public GameObject WhistleEnd;
    private AudioSource WhistleEndSource;

    public GameObject MatchWinSound;
    public GameObject MatchLooseSound;
    public AudioSource mStaticSound;
    //----------------------------ADS------------------------------
    public GameObject UIRoot;
    public GameObject UIReplay;

    private UISlider ReplayProgressSlider;

    public IndicatorController mIndicatorController;
    // Use this for initialization
    void Start()
    {
        // Order matters here. The helper scripts are fetched before loading. The environment and
        // goal must exist before their children are looked up, and HalfField must be found before
        // the stadium regions are built. The first turn is laid out before the intro, whose last
        // keyframes read the ball-camera pose that the layout computes.
        GA.API.Design.NewEvent("EnterScene:" + GameProperties.gameMode +":"+GameProperties.playMode);
        Handheld.StopActivityIndicator();
        mStaticSound.volume = GameProperties.SoundVolume/2;
        mStaticSound.Play();
        //----------------------Difficulty-------------------
        CurrentDifficultyLevel = mDifficultyClass.GKDifficulty;
        // Draws the goal thresholds once per session. DecideIfDifficultyShouldBeIncreased compares
        // against them.
        PopulateDifficultySwitchList();
        //---------------------------------------------------
        //-------------------------WHISTLE SOUND-----------
        WhistleStartSource = WhistleStartSound.GetComponent<AudioSource>();
        WhistleEndSource = WhistleEnd.GetComponent<AudioSource>();
        //------------------------------------------
        IndoorIndex = "futsalBigField";
        OutdoorIndex = "futsalLittleField";
        InitScripts();
        //-------------------------------------------------
        Environment = resourceLoaderScript.loadEnvironment();
        GoalPost = resourceLoaderScript.loadGoalPost();
        //-------------------------------------------------
        PlayerKickerHeight = "85";
        // The same height string builds the kicker model's child name in PositionGKOnSwitch, so
        // both must stay in step.
        customizerScript.LoadCharacterPrefabs(PlayerKickerHeight, "PlayerKicker");
        BallScript.PlayerHeight = PlayerKickerHeight;

        customizerScript.LoadGKPrefabs("PlayerKicker");

        //-------------------
        GoalTrigger = GoalPost.transform.FindChild("GoalTrigger").gameObject;
        //-------------------------------------------------
        if (GameProperties.locationType == "stadium")
        {
            // HalfField and PenaltyArea are only looked up for the stadium. Other locations leave
            // them null, and only the stadium branch of PopulateFootballFieldRegionLists reads
            // HalfField.
            HalfField = Environment.transform.FindChild("halfField").gameObject;
            PenaltyArea = Environment.transform.FindChild("penaltyArea").gameObject;
        }
        //-------------------------
        customizerScript.LoadBallMaterials();

        GameObject mainCamSpectators = Environment.transform.FindChild("Spectators").gameObject;
        customizerScript.customizeSpectators(mainCamSpectators);
        GameObject leftSideSpectators = Environment.transform.FindChild("LeftBarrierComponents/Spectators").gameObject;
        customizerScript.customizeSpectators(leftSideSpectators);
        GameObject rightSideSpectators = Environment.transform.FindChild("RightBarrierComponents/Spectators").gameObject;
        customizerScript.customizeSpectators(rightSideSpectators);
        // The middle spectator group is kept in the public mSpectators field, replacing any
        // inspector value.
        mSpectators = Environment.transform.FindChild("MiddleBarrierComponents/Spectators").gameObject;
        customizerScript.customizeSpectators(mSpectators);
        //-------------------------
        BallScript.InitGameObjects(GoalPost, GoalTrigger);
        AIFreeKickGKScript.InitGameObjects(GoalPost);
        //-------------------------
        barrageRegionMinLine = new BarrageRegion();
        barrageRegionMaxLine = new BarrageRegion();

        //----------------------------------------------------------
        PopulateFootballFieldRegionLists();
        // Lays out the first turn. Its reset steps read the Initial* fields, which are still
        // defaults here, but the placement later in the same call overwrites the ball, kicker and
        // keeper poses (the outdoor keeper is not moved by placement).
        ArrangeFieldAccordingToTurn();

        //----------------------------------------------------

        ballCamera.enabled = false;
        // The ball camera was disabled above. playIntroAnimation enables it again once the clip is
        // built.
        playIntroAnimation();

        // While the tip-button flag is 0, each play increments PlayCount, and from 10 on, tips are
        // switched off. For example, a stored 9 becomes 10 and GameTips goes from on to off. Once
        // the flag is nonzero, the count stops changing.
        if (PlayerPrefs.GetInt("IsTipButtonClicked") == 0)
        {
            int playCount = PlayerPrefs.GetInt("PlayCount");
            playCount++;
            if (playCount >= 10)
            {
                if (PlayerPrefs.GetString("GameTips") == "on")
                {
                    PlayerPrefs.SetString("GameTips", "off");
                }
            }
            PlayerPrefs.SetInt("PlayCount", playCount);
        }
    }

    /// <summary>
    /// On Android the back key toggles pause, but it is ignored once the end panel is showing.
    /// Resuming restores time scale 1, the value that onPauseClicked replaces with 0.
    /// </summary>
    private void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !ArcadeGameEndedPanel.activeInHierarchy)
            {
                if (MatchPausePanel.activeInHierarchy)
                {
                    Time.timeScale = 1.0F;
                    MatchPausePanel.SetActive(false);
                }
                else
                {
                    onPauseClicked();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the Intro clip's curves on every call. Each position axis, each quaternion
    /// component and the field of view gets keyframes at 0, 3, 5 and 7 seconds. The last key is
    /// taken from the computed ball-camera pose, so the clip ends where gameplay needs the camera.
    /// </summary>
    private void playIntroAnimation()
    {
        // Clearing first keeps curves from an earlier build from mixing with these.
        ballCameraAnimation.GetClip("Intro").ClearCurves();

        //POSITION X-----------------------
        Keyframe[] mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = 12.7f };
        mKeyframes[1] = new Keyframe() { time = 3f, value = 0.16f};
        mKeyframes[2] = new Keyframe() { time = 5f, value = 0 };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamPosition.x };
        AnimationCurve mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.x", mCurve);

        //POSITION Y-----------------------
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = 1.7f };
        mKeyframes[1] = new Keyframe() { time = 3f, value = 4.7f };
        mKeyframes[2] = new Keyframe() { time = 5f, value = 5.9f };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamPosition.y };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.y", mCurve);

        //POSITION Z-----------------------
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = -39 };
        mKeyframes[1] = new Keyframe() { time = 3f, value = -39 };
        mKeyframes[2] = new Keyframe() { time = 5f, value = -18.6f };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamPosition.z };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localPosition.z", mCurve);
        //ROTATION X-----------------------
        Quaternion _firstSceneRotation = Quaternion.Euler(0.1f, 270f, 0f);
        Quaternion _secondSceneRotation = Quaternion.Euler(0f, 270f, 0f);
        Quaternion _thirdSceneRotation = Quaternion.Euler(3.4f, 180f, 1.5f);
        Quaternion _fourthSceneRotation = Quaternion.Euler(5.55f, 176.92f, 0f);
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = _firstSceneRotation.x };
        mKeyframes[1] = new Keyframe() { time = 3f, value = _secondSceneRotation.x};
        mKeyframes[2] = new Keyframe() { time = 5f, value = _thirdSceneRotation.x };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamRotation.x };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.x", mCurve);
        //ROTATION Y-----------------------
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = _firstSceneRotation.y };
        mKeyframes[1] = new Keyframe() { time = 3f, value = _secondSceneRotation.y };
        mKeyframes[2] = new Keyframe() { time = 5f, value = _thirdSceneRotation.y };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamRotation.y };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.y", mCurve);
        //ROTATION Z-----------------------
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = _firstSceneRotation.z };
        mKeyframes[1] = new Keyframe() { time = 3f, value = _secondSceneRotation.z };
        mKeyframes[2] = new Keyframe() { time = 5f, value = _thirdSceneRotation.z };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamRotation.z };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.z", mCurve);

        //ROTATION W-----------------------
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = _firstSceneRotation.w };
        mKeyframes[1] = new Keyframe() { time = 3f, value = _secondSceneRotation.w };
        mKeyframes[2] = new Keyframe() { time = 5f, value = _thirdSceneRotation.w };
        mKeyframes[3] = new Keyframe() { time = 7, value = finalBallCamRotation.w };
        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Transform), "localRotation.w", mCurve);

        //Field of View
        mKeyframes = new Keyframe[4];
        mKeyframes[0] = new Keyframe() { time = 0, value = 55 };
        mKeyframes[1] = new Keyframe() { time = 3f, value = 55 };
        mKeyframes[2] = new Keyframe() { time = 5f, value = 55 };
        // Ends at 24.5, the same field of view that onIntroAnimationSkipClicked sets, so skipping
        // and finishing leave the camera alike.
        mKeyframes[3] = new Keyframe() { time = 7, value = 24.5F };

        mCurve = new AnimationCurve(mKeyframes);
        ballCameraAnimation.GetClip("Intro").SetCurve("", typeof(Camera), "field of view", mCurve);

        // Component-wise quaternion curves can turn the long way round when neighbouring keys have
        // opposite signs. This call adjusts the keys so the rotation takes the short path.
        ballCameraAnimation.GetClip("Intro").EnsureQuaternionContinuity();
        ballCamera.enabled = true;
        ballCameraAnimation.Play("Intro");
    }
    private void ChangeAlpha(GameObject gameObject, float alpha)
    {
        // Keeps the material's RGB and replaces only alpha. Accessing renderer.material gives this
        // object its own material instance.
        gameObject.renderer.material.color = new Color(gameObject.renderer.material.color.r, gameObject.renderer.material.color.g, gameObject.renderer.material.color.b, alpha);
    }
    /// <summary>
    /// Picks one of three height strings uniformly. The int overload of Random.Range excludes its
    /// upper bound, so with CharacterModelNumber at 3 the result is 0, 1 or 2. A larger bound would
    /// let the method return an empty string.
    /// </summary>
    private string DecideBlockHeight()
    {
        int mRandomNumber = UnityEngine.Random.Range(0, CharacterModelNumber);
        string mBlockHeight = string.Empty;
        if (mRandomNumber == 0)
        {
            mBlockHeight = "75";
        }
        else if (mRandomNumber == 1)
        {
            mBlockHeight = "80";
        }
        else if (mRandomNumber == 2)
        {
            mBlockHeight = "85";
        }
        return mBlockHeight;
    }
    /// <summary>
    /// Must run before anything touches the loader, customizer, ball or keeper scripts, which is
    /// why Start calls it before loading.
    /// </summary>
    private void InitScripts()
    {
        resourceLoaderScript = GetComponent<ResourceLoaderScript>();
        customizerScript = GetComponent<CustomizerScript>();
        BallScript = Ball.GetComponent<BallController>();
        AIFreeKickGKScript = AIFreeKickGK.GetComponent<FreeKickGKScript>();
    }
    /// <summary>
    /// Order matters. The ball is placed first, since every later step reads its position.
    /// BlockNumber is copied before PlaceGKAccordingToBall reads it. The ball camera is placed
    /// before SpawnBlocks turns the wall toward it. The barrage points come last, ready for the
    /// SpawnBlocks call that ArrangeFieldAccordingToTurn makes right after.
    /// </summary>
    public void InitializeFreekickField()
    {
        PlaceBallAccordingToRegion(ChooseFootballFieldRegion());
        //----------------
        if (PlayerPrefs.GetString("GameTips") == "on")
        {
            // With tips on, each call positions the hand and starts the animation coroutine by
            // name.
            PlaceTutorialHandAccordingToBall();
            StartCoroutine("TutorialHandAnimation");
        }
        BlockNumber = mDifficultyClass.BlockNumber;
        PlaceBallCameraAccordingToBallAndGoalPost();
        PlaceGKAccordingToBall();
        PlaceTriggerAccordingToGoalPost();
        PlaceKickerAccordingToBallAndGoalPost();
        //-------- HESAPLARINA GORE BARRAGE LINE'I BELIRLE ---------------------------
        CalculateBarrageRegion();

    }
    private void PlaceTutorialHandAccordingToBall()
    {
        // Puts the hand 0.3 to the -x side of the ball, at the ball's height and depth.
        mKickerTutorialHand.transform.position = new Vector3(Ball.transform.position.x - 0.3f, Ball.transform.position.y, Ball.transform.position.z);
    }
    /// <summary>
    /// Endless loop: 80 steps of 0.02 raise the hand 1.6 units, then it drops the same 1.6 back, so
    /// it moves within a fixed span. The tiny wait makes each step last at least one frame. It runs
    /// until stopped or until this object is disabled.
    /// </summary>
    public IEnumerator TutorialHandAnimation()
    {
        Vector3 firstPosition = mKickerTutorialHand.transform.position;
        while (true)
        {
            for (int i = 0; i < 80; i++)
            {
                mKickerTutorialHand.transform.localPosition += new Vector3(0, 0.02f, 0);
                yield return new WaitForSeconds(0.0001f);
            }
            mKickerTutorialHand.transform.localPosition -= new Vector3(0, 1.6f, 0);
        }
    } 
    /// <summary>
    /// Builds 8 cumulative goal thresholds, each 6 to 8 goals above the previous one, since the int
    /// Random.Range excludes its upper bound. For example, steps of 7, 6 and 8 give 7, 13 and 21.
    /// Eight entries cover DifficultyLevel 0 to 7, the full range IncreaseDifficulty reaches.
    /// </summary>
    private void PopulateDifficultySwitchList()
    {
        int _previousSwitchGoalCount = 0;
        for (int i = 0; i < 8; i++)
        {
            int _switchGoalCount = UnityEngine.Random.Range(_previousSwitchGoalCount + 6, _previousSwitchGoalCount + 9);
            DifficultySwitchList.Add(_switchGoalCount);
            _previousSwitchGoalCount = _switchGoalCount;
        }
    }

    // Difficulty seviyesini -yani gol sayisini- kontrol eden fonksiyon.
    // Este gol oldugunda DifficultyLevel Arttirilip kontrollerin zorlasmasini saglayÄ±p haliyle provibality oranini azaltiyoruz.

    public bool DecideIfDifficultyShouldBeIncreased()
    {
        // Tests for equality with the threshold at the current level, so it is true only on the
        // exact goal count. With thresholds 7 and 13, it fires at 7 goals while the level is 0,
        // and at 13 once the level is 1. At level 7 it keeps testing the last threshold.
        if (this.TotalGoals == DifficultySwitchList[mDifficultyClass.DifficultyLevel])
        {
            return true;
        }
        return false;
    }
    //-------------------------------UTIL FUNCTIONS-----------------------------------------//
    public void IncreaseDifficulty()
    {
        // Each step advances the level by one and changes one setting. Level 1 enables the keeper,
        // levels 2 to 4 raise keeper difficulty to 1, 2 and 3, level 5 adds one block, and levels
        // 6 and 7 raise keeper difficulty to 4 and 5. At level 7 a call only sets two blocks and
        // leaves the level at 7, so further calls change nothing more.
        switch (mDifficultyClass.DifficultyLevel)
        {
            case 0: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //1. difficulty level
                mDifficultyClass.IsGKActive = true;
                break;
            case 1: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //2. difficulty level
                mDifficultyClass.GKDifficulty = 1F;
                break;
            case 2: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //3. difficulty level
                mDifficultyClass.GKDifficulty = 2F;
                break;
            case 3: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //4. difficulty level
                mDifficultyClass.GKDifficulty = 3F;
                break;
            case 4: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //5. difficulty level
                mDifficultyClass.BlockNumber = 1;
                break;
            case 5: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //6. difficulty level
                mDifficultyClass.GKDifficulty = 4F;
                break;
            case 6: mDifficultyClass.DifficultyLevel = mDifficultyClass.DifficultyLevel + 1; //7. difficulty level
                mDifficultyClass.GKDifficulty = 5F;
                break;
            case 7: mDifficultyClass.BlockNumber = 2; //8. difficulty level
                break;
        }
        // CurrentDifficultyLevel mirrors the keeper difficulty, which SpawnBlocks uses to decide
        // how far from the ball the wall stands.
        CurrentDifficultyLevel = mDifficultyClass.GKDifficulty;
    }

    /// <summary>
    /// Saved transforms are restored first, then the field is laid out anew, so the new ball,
    /// kicker and indoor or stadium keeper positions replace the restored ones. The restore still
    /// matters: it zeroes the model children's local offsets and the ball's velocities, and the
    /// outdoor keeper keeps its restored position. The object masked on the previous turn is
    /// restored before the mask check runs again, so only one object is masked at a time.
    /// </summary>
    public void ArrangeFieldAccordingToTurn()
    {
        //---------GK Position And Ball Trigger Point Replacement----------
        PositionGKOnSwitch();
        //----------Ball Replacement----------
        ResetBallOnSwitch();
        // The goal trigger is re-enabled at the start of every turn.
        GoalTrigger.SetActive(true);
        //----------Control----------
        InitializeFreekickField();
        SpawnBlocks();
        if (MaskedObject != null)
        {
            // The true argument includes inactive children, and the result also holds the object's
            // own transform. Children named TribuneWall go back to Ignore Raycast and all others
            // to Default, whatever layer they had before masking.
            foreach (Transform childOfMaskedObj in MaskedObject.GetComponentsInChildren<Transform>(true))
            {
                if (childOfMaskedObj.name == "TribuneWall")
                {
                    childOfMaskedObj.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                }
                else
                {
                    childOfMaskedObj.gameObject.layer = LayerMask.NameToLayer("Default");
                }
            }
            MaskedObject.collider.enabled = true;
            MaskedObject = null;
        }
        // When TotalShots is 0, this check is left to onIntroAnimationSkipClicked.
        if (TotalShots != 0)
        {
            CheckIfBallCameraIsBehindAdvertisementBoards();
        }
        if (PlayerShotCounter == 1)
        {
            mIndicatorController.showLastBallIndicator();
        }
    }
    /// <summary>
    /// x and y are fixed at 0. Only z follows the goal transform, offset by
    /// BallTriggerForFKOffsetZ.
    /// </summary>
    private void PlaceTriggerAccordingToGoalPost()
    {
        BallTriggerForFK.transform.position = new Vector3(0, 0, GoalPost.transform.position.z + BallTriggerForFKOffsetZ);
    }
    /// <summary>
    /// Places the kicker next to the ball using fixed offsets chosen by the ball's x, then saves
    /// the pose so PositionGKOnSwitch can restore it on the next turn.
    /// </summary>
    private void PlaceKickerAccordingToBallAndGoalPost()
    {
        //GetCenter
        var goalPostCenterX = GoalPost.renderer.bounds.center.x;
        var goalPostCenterZ = GoalPost.renderer.bounds.center.z;

        var ballCenterX = Ball.transform.position.x;
        var ballCenterZ = Ball.transform.position.z;

        var distanceToBallGoalPost = Mathf.Sqrt(((ballCenterX - goalPostCenterX) * (ballCenterX - goalPostCenterX)) + ((ballCenterZ - goalPostCenterZ) * (ballCenterZ - goalPostCenterZ)));

        float distanceToCamera = 0;

        if (GameProperties.locationType == "stadium")
        {
            distanceToCamera = StadiumKickerDistanceToCameraHypotenuse + distanceToBallGoalPost;
        }
        else if (GameProperties.locationType == "indoor")
        {
            distanceToCamera = IndoorKickerDistanceToCameraHypotenuse + distanceToBallGoalPost;
        }
        else if (GameProperties.locationType == "outdoor")
        {
            distanceToCamera = OutdoorKickerDistanceToCameraHypotenuse + distanceToBallGoalPost;
        }

        var zOfBallGoalPost = ballCenterZ - goalPostCenterZ;
        var distanceToCameraOfZ = zOfBallGoalPost * distanceToCamera / distanceToBallGoalPost;

        var xOfBallGoalPost = ballCenterX - goalPostCenterX;
        var distanceToCameraOfX = xOfBallGoalPost * distanceToCamera / distanceToBallGoalPost;
        var x = distanceToCameraOfX + goalPostCenterX;

        float yValue = 0;

        var z = goalPostCenterZ + distanceToCameraOfZ;

        //-------------------------------------------------------------------------------
        if (Ball.transform.position.x >= 0)
        {
            // For ball x above 5, the kicker stands 2.6 to +x and 0.5 to +z, turned to yaw -75.
            // For x from 0 to 5, it stands 1.6 to +x and 1.2 to +z at yaw -110. Negative x mirrors
            // both cases. For example, a ball at x=3, z=20 puts the kicker at (4.6, 0, 21.2) with
            // yaw -110.
            if (Ball.transform.position.x > 5)
            {
                x = Ball.transform.position.x + 2.6f;
                z = Ball.transform.position.z + 0.5f;
                PlayerKicker.transform.eulerAngles = new Vector3(0, -75, 0);
            }
            else
            {
                x = Ball.transform.position.x + 1.6f;
                z = Ball.transform.position.z + 1.2f;
                PlayerKicker.transform.eulerAngles = new Vector3(0, -110, 0);
            }

        }
        else
        {
            if (Ball.transform.position.x < -5)
            {
                x = Ball.transform.position.x - 2.6f;
                z = Ball.transform.position.z + 0.5f;
                PlayerKicker.transform.eulerAngles = new Vector3(0, 75, 0);
            }
            else
            {
                x = Ball.transform.position.x - 1.6f;
                z = Ball.transform.position.z + 1.2f;
                PlayerKicker.transform.eulerAngles = new Vector3(0, 110, 0);
            }

        }
        //-------------------------------------------------------------------------------
        PlayerKicker.transform.position = new Vector3(x, yValue, z);
        InitialPlayerKickerPosition = PlayerKicker.transform.position;
        InitialPlayerKickerRotation = PlayerKicker.transform.rotation;
    }

    /// <summary>
    /// Shows exactly one of the two UI roots. Any other string leaves both as they are.
    /// </summary>
    private void SwitchUIs(string UIType)
    {
       if(UIType == "root")
        //---------------Root-------------------
       {
           UIRoot.SetActive(true);
           UIReplay.SetActive(false);
        
       }
       else if(UIType == "replay")
        //---------------Replay------------------
       {
           UIRoot.SetActive(false);
           UIReplay.SetActive(true);
       }
    }
    //-------------------------------------------------------------------------------------
    private void PlaceGKAccordingToBall()
    {
        // Indoor always centers the keeper 0.5 in front of the goal transform. The stadium may
        // move it further out and sideways. Outdoor keeps whatever position it already had. Every
        // location then turns the keeper to face the ball on the horizontal plane and saves that
        // position for the next reset.
        if (GameProperties.locationType == "indoor")
        {
            AIFreeKickGK.transform.position = new Vector3(0, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + 0.5f);
            AIFreeKickGK.transform.Find(GameProperties.locationType+"_freekickAIGK(Clone)").localPosition = Vector3.zero;
        }
        else if (GameProperties.locationType == "stadium")
        {
            var z_val = 0.5f;
            // Wide-angle check: when the ball's x offset from the goal is at least 1.5 times its z
            // offset, the keeper stands 0.7 further along z. For example, offsets of 9 and 5 give
            // 1.8, so z_val becomes 1.2.
            if (Mathf.Abs((Ball.transform.position.x - GoalPost.transform.position.x) / (Ball.transform.position.z - GoalPost.transform.position.z)) >= 1.5f)
            {
                z_val = z_val + 0.7f;

            }
            // With at most one block, the keeper stays at x=0. With two, which only level 7 sets,
            // it moves halfway from the goal transform toward a bounds edge. A ball at or left of
            // the goal's x sends it toward bounds max x; otherwise it goes toward bounds min x.
            if (BlockNumber <= 1)
            {
                AIFreeKickGK.transform.position = new Vector3(0, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + z_val);
                AIFreeKickGK.transform.Find(GameProperties.locationType + "_freekickAIGK(Clone)").localPosition = Vector3.zero;
            }
            else if (Ball.transform.position.x <= GoalPost.transform.position.x)
            {
                //sag kale diregi
                AIFreeKickGK.transform.position = new Vector3((GoalPost.renderer.bounds.max.x + GoalPost.transform.position.x) / 2, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + z_val);
            }
            else
            {
                //sol kale diregi
                AIFreeKickGK.transform.position = new Vector3((GoalPost.renderer.bounds.min.x + GoalPost.transform.position.x) / 2, AIFreeKickGK.transform.position.y, GoalPost.transform.position.z + z_val);
            }
                //-------------------------------------------------------     
        }
        AIFreeKickGK.transform.LookAt(new Vector3(Ball.transform.position.x, AIFreeKickGK.transform.position.y, Ball.transform.position.z));
        InitialGKPosition = AIFreeKickGK.transform.position;
        // The keeper model is found by a clone name built from the location. Transform.Find
        // returns null when no such child exists, and these lines would then throw. Its active
        // state follows IsGKActive, so no keeper is shown before level 1. The idle animation and
        // jump flag are only reset while it is active.
        AIFreeKickGK.transform.Find(GameProperties.locationType + "_freekickAIGK(Clone)").gameObject.SetActive(mDifficultyClass.IsGKActive);
        if (mDifficultyClass.IsGKActive)
        {
            AIFreeKickGKScript.PlayIdleAnimation();
            AIFreeKickGKScript.isJumped = false;
        }
    }
    /// <summary>
    /// One uniform draw chooses high or low, then a second draw picks an entry uniformly. The lists
    /// for the current location must be non-empty, because Random.Range(0, 0) returns 0 and the
    /// index would then fail. For any location other than the three handled, the freshly
    /// constructed FieldRegion is returned.
    /// </summary>
    private FieldRegion ChooseFootballFieldRegion()
    {
        FieldRegion randomFootballFieldRegion = new FieldRegion();
        float randomNumber = UnityEngine.Random.Range(0.0F, 1.0F);
        if (GameProperties.locationType == "stadium")
        {
            if (randomNumber < HighProbabilityNumber)
            {
                int randomIndex = UnityEngine.Random.Range(0, HighProbabilityFootballFieldRegionList.Count);
                randomFootballFieldRegion = HighProbabilityFootballFieldRegionList[randomIndex];
            }
            else
            {
                int randomIndex = UnityEngine.Random.Range(0, LowProbabilityFootballFieldRegionList.Count);
                randomFootballFieldRegion = LowProbabilityFootballFieldRegionList[randomIndex];
            }
        }
        else if (GameProperties.locationType == "indoor")
        {
            if (randomNumber < HighProbabilityNumber)
            {
                int randomIndex = UnityEngine.Random.Range(0, HighProbabilityIndoorRegionList.Count);
                randomFootballFieldRegion = HighProbabilityIndoorRegionList[randomIndex];
            }
            else
            {
                int randomIndex = UnityEngine.Random.Range(0, LowProbabilityIndoorRegionList.Count);
                randomFootballFieldRegion = LowProbabilityIndoorRegionList[randomIndex];
            }
        }
        else if (GameProperties.locationType == "outdoor")
        {
            if (randomNumber < HighProbabilityNumber)
            {
                int randomIndex = UnityEngine.Random.Range(0, HighProbabilityOutdoorRegionList.Count);
                randomFootballFieldRegion = HighProbabilityOutdoorRegionList[randomIndex];
            }
            else
            {
                int randomIndex = UnityEngine.Random.Range(0, LowProbabilityOutdoorRegionList.Count);
                randomFootballFieldRegion = LowProbabilityOutdoorRegionList[randomIndex];
            }
        }

        return randomFootballFieldRegion;
    }
    /// <summary>
    /// Appends without clearing, so it must run only once, and Start calls it once. The stadium
    /// adds 16 low-probability and 8 high-probability cells. Indoor and outdoor copy entries from
    /// RegionContainer, sending those tagged exactly High to the high list and all others to the
    /// low list.
    /// </summary>
    private void PopulateFootballFieldRegionLists()
    {
        //-------------Bunlar stadyum icin, provibality oranlarini takip ederek topun duracak kordinatlar eklendi
        if (GameProperties.locationType == "stadium")
        {
            // Divides HalfField's bounds into 8 columns along x, counted from xMax, and 7 rows
            // along z, counted from zMin. For example, a 64-wide field gives a width of 8, so a
            // cell using multipliers 2 and 1 spans x from xMax-16 to xMax-8.
            var width = HalfField.renderer.bounds.size.x / 8;
            var height = HalfField.renderer.bounds.size.z / 7;

            var xMaxPosition = HalfField.renderer.bounds.max.x;
            var zMinPosition = HalfField.renderer.bounds.min.z;


            //-----------LOW FROM UP TO DOWN
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 2), xMaxPosition - (width * 1), zMinPosition + (height * 0), zMinPosition + (height * 1), 2, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 7), xMaxPosition - (width * 6), zMinPosition + (height * 0), zMinPosition + (height * 1), 2, string.Empty));

            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 2), xMaxPosition - (width * 1), zMinPosition + (height * 3), zMinPosition + (height * 4), 2, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 3), xMaxPosition - (width * 2), zMinPosition + (height * 3), zMinPosition + (height * 4), 3, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 4), xMaxPosition - (width * 3), zMinPosition + (height * 3), zMinPosition + (height * 4), 3, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 5), xMaxPosition - (width * 4), zMinPosition + (height * 3), zMinPosition + (height * 4), 3, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 6), xMaxPosition - (width * 5), zMinPosition + (height * 3), zMinPosition + (height * 4), 3, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 7), xMaxPosition - (width * 6), zMinPosition + (height * 3), zMinPosition + (height * 4), 2, string.Empty));

            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 3), xMaxPosition - (width * 2), zMinPosition + (height * 4), zMinPosition + (height * 5), 2, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 4), xMaxPosition - (width * 3), zMinPosition + (height * 4), zMinPosition + (height * 5), 2, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 5), xMaxPosition - (width * 4), zMinPosition + (height * 4), zMinPosition + (height * 5), 2, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 6), xMaxPosition - (width * 5), zMinPosition + (height * 4), zMinPosition + (height * 5), 2, string.Empty));

            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 1), xMaxPosition - (width * 0), zMinPosition + (height * 6), zMinPosition + (height * 7), 0, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 4), xMaxPosition - (width * 3), zMinPosition + (height * 6), zMinPosition + (height * 7), 0, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 5), xMaxPosition - (width * 4), zMinPosition + (height * 6), zMinPosition + (height * 7), 0, string.Empty));
            LowProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 8), xMaxPosition - (width * 7), zMinPosition + (height * 6), zMinPosition + (height * 7), 0, string.Empty));

            //--------HIGH
            // FROM UP TO DOWN
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 2), xMaxPosition - (width * 1), zMinPosition + (height * 1), zMinPosition + (height * 2), 3, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 7), xMaxPosition - (width * 6), zMinPosition + (height * 1), zMinPosition + (height * 2), 3, string.Empty));


            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 2), xMaxPosition - (width * 1), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 3), xMaxPosition - (width * 2), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 4), xMaxPosition - (width * 3), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 5), xMaxPosition - (width * 4), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 6), xMaxPosition - (width * 5), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
            HighProbabilityFootballFieldRegionList.Add(new FieldRegion(xMaxPosition - (width * 7), xMaxPosition - (width * 6), zMinPosition + (height * 2), zMinPosition + (height * 3), 5, string.Empty));
        }
        else if (GameProperties.locationType == "indoor")
        {
            // Indexing the dictionary throws KeyNotFoundException if the key is absent.
            foreach (FieldRegion _fieldRegion in RegionContainer.mRegionDictionary[IndoorIndex])
            {
                if (_fieldRegion.HighOrLowProbability == "High")
                {
                    HighProbabilityIndoorRegionList.Add(_fieldRegion);
                }
                else
                {
                    LowProbabilityIndoorRegionList.Add(_fieldRegion);
                }
            }
        }
        else if (GameProperties.locationType == "outdoor")
        {
            foreach (FieldRegion _fieldRegion in RegionContainer.mRegionDictionary[OutdoorIndex])
            {
                if (_fieldRegion.HighOrLowProbability == "High")
                {
                    HighProbabilityOutdoorRegionList.Add(_fieldRegion);
                }
                else
                {
                    LowProbabilityOutdoorRegionList.Add(_fieldRegion);
                }
            }
        }
    }
    /// <summary>
    /// Picks a uniform point in the region, then casts both coordinates to int, which truncates
    /// toward zero. For example, x -3.7 and z 18.9 give (-3, 0.08, 18). The placed position becomes
    /// InitialBallPosition, which ResetBallOnSwitch restores.
    /// </summary>
    private void PlaceBallAccordingToRegion(FieldRegion footballFieldRegion)
    {
        ActiveFootballFieldRegion = footballFieldRegion;

        var randomX = UnityEngine.Random.Range(footballFieldRegion.minX, footballFieldRegion.maxX);
        var randomZ = UnityEngine.Random.Range(footballFieldRegion.minZ, footballFieldRegion.maxZ);

        Ball.transform.position = new Vector3((int)randomX, 0.08F, (int)randomZ);
        Ball.transform.rotation = Quaternion.identity;

        InitialBallPosition = Ball.transform.position;
    }
    /// <summary>
    /// Extends the line from the goal center through the ball by the location's camera distance, at
    /// a fixed height of 2.25, and aims at the goal transform. Scaling both offsets by the ratio of
    /// the new length to the old keeps the camera on that line. For example, in the stadium a ball
    /// 16 straight out in z gives a length of 36, so the camera sits 20 behind the ball. The ball
    /// must not sit at the goal center in x and z, since the ratio divides by that distance.
    /// </summary>
    private void PlaceBallCameraAccordingToBallAndGoalPost()
    {
        //GetCenter
        var goalPostCenterX = GoalPost.renderer.bounds.center.x;
        var goalPostCenterZ = GoalPost.renderer.bounds.center.z;
        //GetCenter
        var ballCenterX = Ball.transform.position.x;
        var ballCenterZ = Ball.transform.position.z;

        var distanceToBallGoalPost = Mathf.Sqrt(((ballCenterX - goalPostCenterX) * (ballCenterX - goalPostCenterX)) + ((ballCenterZ - goalPostCenterZ) * (ballCenterZ - goalPostCenterZ)));

        float distanceToBallCamera = 0;

        if (GameProperties.locationType == "stadium")
        {
            distanceToBallCamera = StadiumBallDistanceToBallCameraHypotenuse + distanceToBallGoalPost;
        }
        else if (GameProperties.locationType == "indoor")
        {
            distanceToBallCamera = IndoorBallDistanceToBallCameraHypotenuse + distanceToBallGoalPost;
        }
        else if (GameProperties.locationType == "outdoor")
        {
            distanceToBallCamera = OutdoorBallDistanceToBallCameraHypotenuse + distanceToBallGoalPost;
        }

        var zOfBallGoalPost = ballCenterZ - goalPostCenterZ;
        var distanceToBallCameraOfZ = zOfBallGoalPost * distanceToBallCamera / distanceToBallGoalPost;

        var xOfBallGoalPost = ballCenterX - goalPostCenterX;
        var distanceToBallCameraOfX = xOfBallGoalPost * distanceToBallCamera / distanceToBallGoalPost;
        var x = distanceToBallCameraOfX + goalPostCenterX;

        float yValue = 2.25f;

        var z = goalPostCenterZ + distanceToBallCameraOfZ;
        finalBallCamPosition = new Vector3(x, yValue, z);
        ballCamera.transform.position = new Vector3(x, yValue, z);
        ballCamera.transform.LookAt(new Vector3(GoalPost.transform.position.x, GoalPost.transform.position.y, GoalPost.transform.position.z));
        finalBallCamRotation = ballCamera.transform.localRotation;
    }
    /// <summary>
    /// Finds the point a set distance from the ball along the line toward the goal corner on its
    /// side: bounds max x for ball x at or above 0, otherwise min x, with bounds max z. For
    /// example, in the stadium with the corner at (3, 0) and the ball at (9, 8), dx is 6, dz is 8
    /// and the length is 10, so the point is (9-5.49, 0+0.68) = (3.51, 0.68).
    /// </summary>
    private void CalculateBarrageRegionMinPoint()
    {
        var barrageXPart = 0F;
        var barrageZPart = 0F;
          
        if (Ball.transform.position.x>=0)
        {
            barrageXPart = Ball.transform.position.x-GoalPost.renderer.bounds.max.x;
            barrageZPart = Ball.transform.position.z - GoalPost.renderer.bounds.max.z;
        }
        else
        {
            barrageXPart = Ball.transform.position.x-GoalPost.renderer.bounds.min.x;
            barrageZPart = Ball.transform.position.z - GoalPost.renderer.bounds.max.z;
        }

        var ballToGoalDistance = Mathf.Sqrt((barrageZPart*barrageZPart)+(barrageXPart*barrageXPart));
        var zOffsetFromGoal = 0F;
        var xOffsetFromBall = 0F;

        // Only stadium and indoor are handled. For other locations both offsets stay 0, and the
        // point falls at the ball's x and the goal's max z.
        if (GameProperties.locationType == "stadium")
        {
            zOffsetFromGoal = barrageZPart * (ballToGoalDistance - StadiumBarrageMinZDistance) / ballToGoalDistance;
            xOffsetFromBall = barrageXPart * StadiumBarrageMinZDistance / ballToGoalDistance;
        }
        else if (GameProperties.locationType == "indoor")
        {
            zOffsetFromGoal = barrageZPart * (ballToGoalDistance - IndoorBarrageMinZDistance) / ballToGoalDistance;
            xOffsetFromBall = barrageXPart * IndoorBarrageMinZDistance / ballToGoalDistance;
        }
        var barrageLineMinZ = GoalPost.renderer.bounds.max.z + zOffsetFromGoal;
        var barrageLineMinX = Ball.transform.position.x - xOffsetFromBall;
        barrageRegionMinLine.Point = new Vector2(barrageLineMinX,barrageLineMinZ);
    }
    /// <summary>
    /// Same construction with the larger distance, but z is measured from the goal transform rather
    /// than its bounds max z, while x still uses the bounds edge on the ball's side. Outdoor leaves
    /// both offsets at 0, putting the point at the ball's x and the goal transform's z. Using the
    /// earlier example with transform z at 0, a distance of 12.15 gives (9-7.29, 8*(10-12.15)/10) =
    /// (1.71, -1.72).
    /// </summary>
    private void CalculateBarrageRegionMaxPoint()
    {
        var barrageZPart = Ball.transform.position.z - GoalPost.transform.position.z;
        var barrageXPart = 0F;
        if (Ball.transform.position.x>=0)
        {
            barrageXPart = Ball.transform.position.x-GoalPost.renderer.bounds.max.x;
        }
        else
        {
            barrageXPart = Ball.transform.position.x-GoalPost.renderer.bounds.min.x;
        }

        var ballToGoalDistance = Mathf.Sqrt((barrageZPart * barrageZPart) + (barrageXPart * barrageXPart));

        var zOffsetFromGoal = 0F;
        var xOffsetFromBall = 0F;


        if (GameProperties.locationType == "stadium")
        {
            zOffsetFromGoal = barrageZPart * (ballToGoalDistance - StadiumBarrageMaxZDistance) / ballToGoalDistance;
            xOffsetFromBall = barrageXPart * StadiumBarrageMaxZDistance / ballToGoalDistance;
        }
        else if (GameProperties.locationType == "indoor")
        {
            zOffsetFromGoal = barrageZPart * (ballToGoalDistance - IndoorBarrageMaxZDistance) / ballToGoalDistance;
            xOffsetFromBall = barrageXPart * IndoorBarrageMaxZDistance / ballToGoalDistance;
        }

        var barrageLineMaxZ = GoalPost.transform.position.z + zOffsetFromGoal;
        var barrageLineMaxX = Ball.transform.position.x - xOffsetFromBall;
        barrageRegionMaxLine.Point = new Vector2(barrageLineMaxX, barrageLineMaxZ);
    }
    /// <summary>
    /// SpawnBlocks reads both points, so they must be recomputed after every ball placement.
    /// </summary>
    private void CalculateBarrageRegion()
    {
        CalculateBarrageRegionMinPoint();
        CalculateBarrageRegionMaxPoint();
    }
    /// <summary>
    /// Replaces last turn's wall. The old blocks and container are destroyed and a new container is
    /// created. It is moved to a point chosen by difficulty, filled with BlockNumber blocks, turned
    /// toward the ball camera and parented under Block.
    /// </summary>
    private void SpawnBlocks()
    {
        foreach (GameObject _block in BlockList)
        {
            Destroy(_block);
        }
        if (BlockList.Count > 0)
        {
            BlockList.Clear();
        }
        if (BarrageContainer != null)
        {
            Destroy(BarrageContainer);

        }
        // A new container is created on every turn.
        BarrageContainer = (GameObject)Instantiate(BarrageContainerPrefab);
        BarrageContainer.SetActive(true);

        // Read before the container is moved, so these hold the prefab instance's pose, not the
        // placed one.
        InitialBarrageContainerPosition = BarrageContainer.transform.position;
        InitialBarrageContainerRotation = BarrageContainer.transform.rotation;
        float xCoordinate = 0;
        float zCoordinate = 0;
        //D*D=BarrageX*BarrageX + BarrageZ*BarrageZ
        var barrageZPart = Ball.transform.position.z - GoalPost.transform.position.z;
        var barrageXPart = Ball.transform.position.x - GoalPost.transform.position.x;
        // Measured from the goal transform rather than its bounds. It only feeds the 25 and 10
        // distance tests below.
        var ballToGoalDistance = Mathf.Sqrt((barrageXPart * barrageXPart) + (barrageZPart * barrageZPart));
        // Ratio bands: up to 0.4 uses the max point, above 0.6 the min point, and anything in
        // between their midpoint. For example, keeper difficulty 1 gives 0.2 and the wall stands
        // at the max point; 4 gives 0.8 and the wall moves to the min point, nearer the ball.
        if ((CurrentDifficultyLevel / MaxDifficultyLevel) <= 0.4f)
        {
            xCoordinate = barrageRegionMaxLine.Point.x;
            zCoordinate = barrageRegionMaxLine.Point.y;
        }
        else if ((CurrentDifficultyLevel / MaxDifficultyLevel) > 0.4f && (CurrentDifficultyLevel / MaxDifficultyLevel) <= 0.6f)
        {
            xCoordinate = (barrageRegionMinLine.Point.x + barrageRegionMaxLine.Point.x) / 2;
            zCoordinate = (barrageRegionMinLine.Point.y + barrageRegionMaxLine.Point.y) / 2;
        }
        else
        {
            xCoordinate = barrageRegionMinLine.Point.x;
            zCoordinate = barrageRegionMinLine.Point.y;
        }
        BarrageContainer.transform.position = new Vector3(xCoordinate, 0.2f, zCoordinate);
       
        // BlockNumber is a float, and blocks are spawned while i is below it, so 0 spawns none and
        // 1 or 2 spawn that many. Each block is offset in x by a third of its body width times its
        // index. The offset runs toward +x when the ball is at negative x and toward -x otherwise.
        // Outdoor leaves each block where LoadBlockPrefabs put it.
        for (int i = 0; i < BlockNumber; i++)
        {
            GameObject _block = customizerScript.LoadBlockPrefabs(DecideBlockHeight());
            // Each loaded block must have a child named body, because its renderer width sets the
            // spacing.
            GameObject _body = _block.transform.Find("body").gameObject;
            _block.transform.rotation = Quaternion.identity;
            if (GameProperties.locationType == "stadium")
            {
                if (Ball.transform.position.x < 0)
                {
                    if (ballToGoalDistance < 25f)
                    {
                        _block.transform.position = new Vector3(xCoordinate + _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                    else
                    {
                        _block.transform.position = new Vector3(xCoordinate + _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                }
                else
                {
                    if (ballToGoalDistance > 25f)
                    {
                        _block.transform.position = new Vector3(xCoordinate - _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                    else
                    {
                        _block.transform.position = new Vector3(xCoordinate - _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                }
            }    
            else if (GameProperties.locationType == "indoor")
            {
                if (Ball.transform.position.x < 0)
                {
                    if (ballToGoalDistance < 10f)
                    {
                        _block.transform.position = new Vector3(xCoordinate + _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                    else
                    {
                        _block.transform.position = new Vector3(xCoordinate + _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                }
                else
                {
                    if (ballToGoalDistance > 10f)
                    {
                        _block.transform.position = new Vector3(xCoordinate - _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                    else
                    {
                        _block.transform.position = new Vector3(xCoordinate - _body.renderer.bounds.size.x / 3f * i, 0F, zCoordinate);
                    }
                }
            }
            BlockList.Add(_block);
            // Parenting after positioning keeps each block's world position, so the container's
            // later LookAt turns the whole row around the container's origin.
            _block.transform.parent = BarrageContainer.transform;
        }

        // Only yaw changes, because the target uses the container's own height.
        BarrageContainer.transform.LookAt(new Vector3(ballCamera.transform.position.x, BarrageContainer.transform.position.y, ballCamera.transform.position.z));
        BarrageContainer.transform.parent = Block.transform;

    }
    /// <summary>
    /// Stops the ball and puts it back where the last placement stored it. InitializeFreekickField
    /// then places it again within the same turn setup. The keeper turns toward the kicker's
    /// position, which PositionGKOnSwitch restored just before.
    /// </summary>
    private void ResetBallOnSwitch()
    {
        Debug.Log("RESET");
        Ball.rigidbody.velocity = Vector3.zero;
        Ball.rigidbody.angularVelocity = Vector3.zero;
        Ball.transform.position = InitialBallPosition;
        Ball.transform.rotation = Quaternion.identity;
        AIFreeKickGK.transform.LookAt(new Vector3(PlayerKicker.transform.position.x, AIFreeKickGK.transform.position.y, PlayerKicker.transform.position.z));
    }
    /// <summary>
    /// Restores the saved keeper and kicker poses and zeroes the local position and rotation of
    /// their model children. The kicker model is found by a name built from PlayerKickerHeight.
    /// </summary>
    private void PositionGKOnSwitch()
    {
        AIFreeKickGK.transform.position = InitialGKPosition;
        AIFreeKickGK.transform.Find(GameProperties.locationType + "_freekickAIGK(Clone)").localPosition = Vector3.zero;
        AIFreeKickGK.transform.Find(GameProperties.locationType + "_freekickAIGK(Clone)").localRotation = Quaternion.identity;

        PlayerKicker.transform.position = InitialPlayerKickerPosition;
        PlayerKicker.transform.rotation = InitialPlayerKickerRotation;
        PlayerKicker.transform.Find("PlayerKickerP" + PlayerKickerHeight + "(Clone)").localPosition = Vector3.zero;
        PlayerKicker.transform.Find("PlayerKickerP" + PlayerKickerHeight + "(Clone)").localRotation = Quaternion.identity;

    }
    /// <summary>
    /// Projects the ball with Camera.main, then casts a ray from the ball camera through that
    /// screen point. The first thing hit, unless it is the ball, a field-tagged object or
    /// RayCollider, is treated as blocking. That object and all its children move to the barrier
    /// layer and its collider is turned off. It is stored in MaskedObject for the next turn to
    /// restore. A ray that hits nothing leaves everything unchanged.
    /// </summary>
    public void CheckIfBallCameraIsBehindAdvertisementBoards()
    {
        Vector3 ballScreenPoint = Camera.main.WorldToScreenPoint(Ball.transform.position);

        Ray ray = ballCamera.ScreenPointToRay(ballScreenPoint);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.name != "ball" && hit.collider.gameObject.tag != "field" && hit.collider.gameObject.name != "RayCollider")
            {
                MaskedObject = hit.collider.gameObject;
                foreach (Transform childOfMaskedObj in MaskedObject.GetComponentsInChildren<Transform>(true))
                {
                    childOfMaskedObj.gameObject.layer = LayerMask.NameToLayer("barrier");
                }
                MaskedObject.collider.enabled = false;
            }
        }
    }
    /// <summary>
    /// Sends the end-of-scene analytics event with the score and a vector of shots, goals and
    /// misses; for example, 20 shots and 12 goals send (20, 12, 8). It then plays the end whistle
    /// and waits 2 seconds. The freeze has to follow the wait, because WaitForSeconds runs on
    /// scaled time and would not finish at time scale 0. The end panel is filled last, while time
    /// is frozen.
    /// </summary>
    private IEnumerator WaitForWhistleEnd()
    {
        GA.API.Design.NewEvent("EndScene:" + GameProperties.gameMode + ":" + GameProperties.playMode, this.PlayerScore, new Vector3(TotalShots, TotalGoals, TotalShots - TotalGoals));
        Debug.Log("Whistle");
        WhistleEndSource.volume = GameProperties.SoundVolume;
        WhistleEndSource.Play();
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        Debug.Log("Score:" + PlayerScore);
        ArcadeGameEndedScript gameEndedScript = ArcadeGameEndedPanel.GetComponent<ArcadeGameEndedScript>();
        gameEndedScript.fillCurrentGame(PlayerScore);
    }

    /// <summary>
    /// Returns at once. The end panel is filled about two seconds later.
    /// </summary>
    public void finishGame()
    {
        StartCoroutine(this.WaitForWhistleEnd());
    }
    //Button Callbacks
    public void onPauseClicked()
    {
        // Freezing time stops scaled timers and physics steps until time scale is set back to 1.
        Time.timeScale = 0F;
        MatchPausePanel.SetActive(true);
    }
    /// <summary>
    /// After a replay, resets the ball and always hides the extra life. The extra score is hidden
    /// only when the multiplier is 1, and that turn is counted. An inactive extra score spawns when
    /// the counter equals ExtraScoreSpawnInterval, and an active one is spawned again. For example,
    /// a counter of 0 goes to 1, spawns and drops to -1; the next two such resets bring it to 0,
    /// then 1. An extra life spawns only on nonzero multiples of its interval while no extra score
    /// is showing.
    /// </summary>
    public void WaitForResetAfterReplay()
    {
        BallScript.ResetAfterReplay();
        AIFreeKickGKScript.ExtraLife.SetActive(false);
        if (BallScript.mScoreMultiplier == 1)
        {
            AIFreeKickGKScript.ExtraScore.SetActive(false);
            GoalCounterWhileExtraScoreInactive += 1;
        }

        if (!AIFreeKickGKScript.ExtraScore.activeInHierarchy)
        {
            if (GoalCounterWhileExtraScoreInactive == ExtraScoreSpawnInterval)
            {
                GoalCounterWhileExtraScoreInactive = -1;
                AIFreeKickGKScript.SpawnExtraScore();
            }
        }
        else
        {
            AIFreeKickGKScript.SpawnExtraScore();
        }

        if (!AIFreeKickGKScript.ExtraLife.activeInHierarchy)
        {
            if (TotalGoals != 0 && TotalGoals % ExtraLifeSpawnInterval == 0 && !AIFreeKickGKScript.ExtraScore.activeInHierarchy )
            {
                AIFreeKickGKScript.SpawnExtraLife();
            }
        }
    }
    /// <summary>
    /// Stopping the clip leaves the camera wherever the animation had reached, so the pose is
    /// recomputed and the final field of view is set here. The mask check runs here because
    /// ArrangeFieldAccordingToTurn skips it while TotalShots is 0.
    /// </summary>
    public void onIntroAnimationSkipClicked()
    {
        ballCameraAnimation.Stop("Intro");
        PlaceBallCameraAccordingToBallAndGoalPost();
        CheckIfBallCameraIsBehindAdvertisementBoards();
        WhistleStartSource.volume = GameProperties.SoundVolume;
        WhistleStartSource.Play();
        ballCamera.fieldOfView = 24.5f;
        mIntroAnimationSkipButton.gameObject.SetActive(false);
    }
    //-----------DIFFICULTY CLASS ----------------------
    private class DifficultyClass
    {
        /// <summary>
        /// Starting values are level 0, no blocks, no keeper and keeper difficulty 0.
        /// IncreaseDifficulty changes them one step at a time.
        /// </summary>
        public int DifficultyLevel = 0;
        public float BlockNumber = 0;
        public bool IsGKActive = false;
        public float GKDifficulty = 0;
    }
}
