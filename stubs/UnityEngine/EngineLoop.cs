// Stand-in for Unity's player loop and scene manager, driven by the host: fixed game-time frames,
// Start/FixedUpdate/Update/LateUpdate, coroutines, deferred Destroy and LoadLevel at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		/// <summary>Unscaled seconds of one frame.</summary>
		public static float FrameTime = 1f / 60f;
		/// <summary>Scene name to the host's builder; the list gives LoadLevel's indices.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> LevelNames = new List<string>();
		/// <summary>Exceptions thrown by scripts, logged as Unity logs them and kept for the tests.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Called each frame after Update with the frame's delta time, for the stand-ins that change over time.</summary>
		public static event Action<float> FrameTick;

		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		static bool sBuilding;
		static string sPendingLevel;
		static float sFixedAccumulator;

		internal static IEnumerable<GameObject> SceneObjects() { return sObjects.Where(g => !g.mDestroyed).ToList(); }
		internal static void Register(GameObject go) { if (!go.mIsAsset) sObjects.Add(go); }
		internal static void Unregister(GameObject go) { sObjects.Remove(go); }

		/// <summary>Makes the object a prefab: outside the scene, never awoken or updated, kept across loads.</summary>
		public static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.mIsAsset = true; sObjects.Remove(t.gameObject); }
		}

		/// <summary>Clears everything, for a fresh start of the host (the tests start many).</summary>
		public static void Reset()
		{
			foreach (GameObject g in sObjects.ToArray()) g.mDestroyed = true;
			sObjects.Clear(); sDestroys.Clear(); sCoroutines.Clear(); Errors.Clear();
			sPendingLevel = null; sFixedAccumulator = 0f; sBuilding = false;
			Time.Reset();
			Input.Reset();
		}

		// ---- scenes

		/// <summary>Builds a scene now: the builder's objects get Awake and OnEnable once all of it stands.</summary>
		public static void LoadNow(string name)
		{
			foreach (GameObject g in sObjects.ToArray())
				if (!g.mDestroyed && g.transform.parent == null && !g.mKeepOnLoad) g.DestroyNow();
			Application.loadedLevelName = name;
			Application.loadedLevel = LevelNames.IndexOf(name);
			Action builder;
			if (!Scenes.TryGetValue(name, out builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			sBuilding = true;
			try { builder(); }
			finally { sBuilding = false; }
			foreach (GameObject g in sObjects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.mComponents.ToArray()) AwakeAndEnable(c);
		}
		internal static void RequestLoad(string name) { sPendingLevel = name; }

		// ---- the frame

		public static void Frame()
		{
			// Every frame advances by FrameTime, a fixed unscaled step set by the host. Unity
			// instead measures the real time since the previous frame.
			Time.BeginFrame(FrameTime);
			RunStarts();
			sFixedAccumulator += Time.deltaTime;
			while (sFixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				sFixedAccumulator -= Time.fixedDeltaTime;
				Time.BeginFixed();
				Each(mb => Call(mb, "FixedUpdate"));
				Physics.Step(Time.fixedDeltaTime);
				Resume(Coroutine.Wait.Fixed);
				Time.EndFixed();
			}
			Each(mb => Call(mb, "Update"));
			foreach (GameObject g in SceneObjects())
				if (g.activeInHierarchy) foreach (Component c in g.mComponents.ToArray()) if (!(c is MonoBehaviour) && !c.mDestroyed) c.EngineTick(Time.deltaTime);
			if (FrameTick != null) FrameTick(Time.deltaTime);
			Resume(Coroutine.Wait.Frame);
			Each(mb => Call(mb, "LateUpdate"));
			Resume(Coroutine.Wait.EndOfFrame);
			foreach (var d in sDestroys.ToArray())
				if (d.Value <= Time.time) { sDestroys.Remove(d); if (d.Key is Component) DestroyComponent((Component)d.Key); else d.Key.DestroyNow(); }
			Input.EndFrame();
			if (sPendingLevel != null) { string level = sPendingLevel; sPendingLevel = null; LoadNow(level); }
		}

		/// <summary>Runs frames until that much game time has passed (at time scale 0, that much unscaled time).</summary>
		public static void Wait(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
			for (int i = 0; i < frames; i++) Frame();
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.mStarted || !mb.mAwoken || !mb.isActiveAndEnabled) continue;
				mb.mStarted = true;
				MethodInfo m = FindMethod(mb.GetType(), "Start");
				if (m == null) continue;
				object r = Invoke(mb, m, null);
				if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in SceneObjects())
				if (g.activeInHierarchy) foreach (Component c in g.mComponents) if (c is MonoBehaviour && !c.mDestroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static void Each(Action<MonoBehaviour> a)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (mb.mStarted && mb.isActiveAndEnabled && !mb.mDestroyed) a(mb);
		}

		// ---- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo m;
			if (sMethods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			sMethods[key] = m;
			return m;
		}
		static object Invoke(object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}
		public static void LogException(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
		static void Call(Component c, string method) { CallMessage(c, method, null); }
		internal static bool CallMessage(Component c, string method, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) return false;
			Invoke(c, m, arg);
			return true;
		}
		/// <summary>OnTriggerEnter, OnCollisionEnter and the like, to each enabled script of the object.</summary>
		internal static void SendToScripts(GameObject go, string method, object arg)
		{
			foreach (Component c in go.mComponents.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.mDestroyed && go.activeInHierarchy) CallMessage(c, method, arg);
		}

		// ---- life cycle

		static void AwakeAndEnable(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.mDestroyed) return;
			if (!mb.mAwoken) { mb.mAwoken = true; Call(mb, "Awake"); }
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.mOnEnabled && !mb.mDestroyed) { mb.mOnEnabled = true; Call(mb, "OnEnable"); }
		}
		internal static void OnComponentAdded(Component c)
		{
			if (sBuilding || c.gameObject.mIsAsset || !c.gameObject.activeInHierarchy) return;
			AwakeAndEnable(c);
		}
		internal static void OnInstantiated(GameObject copy)
		{
			if (sBuilding) return;
			foreach (Transform t in copy.GetComponentsInChildren<Transform>(false))
				foreach (Component c in t.gameObject.mComponents.ToArray()) AwakeAndEnable(c);
		}
		internal static void OnEnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || sBuilding || b.gameObject == null || b.gameObject.mIsAsset || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) AwakeAndEnable(mb);
			else if (mb.mOnEnabled) { mb.mOnEnabled = false; Call(mb, "OnDisable"); }
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			var list = new List<KeyValuePair<GameObject, bool>>();
			if (root == null) return list;
			foreach (Transform t in root.transform.GetComponentsInChildren<Transform>(true))
				list.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy));
			return list;
		}
		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var p in before)
			{
				GameObject g = p.Key;
				bool now = g.activeInHierarchy;
				if (now == p.Value || g.mIsAsset || sBuilding) continue;
				foreach (Component c in g.mComponents.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (now) AwakeAndEnable(mb);
					else
					{
						foreach (Coroutine co in mb.mCoroutines.ToArray()) co.Stop();
						if (mb.mOnEnabled) { mb.mOnEnabled = false; Call(mb, "OnDisable"); }
					}
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!sDestroys.Any(d => ReferenceEquals(d.Key, obj))) sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}
		internal static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				foreach (Coroutine co in mb.mCoroutines.ToArray()) co.Stop();
				if (mb.mOnEnabled) { mb.mOnEnabled = false; Call(mb, "OnDisable"); }
				if (mb.mAwoken) Call(mb, "OnDestroy");
			}
			c.mDestroyed = true;
			if (c.gameObject != null) c.gameObject.mComponents.Remove(c);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, name);
			owner.mCoroutines.Add(co);
			sCoroutines.Add(co);
			co.Step();
			return co;
		}
		internal static void Forget(Coroutine co) { sCoroutines.Remove(co); co.mOwner.mCoroutines.Remove(co); }
		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
				if (!co.mDone && co.Ready(phase)) co.Step();
		}

		// ---- Instantiate's copy of fields

		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (dst is MonoBehaviour)
			{
				((Behaviour)dst).SetEnabledQuietly(((Behaviour)src).enabled);
				// Public and SerializeField fields are copied whatever their type. A field Unity
				// would not serialize, such as a Dictionary, passes through Remap unchanged and
				// ends up shared with the source. In Unity the copy keeps the value its own
				// initializer gave.
				for (Type t = src.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
							f.SetValue(dst, Remap(f.GetValue(src), map, 0));
				return;
			}
			for (Type t = dst.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.Name != "mGameObject" && f.Name != "mChildren" && f.Name != "mParent" && !f.IsInitOnly)
						f.SetValue(dst, Remap(f.GetValue(dst), map, 0));
			dst.OnCloned();
		}
		static object Remap(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			var o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			var arr = v as Array;
			if (arr != null)
			{
				var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) list.Add(Remap(e, map, depth + 1));
				return list;
			}
			if (type.IsClass && type != typeof(string) && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		static float sFrameDelta;

		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = 0f; timeScale = 1f; frameCount = 0; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// realtimeSinceStartup adds up the host's frame steps rather than reading a clock as
			// in Unity, so it stands still between calls to Frame.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		/// <summary>
		/// During FixedUpdate only deltaTime switches to the fixed step, so Time.time keeps the
		/// frame's value. Unity makes Time.time return fixedTime inside FixedUpdate.
		/// </summary>
		internal static void BeginFixed() { sFrameDelta = deltaTime; fixedTime += fixedDeltaTime; deltaTime = fixedDeltaTime; }
		internal static void EndFixed() { deltaTime = sFrameDelta; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float mSeconds; public WaitForSeconds(float seconds) { mSeconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine: what it waits for, and the frame it began waiting in.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Fixed, EndOfFrame }
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		internal readonly string mMethodName;
		internal bool mDone;
		Wait mWait;
		float mUntil;
		int mFrame;
		Coroutine mInner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name) { mOwner = owner; mRoutine = routine; mMethodName = name; }
		internal void Stop() { mDone = true; EngineLoop.Forget(this); }

		internal bool Ready(Wait phase)
		{
			if (mInner != null) return mInner.mDone && phase == Wait.Frame;
			if (phase != mWait) return false;
			if (mWait == Wait.Frame && mFrame == Time.frameCount) return false;
			return Time.time >= mUntil;
		}

		internal void Step()
		{
			mInner = null;
			bool more;
			try { more = mRoutine.MoveNext(); }
			catch (Exception e) { EngineLoop.LogException(e); more = false; }
			if (!more || mDone) { if (!mDone) Stop(); return; }
			object y = mRoutine.Current;
			mWait = Wait.Frame; mUntil = 0f; mFrame = Time.frameCount;
			if (y is WaitForSeconds) mUntil = Time.time + ((WaitForSeconds)y).mSeconds;
			else if (y is WaitForEndOfFrame) mWait = Wait.EndOfFrame;
			else if (y is WaitForFixedUpdate) mWait = Wait.Fixed;
			else if (y is Coroutine) mInner = (Coroutine)y;
			else if (y is IEnumerator) mInner = EngineLoop.StartCoroutine(mOwner, (IEnumerator)y, null);
			if (mInner != null && mInner.mDone) mInner = null;
		}
	}
}
