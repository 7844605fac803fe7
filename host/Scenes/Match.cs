// The parts every match scene (penalty, free kick, arcade, practice) holds, built as their scene files
// hold them and wired by field name into the scene's controller c (a field c lacks is skipped):
//  Prefabs(): what Resources.Load returns in a match: GoalPosts/FutsalBigGoalPost (renderer bounds = the
//    goal mouth, 3 x 2 at z = GoalZ; children GoalTrigger, BlockAfterMiss, Net, posts, RayCollider),
//    Environments/FutsalFields/BigField/<location> (Field(): ground, spectators, barriers, Markers/…,
//    halfField, penaltyArea, shadows), Trail, Characters/PlayerKickerP85, AIKickerP85 and
//    <locationType>_<playMode>PlayerGK/AIGK (Character(): body, kit, shoes, head bone, animator states),
//    Hairs/P<h>/hair_<n>_<h>; materials and MaterialTextures/<team> load as blanks.
//  Build(c): the controller's object gets ResourceLoaderScript and CustomizerScript; then the ball
//    (BallController, Rigidbody, touch box and solid sphere), the ball camera (tagged "MainCamera",
//    Intro clip whose end event reaches AnimationEventListener), goal post, stress, wide and emotion
//    cameras, kickers (PlayerKicker, AIKicker with AIKicker), cut-scene anchors, sounds, tutorial hands,
//    UI (HUD, indicators, intro skip / stress / cut-scene tap buttons, replay UI), pause panels
//    (Scenes.Options), the 5on5 and tournament GameEnded panels and the final panel. Returns Parts.
//  Set(target, field, value), Btn(...), Character(...), Field(...) for the scenes' own parts.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every object a match scene needs and hands each one to the scene's controller by field
/// name, so one builder serves the penalty, free-kick, arcade and practice controllers alike.
/// Prefabs() makes models that are kept out of the scene and registers them under Resources paths,
/// which it derives from GameProperties; those properties must hold the current match's values
/// before the call. Build(c) creates the live objects, stores them in c and in its BallController
/// and CustomizerScript, and returns Parts. The scene builders then use Parts to adjust or replace
/// pieces, such as the ball collider or the HUD.
/// </summary>
public static class Match
{
	/// <summary>
	/// The goal line's world z; BallSpot.z = -54 puts the penalty spot 6 units in front of it.
	/// </summary>
	public const float GoalZ = -60f;
	/// <summary>
	/// y = 0.08 equals the ball's sphere radius, so the ball rests exactly on the ground's top face
	/// at y = 0.
	/// </summary>
	public static readonly Vector3 BallSpot = new Vector3(0f, 0.08f, -54f);

	/// <summary>
	/// Handles that Build returns so a scene builder can change parts afterwards, as Arcade swaps
	/// bc.mHud for its own HUD.
	/// </summary>
	public class Parts
	{
		public GameObject Ball, UI, UIRoot, UIReplay, PlayerKicker, AIKicker;
		public BallController BallController;
		public Camera BallCamera, GoalPostCamera;
	}

	/// <summary>
	/// Looks up public and non-public instance fields. When the field is missing it does nothing,
	/// which lets one Build call target controllers that declare different fields. The value must
	/// fit the field's type, otherwise SetValue throws ArgumentException.
	/// </summary>
	public static void Set(object target, string field, object value)
	{
		FieldInfo f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null) f.SetValue(target, value);
	}

	/// <summary>A button wired to c.method when c has it, else a plain object.</summary>
	public static GameObject Btn(string name, GameObject parent, MonoBehaviour c, string method, string text, bool active = true)
	{
		// GetMethod with one argument finds only public methods. A controller without a public
		// method of that name gets a plain object with no UIButton and no label.
		GameObject b = c.GetType().GetMethod(method) != null ? Kit.Button(name, parent, c, method, text) : Kit.Obj(name, parent);
		// Active is applied after the button is built. An inactive button stays hidden, and
		// FindObjectsOfType does not return it, so the host's press command cannot reach it until
		// the controller shows it.
		b.SetActive(active);
		return b;
	}

	/// <summary>
	/// With tag null and layer -1 the object keeps the default tag and the layer that Kit.Obj
	/// copied from the parent.
	/// </summary>
	static GameObject Box(string name, GameObject parent, Vector3 center, Vector3 size, bool trigger, string tag = null, int layer = -1)
	{
		GameObject g = Kit.Obj(name, parent);
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.center = center; b.size = size; b.isTrigger = trigger;
		if (tag != null) g.tag = tag;
		if (layer >= 0) g.layer = layer;
		return g;
	}

	static GameObject Marker(string name, GameObject parent, Vector3 p, Vector3 euler)
	{
		GameObject g = Kit.Obj(name, parent);
		// Sets world position and rotation, so the parent's placement has no effect on where the
		// marker ends up.
		g.transform.position = p; g.transform.rotation = Quaternion.Euler(euler);
		return g;
	}

	/// <summary>
	/// Each trigger becomes a state of the same name under "Base Layer", lasting length seconds.
	/// </summary>
	static void AddStates(Animator a, float length, params string[] triggers) { foreach (string t in triggers) a.AddState(t, "Base Layer." + t, length); }
	/// <summary>
	/// One-based names, e.g. Numbered("Win", 5) gives Win1 to Win5.
	/// </summary>
	static string[] Numbered(string prefix, int n) { var l = new string[n]; for (int i = 0; i < n; i++) l[i] = prefix + (i + 1); return l; }

	/// <summary>A character model: animator resting in idle, body/kit/shoes renderers, the head bone hair hangs on.</summary>
	public static GameObject Character(string path, string idle, params string[] triggers)
	{
		// The prefab is named after the last path segment, e.g. "Characters/PlayerKickerP85"
		// becomes "PlayerKickerP85". LastIndexOf returns -1 when there is no slash, so the whole
		// path is used.
		GameObject m = Kit.Prefab(path.Substring(path.LastIndexOf('/') + 1));
		Animator a = m.AddComponent<Animator>();
		a.SetDefaultState("Base Layer." + idle);
		AddStates(a, 2f, triggers);
		// Every character, kicker or keeper, gets the Win1-5 and Loose1-5 states besides its own
		// triggers.
		AddStates(a, 2f, Numbered("Win", 5));
		AddStates(a, 2f, Numbered("Loose", 5));
		foreach (string part in new[] { "body", "kit", "shoes" })
			Kit.Obj(part, m).AddComponent<SkinnedMeshRenderer>().localBounds = new Bounds(new Vector3(0f, 0.9f, 0f), new Vector3(1f, 1.8f, 0.4f));
		GameObject bone = m;
		// Each bone is a child of the previous one, so HeadTop_End ends up seven levels below the
		// model.
		foreach (string b in "Hips/Spine/Spine1/Spine2/Neck/Head/HeadTop_End".Split('/')) bone = Kit.Obj(b, bone);
		// Registered under the full path that the scripts pass to Resources.Load.
		Resources.Register(path, m);
		return m;
	}

	static GameObject Spectators(GameObject parent)
	{
		GameObject s = Kit.Obj("Spectators", parent);
		GameObject a = Kit.Obj("SpectatorAnimation", s);
		foreach (string n in new[] { "ClothAnimation", "BodyAnimation" })
		{
			GameObject g = Kit.Obj(n, a);
			g.AddComponent<SpriteRenderer>();
			// Both sprite layers get a three-second StartAnimation state that plays the Cheer
			// clip.
			g.AddComponent<Animator>().AddState("StartAnimation", "Base Layer.Cheer", 3f);
		}
		return s;
	}

	/// <summary>The field of a location: ground tagged "field", stands, ad barriers behind the goal, markers.</summary>
	public static GameObject Field(string location)
	{
		GameObject f = Kit.Prefab(location);
		// The ground's top face sits at y = 0, since the centre is at -0.5 and the height is 1. At
		// 1000 by 1000 it lies under any point the ball can reach. The "field" tag marks it.
		Box("Ground", f, new Vector3(0f, -0.5f, -40f), new Vector3(1000f, 1f, 1000f), false, "field");
		Spectators(f);
		string[] sides = { "Left", "Middle", "Right" };
		for (int i = 0; i < 3; i++)
		{
			// For i = 0, 1, 2 the centres are x = -6, 0, 6. Each panel is 6 wide, so together they
			// cover x -9 to 9 without gaps, 6 units behind the goal line at z -66. The tags are
			// LeftAdPanelCollider, MidAdPanelCollider and RightAdPanelCollider.
			GameObject b = Box(sides[i] + "BarrierComponents", f, new Vector3(-6f + 6f * i, 0.5f, -66f), new Vector3(6f, 1f, 0.3f), false, (i == 1 ? "Mid" : sides[i]) + "AdPanelCollider");
			b.collider.material.bounciness = 0.4f;
			Spectators(b);
			Kit.Obj("AdBoard", b);
			// The tribune wall goes on the Ignore Raycast layer, so raycasts pass through it.
			Kit.Obj("TribuneWall", b).layer = LayerMask.NameToLayer("Ignore Raycast");
		}
		GameObject m = Kit.Obj("Markers", f);
		Marker("BallLocationMarker", m, BallSpot, Vector3.zero);
		// Yaw 180 turns the camera to face -z, toward the goal. It stands 7 units behind the ball
		// spot at z -47 and pitches down 4 degrees.
		Marker("BallCameraLocationMarker", m, new Vector3(0f, 1.4f, -47f), new Vector3(4f, 180f, 0f));
		// 4 units behind the goal line at z -64, facing +z back toward the kicker and tilted down
		// 30 degrees.
		Marker("GoalPostCameraLocationMarker", m, new Vector3(0f, 4.5f, -64f), new Vector3(30f, 0f, 0f));
		// The kicker stands 1.2 units farther from the goal than the ball (-52.8 against -54) and
		// 0.4 to the right, facing the goal.
		Marker("KickerLocationMarker", m, new Vector3(0.4f, 0f, -52.8f), new Vector3(0f, 180f, 0f));
		// The half field spans x -10 to 10 and z -60 to -20. The penalty area below spans x -6 to
		// 6 and z -60 to -52, from the goal line to just past the spot.
		Kit.Obj("halfField", f).AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 0f, -40f), new Vector3(20f, 0f, 40f));
		Kit.Obj("penaltyArea", f).AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 0f, -56f), new Vector3(12f, 0f, 8f));
		ShadowController sc = Kit.Add<ShadowController>("Shadows", f);
		sc.mDayShadows = Kit.Obj("DayShadows", sc.gameObject);
		sc.mNightShadows = Kit.Obj("NightShadows", sc.gameObject);
		return f;
	}

	/// <summary>The goal: its renderer's bounds are the mouth; the trigger behind the line decides a goal.</summary>
	static GameObject GoalPost()
	{
		GameObject g = Kit.Prefab("FutsalBigGoalPost");
		// The mouth is x -1.5 to 1.5 and y 0 to 2, and it runs 1 deep behind the line. After the
		// move below that is z -60 to -61 in world space.
		g.AddComponent<MeshRenderer>().localBounds = new Bounds(new Vector3(0f, 1f, -0.5f), new Vector3(3f, 2f, 1f));
		int ignore = LayerMask.NameToLayer("Ignore Raycast");
		// The trigger spans x ±1.45 and y 0 to 1.9, so it fits inside the posts' inner faces at
		// ±1.5 and under the crossbar's underside at 2.0. Its near face is 0.15 behind the line,
		// so the ball counts only once past the line.
		Box("GoalTrigger", g, new Vector3(0f, 0.95f, -0.75f), new Vector3(2.9f, 1.9f, 1.2f), true, null, ignore);
		// The net's trigger sits at local z -1.35 to -1.55, directly behind the goal trigger's
		// back face at -1.35.
		Box("Net", g, new Vector3(0f, 1f, -1.45f), new Vector3(3.2f, 2.2f, 0.2f), true, "netCollider", ignore);
		// The posts and crossbar are solid and tagged BarCollider, so they deflect the ball.
		Box("LeftPost", g, new Vector3(-1.55f, 1f, 0f), new Vector3(0.1f, 2.1f, 0.1f), false, "BarCollider");
		Box("RightPost", g, new Vector3(1.55f, 1f, 0f), new Vector3(0.1f, 2.1f, 0.1f), false, "BarCollider");
		Box("Crossbar", g, new Vector3(0f, 2.05f, 0f), new Vector3(3.2f, 0.1f, 0.1f), false, "BarCollider");
		// A solid wall 0.1 to 0.3 units in front of the line that would close the mouth. It starts
		// inactive.
		Box("BlockAfterMiss", g, new Vector3(0f, 1f, 0.2f), new Vector3(3.2f, 2.2f, 0.2f), false).SetActive(false);
		// A thin trigger on layer 9, 8 wide and 2.5 tall, so it reaches well past both posts. It
		// stands 0.3 units in front of the goal.
		Box("RayCollider", g, new Vector3(0f, 1.25f, 0.3f), new Vector3(8f, 2.5f, 0.05f), true, null, 9);
		// The move happens after the children are added; they keep their local offsets and all
		// shift to z -60 with the goal.
		g.transform.position = new Vector3(0f, 0f, GoalZ);
		return g;
	}

	/// <summary>Registers the prefabs of a match at the current location, play mode and location type.</summary>
	public static void Prefabs()
	{
		Resources.Register("GoalPosts/FutsalBigGoalPost", GoalPost());
		// The path ends with the current GameProperties.location, so only that location's field
		// can be loaded.
		Resources.Register("Environments/FutsalFields/BigField/" + GameProperties.location, Field(GameProperties.location));
		GameObject trail = Kit.Prefab("Trail");
		trail.AddComponent<TrailRenderer>();
		Resources.Register("Trail", trail);
		// Only the P85 hairs are registered here; FreeKickPrefabs adds the P75 and P80 hairs that
		// the wall blocks use.
		for (int n = 1; n <= 4; n++)
		{
			GameObject hair = Kit.Prefab("hair_" + n + "_85");
			hair.AddComponent<MeshRenderer>();
			Resources.Register("Hairs/P85/hair_" + n + "_85", hair);
		}
		// The kickers' states are RightShoot, LeftShoot, shooterStress, Happy1-3 and Sad1-3.
		var kicks = new List<string> { "RightShoot", "LeftShoot", "shooterStress" };
		kicks.AddRange(Numbered("Happy", 3)); kicks.AddRange(Numbered("Sad", 3));
		foreach (string k in new[] { "PlayerKickerP85", "AIKickerP85" })
		{
			Animator a = Character("Characters/" + k, "ShooterIdle", kicks.ToArray()).GetComponent<Animator>();
			a.AddState("shooterStress", "Base Layer.shooterStress", 4f);
			// "skip" is a 0.01-second state that plays the ShooterIdle clip.
			a.AddState("skip", "Base Layer.ShooterIdle", 0.01f);
			a.gameObject.AddComponent<IkController>();
			a.ikPass = true;
		}
		// The penalty mode gets "Penalty_" names; every other play mode gets the "Freekick_"
		// names.
		string mode = GameProperties.playMode, prefix = (mode == "penalty" ? "Penalty_" : "Freekick_") + GameProperties.locationType + "_";
		var gk = new List<string> { prefix + "Preparation", "GKLastShoot", "skip" };
		foreach (string s in new[] { "Idle", "Happy", "Sad" }) gk.AddRange(Numbered(prefix + s, 3));
		// Three levels, three rows (A, B, C) and two sides give 18 dive states, such as prefix +
		// "1AR" or prefix + "3CL". Each keeper ends with 30 own states plus the 10 Win/Loose
		// states.
		foreach (string r in new[] { "A", "B", "C" }) foreach (string side in new[] { "R", "L" }) gk.AddRange(new[] { prefix + "1" + r + side, prefix + "2" + r + side, prefix + "3" + r + side });
		foreach (string who in new[] { "PlayerGK", "AIGK" })
			Character("Characters/" + GameProperties.locationType + "_" + mode + who, "Idle", gk.ToArray()).AddComponent<TransformLock>().bLockPositionY = true;
	}

	static Camera Cam(string name, GameObject parent = null, bool active = true)
	{
		Camera c = Kit.Add<Camera>(name, parent, active);
		// 25 degrees is the default for every match camera; the goal post camera is widened to 60
		// in Build.
		c.fieldOfView = 25f;
		return c;
	}

	static List<GameObject> Sounds(string name, int n, GameObject parent)
	{
		var l = new List<GameObject>();
		// Names are numbered from 1, e.g. Sounds("BallNetSound", 2, ball) makes BallNetSound1 and
		// BallNetSound2 under the ball.
		for (int i = 1; i <= n; i++) l.Add(Kit.Sound(name + i, parent).gameObject);
		return l;
	}

	static GameObject Indicator(string name, GameObject parent, string text)
	{
		// Indicators start hidden and carry a TweenPosition with a text label as a child.
		GameObject g = Kit.Obj(name, parent, false);
		g.AddComponent<TweenPosition>();
		Kit.Label("Label", g, text);
		return g;
	}

	/// <summary>A result panel with GameEndedScript: score, flags, messages and its buttons; the tournament's fills the final panel.</summary>
	static GameEndedScript GameEnded(string name, GameObject parent, GameObject final)
	{
		GameEndedScript e = Kit.Add<GameEndedScript>(name, parent, false);
		e.dbManager = Scenes.Database();
		e.team1NameLabel = Kit.Label("Team1Name", e.gameObject); e.team1ScoreLabel = Kit.Label("Team1Score", e.gameObject);
		e.team2NameLabel = Kit.Label("Team2Name", e.gameObject); e.team2ScoreLabel = Kit.Label("Team2Score", e.gameObject);
		e.team1FlagTexture = Kit.Add<UITexture>("Team1Flag", e.gameObject); e.team2FlagTexture = Kit.Add<UITexture>("Team2Flag", e.gameObject);
		e.congratsLabel = Kit.Label("Congrats", e.gameObject); e.messageLabel = Kit.Label("Message", e.gameObject);
		// Only the tournament panel gets a final panel. It fills that panel's labels and flag, and
		// wires its QUIT button to this panel's onQuitClicked.
		if (final != null)
		{
			e.finalCongratsLabel = Kit.Label("FinalCongrats", final); e.finalMessageLabel = Kit.Label("FinalMessage", final);
			e.finalFlagTexture = Kit.Add<UITexture>("FinalFlag", final);
			e.mFinalGameEndedPanel = final;
			Kit.Button("FinalQuitButton", final, e, "onQuitClicked", "QUIT");
		}
		// The match panel prefab is the template for each row of other matches. It holds two name
		// labels, two score labels and two flag textures.
		e.otherMatchesPanel = Kit.Add<UIPanel>("OtherMatches", e.gameObject).gameObject;
		e.matchPanelPrefab = Kit.Prefab("MatchPanel");
		foreach (string n in new[] { "Team1NameLabel", "Team2NameLabel", "Team1ScoreLabel", "Team2ScoreLabel" }) Kit.Label(n, e.matchPanelPrefab);
		foreach (string n in new[] { "Team1FlagTexture", "Team2FlagTexture" }) Kit.Add<UITexture>(n, e.matchPanelPrefab);
		EngineLoop.MakeAsset(e.matchPanelPrefab);
		e.mNextButton = Kit.Button("NextButton", e.gameObject, e, "onNextClicked", "NEXT");
		Kit.Button("RestartButton", e.gameObject, e, "onRestartClicked", "RESTART");
		e.mQuitButton = Kit.Button("QuitButton", e.gameObject, e, "onQuitClicked", "QUIT");
		Kit.Button("ShareButton", e.gameObject, e, "onShareClicked", "SHARE");
		return e;
	}

	public static Parts Build(MonoBehaviour c)
	{
		var p = new Parts();
		GameObject cg = c.gameObject;
		// These go on the controller's own object, so a GetComponent call from c reaches them.
		cg.AddComponent<ResourceLoaderScript>();
		CustomizerScript cz = cg.AddComponent<CustomizerScript>();
		Kit.Add<EZReplayManager>("EZReplayManager");

		p.Ball = Kit.Obj("ball");
		p.Ball.tag = "Ball";
		p.Ball.transform.position = BallSpot;
		// The render bounds are 0.16 wide, the diameter of the 0.08-radius sphere below.
		p.Ball.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, Vector3.one * 0.16f);
		Rigidbody rb = p.Ball.AddComponent<Rigidbody>();
		rb.mass = 2f; rb.drag = 0.1f;
		// The ball carries a trigger box for touches and a solid sphere for physics.
		BoxCollider touch = p.Ball.AddComponent<BoxCollider>();
		touch.isTrigger = true;
		p.Ball.AddComponent<SphereCollider>().radius = 0.08f;
		BallController bc = p.BallController = p.Ball.AddComponent<BallController>();
		// The controller object is stored under all four controller field names. Any of these
		// fields that BallController lacks is skipped by Set.
		foreach (string f in new[] { "FiveOnFivePenaltyController", "FiveOnFiveFreekickController", "ArcadeController", "PracticeController" }) Set(bc, f, cg);
		bc.BallKickSounds = Sounds("BallKickSound", 3, p.Ball);
		bc.BallNetSounds = Sounds("BallNetSound", 2, p.Ball);
		bc.BallBarSounds = Sounds("BallBarSound", 1, p.Ball);
		bc.BallBlockSounds = Sounds("BallBlockSound", 2, p.Ball);
		bc.BallKeeperSound = Kit.Sound("BallKeeperSound", p.Ball).gameObject;
		bc.LeftAdPanelSound = Kit.Sound("LeftAdPanelSound", p.Ball).gameObject;
		bc.MidAdPanelSound = Kit.Sound("MidAdPanelSound", p.Ball).gameObject;
		bc.RightAdPanelSound = Kit.Sound("RightAdPanelSound", p.Ball).gameObject;
		AudioSource bounce = Kit.Sound("BallBounceSound", p.Ball);
		bounce.clip = new AudioClip { length = 0.5f };
		bc.BallBounceSound = bounce.gameObject;
		bc.mExtraLifeSound = Kit.Sound("ExtraLifeSound", p.Ball); bc.mExtraScoreSound = Kit.Sound("ExtraScoreSound", p.Ball);
		bc.GoalSoundSource = Kit.Sound("GoalSound", p.Ball); bc.MissSoundSource = Kit.Sound("MissSound", p.Ball);
		Set(c, "Ball", p.Ball); cz.mBall = p.Ball;

		p.BallCamera = Cam("BallCamera");
		// The MainCamera tag makes this the camera Camera.main returns. HostGame.Show uses it to
		// place the ball on screen.
		p.BallCamera.tag = "MainCamera";
		Animation anim = p.BallCamera.gameObject.AddComponent<Animation>();
		var intro = new AnimationClip { legacy = true, wrapMode = WrapMode.Once };
		// Seven seconds into Intro, the clip calls disableViewBlockers. AnimationEventListener
		// receives the call and holds the scene controller.
		intro.AddEvent(new AnimationEvent { time = 7f, functionName = "disableViewBlockers" });
		anim.AddClip(intro, "Intro");
		p.BallCamera.gameObject.AddComponent<AnimationEventListener>().mSceneController = cg;
		p.GoalPostCamera = Cam("GoalPostCamera");
		p.GoalPostCamera.fieldOfView = 60f;
		foreach (Camera cam in new[] { p.BallCamera, p.GoalPostCamera })
		{
			// The ball camera reuses the Animation added above; the goal post camera gets a new
			// one.
			Animation a = cam.animation ?? cam.gameObject.AddComponent<Animation>();
			a.AddClip(new AnimationClip { legacy = true, wrapMode = WrapMode.Once, length = 5f }, "MatchEndCutscene");
		}
		Set(c, "ballCamera", p.BallCamera); Set(c, "goalPostCamera", p.GoalPostCamera); Set(c, "ballCameraAnimation", anim);
		var wide = new Camera[3]; var emotion = new Camera[3];
		for (int i = 0; i < 3; i++)
		{
			wide[i] = Cam("WideCamera" + (i + 1), null, false); wide[i].gameObject.AddComponent<ReplayCamera>();
			// For i = 0, 1, 2 the wide cameras stand at x = 8, 0 and -8, all aiming at (0, 1,
			// -57), between the spot and the goal. All of them start inactive.
			wide[i].transform.position = new Vector3(8f - 8f * i, 4f, -50f); wide[i].transform.LookAt(new Vector3(0f, 1f, -57f));
			emotion[i] = Cam("EmotionCamera" + (i + 1), null, false); emotion[i].gameObject.AddComponent<ReplayCamera>();
			emotion[i].transform.position = new Vector3(3f, 2f, -50f);
		}
		Set(c, "WideCameras", wide); Set(c, "EmotionCameras", emotion);

		p.UI = Kit.Obj("UI");
		// Kit.Obj copies the parent's layer, so the UI camera, UIRoot and everything built under
		// it share layer 5.
		p.UI.layer = 5;
		Camera ui = Cam("UICamera", p.UI);
		ui.orthographic = true;
		ui.transform.localPosition = new Vector3(0f, 0f, -10f);
		p.UIRoot = Kit.Obj("UIRoot", p.UI);
		p.UIRoot.AddComponent<UIRoot>();
		Set(c, "UIRoot", p.UIRoot);
		foreach (string n in new[] { "GKStressCamera", "PlayerStressCamera" })
		{
			Camera s = Cam(n, null, false);
			UIViewport v = s.gameObject.AddComponent<UIViewport>();
			v.sourceCamera = ui;
			// In UI space the corners (4, 4.5) and (8.5, 1.5) mark out a rectangle 4.5 wide and 3
			// tall for the stress camera's view.
			v.topLeft = Kit.Obj(n + "TopLeft", p.UIRoot).transform; v.topLeft.localPosition = new Vector3(4f, 4.5f, 0f);
			v.bottomRight = Kit.Obj(n + "BottomRight", p.UIRoot).transform; v.bottomRight.localPosition = new Vector3(8.5f, 1.5f, 0f);
			Set(c, n, s);
		}

		HudScript hud = Kit.Add<HudScript>("Hud", p.UIRoot);
		hud.mOwnFlag = Kit.Add<UITexture>("OwnFlag", hud.gameObject); hud.mOpposingFlag = Kit.Add<UITexture>("OpposingFlag", hud.gameObject);
		hud.mOwnNameLabel = Kit.Label("OwnTeam", hud.gameObject); hud.mOwnScoreLabel = Kit.Label("OwnScore", hud.gameObject, "00");
		hud.mOpposingNameLabel = Kit.Label("OpposingTeam", hud.gameObject); hud.mOpposingScoreLabel = Kit.Label("OpposingScore", hud.gameObject, "00");
		hud.mOwnScoreIndicatorList = new List<GameObject>(); hud.mOpposingScoreIndicatorList = new List<GameObject>();
		// The loop makes five rings per side, Own and Opp alternating. Each ring holds hidden goal
		// and miss textures.
		for (int i = 1; i <= 5; i++)
			foreach (string side in new[] { "Own", "Opp" })
			{
				GameObject ring = Kit.Obj(side + "Ring" + i, hud.gameObject);
				Kit.Label(side + i, Kit.Add<UITexture>("GoalTexture", ring, false).gameObject, "goal");
				Kit.Label(side + i, Kit.Add<UITexture>("MissTexture", ring, false).gameObject, "miss");
				(side == "Own" ? hud.mOwnScoreIndicatorList : hud.mOpposingScoreIndicatorList).Add(ring);
			}
		bc.mHud = hud.gameObject;
		Btn("PauseButton", p.UIRoot, c, "onPauseClicked", "PAUSE");
		// When c lacks the public handler, Btn returns a plain object, and this stores null in the
		// field.
		Set(c, "mIntroAnimationSkipButton", Btn("SkipIntroButton", p.UIRoot, c, "onIntroAnimationSkipClicked", "SKIP").GetComponent<UIButton>());
		Set(c, "mStressAnimationTapButton", Btn("StressTapButton", p.UIRoot, c, "onStressAnimationTap", "TAP", false).GetComponent<UIButton>());
		Set(c, "mCutSceneTapButton", Btn("CutSceneTapButton", p.UIRoot, c, "onCutSceneTap", "TAP TO CONTINUE", false).GetComponent<UIButton>());
		Set(c, "WinnerText", Kit.Label("WinnerText", p.UIRoot));

		IndicatorController ic = Kit.Add<IndicatorController>("Indicators", p.UIRoot);
		ic.mGoalIndicator = Indicator("GoalIndicator", ic.gameObject, "GOAL!");
		ic.mMissIndicator = Indicator("MissIndicator", ic.gameObject, "MISSED!");
		ic.mLastBallIndicator = Indicator("LastBallIndicator", ic.gameObject, "LAST BALL!");
		ic.mScoreIndicator = Indicator("ScoreIndicator", ic.gameObject, "");
		// The true argument is needed because the indicator is inactive. Without it the search
		// returns no labels and [0] throws.
		ic.mScoreIndicatorLabel = ic.mScoreIndicator.GetComponentsInChildren<UILabel>(true)[0];
		ic.mScoreIndicatorTexture = Kit.Add<UITexture>("Texture", ic.mScoreIndicator);
		bc.mIndicatorController = ic; Set(c, "mIndicatorController", ic);

		p.UIReplay = Kit.Obj("UIReplay", p.UI, false);
		Set(c, "UIReplay", p.UIReplay);
		Btn("ReplayButton", p.UIReplay, c, "onReplayClicked", "REPLAY");
		Btn("ContinueButton", p.UIReplay, c, "onContinueClicked", "CONTINUE");
		UITexture flash = Kit.Add<UITexture>("FlashingReplay", p.UIReplay, false);
		Kit.Label("FlashingReplay", flash.gameObject, "REPLAY");
		Set(c, "mFlashingReplay", flash);
		GameObject box = Kit.Obj("Container", p.UIReplay, false);
		// Only the Play/Pause button carries the two icons. Exactly one is active at a time, and
		// ClickEventReceiver below gets both.
		GameObject play = Btn("PlayPauseButton", box, c, "onReplayPlayClicked", null);
		GameObject pause = Kit.Obj("PauseTexture", play), playTex = Kit.Obj("PlayTexture", play, false);
		Kit.Label("Icon", pause, "||"); Kit.Label("Icon", playTex, ">");
		Set(c, "mReplayPauseTexture", pause); Set(c, "mReplayPlayTexture", playTex);
		Btn("StopButton", box, c, "onReplayStopClicked", "STOP");
		Btn("ReplayAgainButton", box, c, "onReplayReplayClicked", "AGAIN");
		Btn("CameraButton", box, c, "onCamSelectButtonClicked", "CAMERA");
		Btn("QuitReplayButton", box, c, "onReplayQuitClicked", "QUIT REPLAY");
		GameObject slider = Btn("ReplaySlider", Kit.Obj("ReplayProgressPanel", box), c, "onReplayProgressSliderButtonClicked", null);
		UISlider us = slider.AddComponent<UISlider>();
		// The slider's change handler is added only when c has that public method, the same check
		// Btn makes.
		if (c.GetType().GetMethod("onReplayProgressSliderValueChanged") != null) us.onChange.Add(Kit.Handler(c, "onReplayProgressSliderValueChanged"));
		ClickEventReceiver ce = slider.AddComponent<ClickEventReceiver>();
		ce.mPauseTexture = pause; ce.mPlayTexture = playTex;

		p.PlayerKicker = Kit.Obj("PlayerKicker");
		p.PlayerKicker.tag = "PlayerKicker";
		p.AIKicker = Kit.Obj("AIKicker");
		AIKicker ai = p.AIKicker.AddComponent<AIKicker>();
		ai.mBall = p.Ball;
		Set(c, "PlayerKicker", p.PlayerKicker); Set(c, "AIKicker", p.AIKicker);
		bc.PlayerKicker = cz.mPlayerKicker = p.PlayerKicker; bc.AIKicker = cz.mAIKicker = p.AIKicker;
		GameObject cut = Kit.Obj("CutScene");
		Set(c, "mCutSceneGK", cz.mCutsceneGK = Kit.Obj("CutSceneGK", cut));
		GameObject[] players = { null, null, null, null };
		for (int i = 0; i < 4; i++) Set(c, "mCutScenePlayer" + (i + 1), players[i] = Kit.Obj("CutScenePlayer" + (i + 1), cut));
		cz.mCutScenePlayer1 = players[0]; cz.mCutScenePlayer2 = players[1]; cz.mCutScenePlayer3 = players[2]; cz.mCutScenePlayer4 = players[3];
		GameObject snd = Kit.Obj("Sounds");
		// These fields get each sound's object, while DistractPlayerSource gets the AudioSource
		// itself.
		foreach (string n in new[] { "WhistleStart", "WhistleStartSound", "WhistleEnd", "MatchWinSound", "MatchLooseSound" }) Set(c, n, Kit.Sound(n, snd).gameObject);
		Set(c, "DistractPlayerSource", Kit.Sound("DistractPlayerSound", snd));
		GameObject hand = Kit.Obj("KickerTutorialHand"), gkHand = Kit.Obj("GKTutorialHand");
		Set(c, "mKickerTutorialHand", hand); bc.mKickerTutorialHand = hand; bc.mGKTutorialHand = gkHand;

		GameObject panels = Kit.Obj("Panels", p.UI);
		// Two pause panels come from the same builder. The match one supplies mStaticSound and the
		// tournament one supplies the abandon panel.
		OptionsScript matchPause = Scenes.Options(panels, cg, null), cupPause = Scenes.Options(panels, cg, null);
		matchPause.name = "MatchPausePanel"; cupPause.name = "TournamentPausePanel";
		Set(c, "mStaticSound", matchPause.mStaticSound);
		Set(c, "MatchPausePanel", matchPause.gameObject); Set(c, "TournamentPausePanel", cupPause.gameObject);
		Set(c, "TournamentAbandonPanel", cupPause.mAbandonPanel);
		// The final panel starts empty and hidden. Only the tournament GameEnded panel below fills
		// it.
		GameObject final = Kit.Obj("FinalGameEndedPanel", panels, false);
		Set(c, "FinalGameEndedPanel", final);
		Set(c, "MatchGameEndedPanel", GameEnded("MatchGameEndedPanel", panels, null).gameObject);
		Set(c, "TournamentGameEndedPanel", GameEnded("TournamentGameEndedPanel", panels, final).gameObject);
		// Moves the whole UI tree 500 units up, well above the pitch around y = 0; the children
		// keep their local layout.
		p.UI.transform.position = new Vector3(0f, 500f, 0f);
		return p;
	}
}
