// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Destroyed objects compare equal to null; Instantiate copies a hierarchy and points references
// inside it at the copies; scripts get Awake/OnEnable/Start/OnDisable/OnDestroy as the engine gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId = 1;
		internal bool mDestroyed;
		internal int mId = sNextId++;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }
		public int GetInstanceID() { return mId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && mDestroyed); }
		public override int GetHashCode() { return mId; }

		static bool IsNull(Object o)
		{
			if ((object)o == null || o.mDestroyed) return true;
			var c = o as Component;
			return (object)c != null && (object)c.mGameObject != null && c.mGameObject.mDestroyed;
		}
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Copy made by Instantiate; components and game objects override it.</summary>
		internal virtual Object CloneObject() { Object o = (Object)MemberwiseClone(); o.mId = sNextId++; return o; }

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (go == null) { Object o = original.CloneObject(); o.name = original.name + "(Clone)"; return o; }
			GameObject copy = GameObject.CloneHierarchy(go);
			if (original is Component) return copy.GetComponent(original.GetType());
			return copy;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			// Here the copy is moved only after the cloning call has run Awake and OnEnable on it,
			// so those see the original's position and rotation; in Unity the copy is already
			// placed when Awake runs.
			Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}
		internal virtual void DestroyNow() { mDestroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mKeepOnLoad;
		internal bool mIsAsset;
		Transform mTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tag = "Untagged";
			mTransform = new Transform();
			Attach(mTransform);
			EngineLoop.Register(this);
			foreach (Type t in components) AddComponent(t);
		}
		GameObject(bool bare) { }

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer { get; set; }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !mDestroyed && mActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			var before = EngineLoop.ActiveStates(this);
			mActiveSelf = value;
			EngineLoop.ApplyActiveChanges(before);
		}

		void Attach(Component c) { c.mGameObject = this; mComponents.Add(c); }

		public Component AddComponent(Type type)
		{
			// Any type named by a RequireComponent attribute on the added class is not added here;
			// Unity adds such required components along with the script.
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineLoop.OnComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return mComponents.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return mComponents.FirstOrDefault(c => c.GetType().Name == type && !c.mDestroyed); }
		public Component[] GetComponents(Type type) { return mComponents.Where(c => type.IsInstanceOfType(c) && !c.mDestroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component GetComponentInChildren(Type type) { return transform.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return transform.GetComponentInParent<T>(); }

		// Unity 4's shortcut properties.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in mComponents.ToArray())
				if (c is MonoBehaviour && !c.mDestroyed) any |= EngineLoop.CallMessage(c, method, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored: a message nobody in the hierarchy receives is
			// dropped silently. In Unity, RequireReceiver logs an error in that case.
			foreach (Transform t in transform.GetComponentsInChildren<Transform>(false)) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The first active object of that name; a path "a/b" is looked up from a root.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in EngineLoop.SceneObjects())
				{
					if (root.transform.parent != null || root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws a
		/// UnityException for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineLoop.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

		internal override Object CloneObject() { return CloneHierarchy(this); }

		/// <summary>Copies the hierarchy; references inside it point at the copies; then Awake and OnEnable run.</summary>
		internal static GameObject CloneHierarchy(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(original, null, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach (var p in pairs) EngineLoop.CopyFields(p.Key, p.Value, map);
			EngineLoop.OnInstantiated(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer, mActiveSelf = src.mActiveSelf };
			map[src] = go;
			foreach (Component c in src.mComponents)
			{
				if (c.mDestroyed) continue;
				Component n = c.CreateCopy();
				go.Attach(n);
				if (n is Transform) go.mTransform = (Transform)n;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			go.mTransform.mChildren.Clear();
			go.mTransform.mParent = null;
			if (parent != null) { go.mTransform.mParent = parent; parent.mChildren.Add(go.mTransform); }
			EngineLoop.Register(go);
			foreach (Transform child in src.transform.mChildren.ToArray())
				if (!child.mDestroyed) CopyTree(child.gameObject, go.mTransform, map, pairs);
			return go;
		}

		internal override void DestroyNow()
		{
			if (mDestroyed) return;
			if (activeInHierarchy) { var before = EngineLoop.ActiveStates(this); mActiveSelf = false; EngineLoop.ApplyActiveChanges(before); }
			foreach (Transform child in transform.mChildren.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in mComponents.ToArray()) EngineLoop.DestroyComponent(c);
			if (transform.mParent != null) transform.mParent.mChildren.Remove(transform);
			mDestroyed = true;
			EngineLoop.Unregister(this);
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }
		public override string name { get { return mGameObject == null ? base.name : mGameObject.name; } set { if (mGameObject != null) mGameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string t) { return gameObject.tag == t; }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.BroadcastMessage(method, value, options); }

		/// <summary>A new component for Instantiate: engine parts copy themselves, scripts start from their field initialisers.</summary>
		internal virtual Component CreateCopy()
		{
			var c = (Component)MemberwiseClone();
			// The copy's instance ID is the original's plus a fixed offset. Copying the same
			// component twice therefore gives two copies with one ID, unlike Unity, where every
			// object gets its own ID.
			c.mId = GetInstanceID() + 1000000;
			return c;
		}
		/// <summary>Called each frame while the object is active, for engine parts that change over time.</summary>
		internal virtual void EngineTick(float dt) { }
		/// <summary>Called on an engine part's copy once Instantiate has pointed its references at the copies.</summary>
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EngineLoop.OnEnabledChanged(this);
			}
		}
		internal void SetEnabledQuietly(bool value) { mEnabled = value; }
		public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted, mOnEnabled;
		internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();


		internal override Component CreateCopy() { return (Component)Activator.CreateInstance(GetType(), true); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return EngineLoop.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in mCoroutines.ToArray()) if (c.mMethodName == methodName) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in mCoroutines.ToArray()) if (c.mRoutine == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.StartCoroutine(this, InvokeRoutine(methodName, time, repeatRate), "__invoke:" + methodName); }
		IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			do
			{
				EngineLoop.CallMessage(this, methodName, null);
				if (repeatRate < 0f) yield break;
				yield return new WaitForSeconds(repeatRate);
			} while (true);
		}
		public void CancelInvoke() { foreach (Coroutine c in mCoroutines.ToArray()) if (c.mMethodName != null && c.mMethodName.StartsWith("__invoke:")) c.Stop(); }
		public void CancelInvoke(string methodName) { StopCoroutine("__invoke:" + methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	/// <summary>
	/// The required type is discarded, so this attribute has no effect here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
