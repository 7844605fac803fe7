// What the host's scene builders share: objects, labels, placeholders and the buttons and sliders
// a scene wires to its scripts' handlers, as the inspector would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent.transform; go.layer = parent.layer; }
		if (!active) go.SetActive(false);
		return go;
	}
	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}
	/// <summary>A blank prefab: outside the scene until something instantiates it.</summary>
	public static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		EngineLoop.MakeAsset(go);
		return go;
	}
	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}
	public static AudioSource Sound(string name, GameObject parent = null) { return Add<AudioSource>(name, parent); }

	/// <summary>A handler of target as NGUI's inspector wires it.</summary>
	public static EventDelegate Handler(MonoBehaviour target, string method)
	{
		return new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), target, method));
	}

	/// <summary>A button under parent whose click calls target.method, as the scene wires it.</summary>
	public static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, string text = null)
	{
		GameObject b = Obj(name, parent);
		b.AddComponent<UIButton>().onClick.Add(Handler(target, method));
		b.AddComponent<BoxCollider>();
		if (text != null) Label("Label", b, text);
		return b;
	}

	static string Name(EventDelegate d) { return d.callback.Target.GetType().Name + "." + d.callback.Method.Name; }
	static IEnumerable<UIButton> Buttons() { return UnityEngine.Object.FindObjectsOfType<UIButton>().Where(b => b.enabled && b.onClick.Count > 0 && b.onClick[0].callback.Target != null); }
	public static IEnumerable<string> ActiveButtons() { return Buttons().SelectMany(b => b.onClick).Select(Name).Distinct(); }

	/// <summary>Clicks the active button wired to Script.method.</summary>
	public static string Press(string handler)
	{
		UIButton b = Buttons().FirstOrDefault(x => x.onClick.Any(d => Name(d) == handler));
		if (b == null) return "no button for " + handler + " here";
		b.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return "";
	}

	/// <summary>Fires the click of the active button made at run time whose label shows text.</summary>
	public static string Click(string text)
	{
		foreach (UIEventListener l in UnityEngine.Object.FindObjectsOfType<UIEventListener>())
		{
			if (l.onClick == null) continue;
			if (l.GetComponentsInChildren<UILabel>().Any(x => x.text == text)) { l.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); return ""; }
		}
		return "no button showing " + text + " here";
	}

	/// <summary>Presses the slider held in Script.field, moves it to value and lets go; the slider tells what it is wired to.</summary>
	public static string Slide(string field, float value)
	{
		UISlider s = Held<UISlider>(field);
		if (s == null) return "no slider " + field + " here";
		s.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		try { s.value = value; } catch (Exception e) { EngineLoop.LogException(e); }
		s.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return "";
	}

	/// <summary>Drags the scroll view held in Script.field by dx and lets go; a carousel then centres on the nearest item.</summary>
	public static string Drag(string field, float dx)
	{
		UIScrollView v = Held<UIScrollView>(field);
		if (v == null) return "no scroll view " + field + " here";
		try { v.Drag(new Vector3(dx, 0f, 0f)); } catch (Exception e) { EngineLoop.LogException(e); }
		return "";
	}

	/// <summary>The active T held in Script.field, whether the field holds the component or its object.</summary>
	static T Held<T>(string field) where T : Component
	{
		string[] p = field.Split('.');
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (mb.GetType().Name != p[0]) continue;
			FieldInfo f = mb.GetType().GetField(p[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object v = f == null ? null : f.GetValue(mb);
			T t = v is GameObject ? ((GameObject)v).GetComponent<T>() : v as T;
			if (t != null && t.gameObject.activeInHierarchy) return t;
		}
		return null;
	}
}
