// Stand-in for NGUI (the UI asset): widgets hold their text, colour and texture and draw nothing;
// buttons and listeners answer the "OnClick" message the host sends; a slider tells its onChange
// when its value changes; scroll views move and centre on a child; TweenPosition moves over game time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Calls one handler; lists of them are what buttons and sliders call.</summary>
public class EventDelegate
{
	public delegate void Callback();
	public readonly Callback callback;
	public EventDelegate(Callback call) { callback = call; }
	public static void Execute(List<EventDelegate> list) { if (list != null) foreach (EventDelegate d in list.ToArray()) d.callback(); }
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	/// <summary>Redraws the panel's widgets; nothing is drawn here.</summary>
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour { }

/// <summary>A click (the "OnClick" message) calls onClick while the button is enabled.</summary>
public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// <summary>A click (the "OnClick" message) calls onClick with the clicked object.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;
	void OnClick() { if (onClick != null) onClick(gameObject); }
	public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

/// <summary>Value in 0..1; a change, by code or by the host's slide, calls onChange.</summary>
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (Mathf.Approximately(value, mValue)) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>Content that the player drags; the host's Drag moves it, re-centres it and tells onDragFinished.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;

	/// <summary>The box around the positions of the content, in the scroll view's own space.</summary>
	public Bounds bounds
	{
		get
		{
			bool any = false;
			var b = new Bounds();
			foreach (Transform t in GetComponentsInChildren<Transform>())
			{
				if (t == transform) continue;
				Vector3 p = transform.InverseTransformPoint(t.position);
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; } else b.Encapsulate(new Bounds(p, Vector3.zero));
			}
			return b;
		}
	}
	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }

	/// <summary>Host: a drag by delta (local units) and its release.</summary>
	public void Drag(Vector3 delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		MoveRelative(delta);
		if (onDragFinished != null) onDragFinished();
		UICenterOnChild center = GetComponent<UICenterOnChild>();
		if (center != null && center.enabled) center.Recenter();
	}
}

/// <summary>Moves its object so that a child sits where the object rested at first, then tells onFinished.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback();
	public OnCenterCallback onFinished;
	public GameObject centeredObject;
	Vector3 mHome;

	void Awake() { mHome = transform.localPosition; }

	Vector3 InParent(Transform t) { return transform.parent == null ? t.position : transform.parent.InverseTransformPoint(t.position); }

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		transform.localPosition += mHome - InParent(target);
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}

	/// <summary>Centres on the active child nearest to the centre.</summary>
	public void Recenter()
	{
		Transform best = null;
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf && (best == null || (InParent(t) - mHome).sqrMagnitude < (InParent(best) - mHome).sqrMagnitude)) best = t;
		CenterOn(best);
	}
}

/// <summary>While enabled, moves localPosition from 'from' to 'to' over duration seconds of game time, then disables itself.</summary>
public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	float mFactor;

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		transform.localPosition = Vector3.Lerp(from, to, mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	/// <summary>Back to the start: the factor is 0 and the object stands at 'from'.</summary>
	public void ResetToBeginning() { mFactor = 0f; transform.localPosition = from; }
}

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, keeping the prefab's local place, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		if (parent != null) { go.transform.SetParent(parent.transform, false); go.layer = parent.layer; }
		return go;
	}
}

/// <summary>The game ships no localisation file, so every key reads as itself.</summary>
public static class Localization
{
	public static string language = "English";
	public static string Get(string key) { return key; }
}
