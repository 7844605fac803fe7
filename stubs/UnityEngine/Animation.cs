// Stand-in for Unity's animation. Animator: holds its parameters; a trigger (or Play) that the host's
// prefab maps to a state holds that state for the length given, then returns to the default state.
// Legacy Animation: clips of curves built at run time, sampled onto the transforms (and a camera's
// field of view) over game time, with their events sent as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public struct AnimatorStateInfo
	{
		internal string mName;
		public int nameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name) { return Animator.StringToHash(name) == nameHash || Animator.StringToHash("Base Layer." + name) == nameHash; }
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class Animator : Behaviour
	{
		class State { public string Name; public float Length; }
		readonly Dictionary<string, State> mTriggers = new Dictionary<string, State>();
		readonly Dictionary<string, State> mStates = new Dictionary<string, State>();
		readonly Dictionary<string, object> mParameters = new Dictionary<string, object>();
		State mDefault = new State { Name = "Base Layer.Idle", Length = 1f };
		State mCurrent;
		float mElapsed;

		public float speed = 1f;
		/// <summary>Host side: a layer of the controller has the IK pass on, so the scripts get OnAnimatorIK each frame.</summary>
		public bool ikPass;

		/// <summary>Host side: the state the animator rests in ("Base Layer.X").</summary>
		public void SetDefaultState(string state, float length = 1f) { mDefault = new State { Name = state, Length = length }; if (mCurrent == null) mElapsed = 0f; }
		/// <summary>Host side: the trigger (or bool set true) that plays a state, and how long it lasts.</summary>
		public void AddState(string trigger, string state, float length)
		{
			var s = new State { Name = state, Length = length };
			if (trigger != null) mTriggers[trigger] = s;
			mStates[state] = s;
		}

		internal override Component CreateCopy()
		{
			var a = (Animator)base.CreateCopy();
			a.GetType().GetField("mParameters", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(a, new Dictionary<string, object>(mParameters));
			return a;
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		void Enter(State s) { mCurrent = s; mElapsed = 0f; }
		public void SetTrigger(string name) { mParameters[name] = true; State s; if (mTriggers.TryGetValue(name, out s)) { Enter(s); mParameters[name] = false; } }
		public void SetBool(string name, bool value) { mParameters[name] = value; State s; if (value && mTriggers.TryGetValue(name, out s)) Enter(s); }
		public void SetFloat(string name, float value) { mParameters[name] = value; }
		public float GetFloat(string name) { object v; return mParameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void Play(string state) { Play(state, -1, 0f); }
		public void Play(string state, int layer) { Play(state, layer, 0f); }
		public void Play(string state, int layer, float normalizedTime)
		{
			string full = state.Contains(".") ? state : "Base Layer." + state;
			State s;
			if (full == mDefault.Name) { mCurrent = null; mElapsed = normalizedTime * mDefault.Length; return; }
			if (!mStates.TryGetValue(full, out s)) s = new State { Name = full, Length = 1f };
			Enter(s);
			mElapsed = normalizedTime * s.Length;
		}
		/// <summary>
		/// Jumps to the state at once with no blend over duration. Unity instead cross-fades from
		/// the current state over that time.
		/// </summary>
		public void CrossFade(string state, float duration) { Play(state); }
		// Inverse kinematics moves bones that are not drawn here: the targets are kept and nothing else.
		readonly Dictionary<AvatarIKGoal, Vector3> mIKPositions = new Dictionary<AvatarIKGoal, Vector3>();
		public Vector3 lookAtPosition { get; private set; }
		/// <summary>
		/// The weight is ignored in this stub and the look-at target is only stored. In Unity the
		/// weight blends the look-at pose.
		/// </summary>
		public void SetLookAtWeight(float weight) { }
		public void SetLookAtPosition(Vector3 position) { lookAtPosition = position; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { mIKPositions[goal] = position; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			State s = mCurrent ?? mDefault;
			return new AnimatorStateInfo { mName = s.Name, nameHash = StringToHash(s.Name), length = s.Length, normalizedTime = s.Length > 0f ? mElapsed / s.Length : 1f, loop = mCurrent == null };
		}
		/// <summary>
		/// There are no transitions in this stub, so this always gives a default struct and
		/// IsInTransition always gives false. Unity reports the state being blended into while a
		/// transition runs.
		/// </summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return new AnimatorStateInfo(); }
		public bool IsInTransition(int layer) { return false; }

		internal override void EngineTick(float dt)
		{
			if (!enabled) return;
			mElapsed += dt * speed;
			if (mCurrent != null && mElapsed >= mCurrent.Length) { mCurrent = null; mElapsed = 0f; }
			if (ikPass) EngineLoop.SendToScripts(gameObject, "OnAnimatorIK", 0);
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
		public int length { get { return keys.Length; } }
		/// <summary>Hermite curve between the keys, clamped at the ends.</summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
			int i = 0;
			while (keys[i + 1].time < t) i++;
			Keyframe a = keys[i], b = keys[i + 1];
			float dt = b.time - a.time, s = dt <= 0f ? 1f : (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
	}

	public class AnimationClip : Object
	{
		internal class Binding { public string Path; public Type Type; public string Property; public AnimationCurve Curve; }
		internal readonly List<Binding> mCurves = new List<Binding>();
		internal readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();
		float mLength = -1f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		/// <summary>The last key or event time, unless set.</summary>
		public float length
		{
			get
			{
				if (mLength >= 0f) return mLength;
				float l = 0f;
				foreach (Binding b in mCurves) if (b.Curve.keys.Length > 0) l = Mathf.Max(l, b.Curve.keys[b.Curve.keys.Length - 1].time);
				foreach (AnimationEvent e in mEvents) l = Mathf.Max(l, e.time);
				return l;
			}
			set { mLength = value; }
		}
		public AnimationEvent[] events { get { return mEvents.ToArray(); } set { mEvents.Clear(); mEvents.AddRange(value); } }
		public void AddEvent(AnimationEvent e) { mEvents.Add(e); }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			mCurves.RemoveAll(b => b.Path == relativePath && b.Property == propertyName);
			if (curve != null) mCurves.Add(new Binding { Path = relativePath, Type = type, Property = propertyName, Curve = curve });
		}
		public void ClearCurves() { mCurves.Clear(); }
		/// <summary>Keys each rotation curve so that neighbouring quaternions stay on the same side.</summary>
		public void EnsureQuaternionContinuity()
		{
			foreach (var g in mCurves.Where(b => b.Property.StartsWith("localRotation.")).GroupBy(b => b.Path))
			{
				var curves = g.ToList();
				int n = curves.Min(b => b.Curve.keys.Length);
				for (int k = 1; k < n; k++)
				{
					float dot = curves.Sum(b => b.Curve.keys[k].value * b.Curve.keys[k - 1].value);
					if (dot < 0f) foreach (var b in curves) b.Curve.keys[k].value = -b.Curve.keys[k].value;
				}
			}
		}
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float time;
		public float speed = 1f;
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> mStates = new List<AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		internal override Component CreateCopy()
		{
			var a = (Animation)base.CreateCopy();
			var states = new List<AnimationState>();
			foreach (AnimationState s in mStates) states.Add(new AnimationState { clip = s.clip, name = s.name, speed = s.speed, wrapMode = s.wrapMode });
			typeof(Animation).GetField("mStates", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(a, states);
			return a;
		}

		public void AddClip(AnimationClip c, string name)
		{
			mStates.RemoveAll(s => s.name == name);
			mStates.Add(new AnimationState { clip = c, name = name, wrapMode = c.wrapMode });
			if (clip == null) clip = c;
		}
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public AnimationState this[string name] { get { return mStates.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return mStates.ToList().GetEnumerator(); }
		public bool isPlaying { get { return mStates.Any(s => s.enabled); } }
		public bool Play() { AnimationState s = mStates.FirstOrDefault(x => x.clip == clip); return s != null && Play(s.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in mStates) o.enabled = false;
			s.enabled = true; s.time = 0f;
			Sample(s, 0f, -1f);
			return true;
		}
		public bool CrossFade(string name) { return Play(name); }
		/// <summary>
		/// The fade time is ignored: the clip restarts at once and every other state stops. Unity
		/// instead fades the weights over that time.
		/// </summary>
		public bool CrossFade(string name, float fade) { return Play(name); }
		public void Stop() { foreach (AnimationState s in mStates) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Sample() { foreach (AnimationState s in mStates) if (s.enabled) Sample(s, s.time, s.time); }

		internal override void EngineTick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in mStates.ToArray())
			{
				if (!s.enabled) continue;
				float before = s.time;
				s.time += dt * s.speed;
				WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				bool ended = s.time >= s.length && (wrap == WrapMode.Once || wrap == WrapMode.Default);
				if (ended) s.time = s.length;
				// PingPong is not bounced here. Like ClampForever, it holds the last pose once
				// time passes the length, whereas Unity plays a PingPong clip forward and back.
				float t = wrap == WrapMode.Loop && s.length > 0f ? s.time % s.length : Mathf.Min(s.time, s.length);
				Sample(s, t, before);
				if (ended) { s.enabled = false; s.time = 0f; }
			}
		}

		void Sample(AnimationState s, float t, float previous)
		{
			foreach (var g in s.clip.mCurves.GroupBy(b => b.Path))
			{
				Transform target = g.Key.Length == 0 ? transform : transform.Find(g.Key);
				if (target == null) continue;
				Vector3 pos = target.localPosition, scale = target.localScale;
				Quaternion rot = target.localRotation;
				foreach (var b in g)
				{
					float v = b.Curve.Evaluate(t);
					if (b.Type == typeof(Camera) && b.Property == "field of view" && target.GetComponent<Camera>() != null) { target.GetComponent<Camera>().fieldOfView = v; continue; }
					string[] p = b.Property.Replace("m_Local", "local").Replace("Position", "Position").Split('.');
					if (p.Length < 2) continue;
					int i = "xyzw".IndexOf(p[1][0]);
					if (p[0] == "localPosition" && i < 3) pos[i] = v;
					else if (p[0] == "localScale" && i < 3) scale[i] = v;
					else if (p[0] == "localRotation") { if (i == 0) rot.x = v; else if (i == 1) rot.y = v; else if (i == 2) rot.z = v; else rot.w = v; }
				}
				target.localPosition = pos; target.localScale = scale; target.localRotation = rot;
			}
			foreach (AnimationEvent e in s.clip.mEvents)
				if (e.time > previous && e.time <= t)
					gameObject.SendMessage(e.functionName, e.stringParameter ?? (object)e.floatParameter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
