// Stand-in for EZReplayManager (the replay asset): records the marked objects' transforms each frame
// while recording (EngineLoop.FrameTick), plays them back on the same objects frame by frame, and on a
// switch of mode calls __EZR_replay_ready / __EZR_live_ready on the scene's scripts that define them.
// During a replay the marked objects' colliders are off and their bodies kinematic; going back to
// live puts their transforms, colliders and bodies back as they were.
using System.Collections.Generic;
using UnityEngine;

public enum ViewMode { LIVE, REPLAY }
public enum ActionMode { PLAY, RECORD, PAUSE, STOP }
/// <summary>How a replay copy's children are matched to the original's; here the original itself is replayed.</summary>
public enum ChildIdentificationMode { IDENTIFY_BY_NAME }

/// <summary>A marked object: its transforms as marked, their recorded poses, and its live state during a replay.</summary>
public class EZRecordedObject
{
	internal struct Pose { public Vector3 p, s; public Quaternion r; }
	internal Transform[] parts;
	internal int first;
	internal readonly List<Pose[]> frames = new List<Pose[]>();
	Pose[] mLive;
	Collider[] mColliders;
	bool[] mEnabled;
	Rigidbody[] mBodies;
	bool[] mKinematic;
	Vector3[] mVelocity;

	internal Pose[] Snap()
	{
		var poses = new Pose[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			if (parts[i] != null) poses[i] = new Pose { p = parts[i].localPosition, r = parts[i].localRotation, s = parts[i].localScale };
		return poses;
	}
	internal void Show(Pose[] poses)
	{
		for (int i = 0; i < parts.Length; i++)
			if (parts[i] != null) { parts[i].localPosition = poses[i].p; parts[i].localRotation = poses[i].r; parts[i].localScale = poses[i].s; }
	}
	internal void SaveLive(GameObject go)
	{
		mLive = Snap();
		mColliders = go.GetComponentsInChildren<Collider>(true);
		mEnabled = System.Array.ConvertAll(mColliders, c => c.enabled);
		foreach (Collider c in mColliders) c.enabled = false;
		mBodies = go.GetComponentsInChildren<Rigidbody>(true);
		mKinematic = System.Array.ConvertAll(mBodies, b => b.isKinematic);
		mVelocity = System.Array.ConvertAll(mBodies, b => b.velocity);
		foreach (Rigidbody b in mBodies) b.isKinematic = true;
	}
	internal void RestoreLive()
	{
		if (mLive == null) return;
		Show(mLive);
		for (int i = 0; i < mColliders.Length; i++) if (mColliders[i] != null) mColliders[i].enabled = mEnabled[i];
		for (int i = 0; i < mBodies.Length; i++) if (mBodies[i] != null) { mBodies[i].isKinematic = mKinematic[i]; mBodies[i].velocity = mVelocity[i]; }
		mLive = null;
	}
}

public class EZReplayManager : MonoBehaviour
{
	static EZReplayManager sInstance;
	/// <summary>The marked objects and what was recorded of them.</summary>
	public readonly Dictionary<GameObject, EZRecordedObject> gOs2propMappings = new Dictionary<GameObject, EZRecordedObject>();
	/// <summary>The frame shown (replay) or the number recorded so far.</summary>
	public int recorderPosition;
	public int maxPositions { get; private set; }
	ViewMode mMode = ViewMode.LIVE;
	ActionMode mAction = ActionMode.STOP;
	int mStep = 1;
	bool mExitOnFinish;

	/// <summary>The scene's manager, made the first time it is asked for.</summary>
	public static EZReplayManager get
	{
		get
		{
			if (sInstance == null) sInstance = FindObjectOfType<EZReplayManager>() ?? new GameObject("EZReplayManager").AddComponent<EZReplayManager>();
			return sInstance;
		}
	}

	void Awake() { EngineLoop.FrameTick += Tick; }
	void OnDestroy() { EngineLoop.FrameTick -= Tick; }

	public ViewMode getCurrentMode() { return mMode; }
	public ActionMode getCurrentAction() { return mAction; }

	public void mark4Recording(GameObject go) { mark4Recording(go, null, ChildIdentificationMode.IDENTIFY_BY_NAME); }
	/// <summary>The object and its children are recorded; the prefab name and mode name the copy the asset would replay, unused here.</summary>
	public void mark4Recording(GameObject go, string prefabName, ChildIdentificationMode mode)
	{
		if (go == null || gOs2propMappings.ContainsKey(go)) return;
		gOs2propMappings[go] = new EZRecordedObject { parts = go.GetComponentsInChildren<Transform>(true), first = maxPositions };
	}

	/// <summary>Starts a fresh recording of the marked objects.</summary>
	public void record()
	{
		if (mMode != ViewMode.LIVE) return;
		foreach (EZRecordedObject r in gOs2propMappings.Values) { r.frames.Clear(); r.first = 0; }
		maxPositions = recorderPosition = 0;
		mAction = ActionMode.RECORD;
	}

	/// <summary>Plays from the current frame (from the start if at the end), switching to replay first if live;
	/// speed is frames a tick (0 counts as 1).</summary>
	public void play(int speed, bool playImmediately, bool backwards, bool exitOnFinished)
	{
		if (mMode == ViewMode.LIVE) switchModeTo(ViewMode.REPLAY);
		mStep = (backwards ? -1 : 1) * Mathf.Max(1, speed);
		mExitOnFinish = exitOnFinished;
		if (recorderPosition + mStep < 0 || recorderPosition + mStep >= maxPositions) recorderPosition = backwards ? maxPositions - 1 : 0;
		execRecorderAction();
		mAction = playImmediately ? ActionMode.PLAY : ActionMode.PAUSE;
	}
	public void pause() { mAction = ActionMode.PAUSE; }
	/// <summary>Ends a recording; in a replay, stops and goes back to the first frame.</summary>
	public void stop()
	{
		mAction = ActionMode.STOP;
		if (mMode == ViewMode.REPLAY) { recorderPosition = 0; execRecorderAction(); }
	}

	/// <summary>Shows the frame at recorderPosition (in a replay).</summary>
	public void execRecorderAction()
	{
		if (mMode != ViewMode.REPLAY || maxPositions == 0) return;
		recorderPosition = Mathf.Clamp(recorderPosition, 0, maxPositions - 1);
		foreach (EZRecordedObject r in gOs2propMappings.Values)
		{
			int k = recorderPosition - r.first;
			if (k >= 0 && k < r.frames.Count) r.Show(r.frames[k]);
		}
	}

	public void switchModeTo(ViewMode mode)
	{
		if (mode == mMode) return;
		mMode = mode;
		recorderPosition = 0;
		if (mode == ViewMode.REPLAY)
		{
			foreach (var kv in gOs2propMappings) if (kv.Key != null) kv.Value.SaveLive(kv.Key);
			mAction = ActionMode.PAUSE;
			execRecorderAction();
			Send("__EZR_replay_ready");
		}
		else
		{
			foreach (EZRecordedObject r in gOs2propMappings.Values) r.RestoreLive();
			mAction = ActionMode.STOP;
			Send("__EZR_live_ready");
		}
	}

	static void Send(string method)
	{
		foreach (MonoBehaviour mb in FindObjectsOfType<MonoBehaviour>()) EngineLoop.CallMessage(mb, method, null);
	}

	void Tick(float dt)
	{
		if (this == null) { EngineLoop.FrameTick -= Tick; return; }
		if (dt <= 0f) return;
		if (mMode == ViewMode.LIVE && mAction == ActionMode.RECORD)
		{
			foreach (EZRecordedObject r in gOs2propMappings.Values) r.frames.Add(r.Snap());
			recorderPosition = ++maxPositions;
		}
		else if (mMode == ViewMode.REPLAY && mAction == ActionMode.PLAY)
		{
			int next = recorderPosition + mStep;
			if (next < 0 || next >= maxPositions) { mAction = ActionMode.PAUSE; if (mExitOnFinish) switchModeTo(ViewMode.LIVE); return; }
			recorderPosition = next;
			execRecorderAction();
		}
	}
}
