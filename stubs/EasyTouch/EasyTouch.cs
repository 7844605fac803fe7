// Stand-in for EasyTouch (the touch-gesture asset): the host's swipes and taps become its drag and
// tap events; each gesture's pickObject is the object whose collider the touch ray from Camera.main hits first.
using System;
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public int fingerIndex;
	public GameObject pickObject;

	/// <summary>The world point under the touch, z away from the camera (or at world z when worldZ).</summary>
	public Vector3 GetTouchToWordlPoint(float z, bool worldZ)
	{
		Camera cam = Camera.main;
		if (worldZ) z -= cam.transform.position.z;
		return cam.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}
}

public static class EasyTouch
{
	public delegate void TouchHandler(Gesture gesture);
	public static event TouchHandler On_DragStart, On_Drag, On_DragEnd, On_SimpleTap;

	/// <summary>Host: a one-finger drag from 'from' to 'to' (screen pixels): DragStart, then 'steps'
	/// Drag events along the line and DragEnd at 'to', with a frame after each.</summary>
	public static void Swipe(Vector2 from, Vector2 to, int steps)
	{
		steps = Math.Max(1, steps);
		Raise(On_DragStart, from);
		EngineLoop.Frame();
		for (int i = 1; i <= steps; i++) { Raise(On_Drag, Vector2.Lerp(from, to, (float)i / steps)); EngineLoop.Frame(); }
		Raise(On_DragEnd, to);
		EngineLoop.Frame();
	}

	/// <summary>Host: a short tap at pos (screen pixels), then a frame.</summary>
	public static void Tap(Vector2 pos)
	{
		Raise(On_SimpleTap, pos);
		EngineLoop.Frame();
	}

	static void Raise(TouchHandler handlers, Vector2 pos)
	{
		if (handlers == null) return;
		var g = new Gesture { position = pos, fingerIndex = 0, pickObject = Pick(pos) };
		foreach (TouchHandler h in handlers.GetInvocationList())
		{
			// A handler left behind by a destroyed script is skipped.
			if (h.Target is UnityEngine.Object && (UnityEngine.Object)h.Target == null) continue;
			try { h(g); }
			catch (Exception e) { EngineLoop.LogException(e); }
		}
	}

	static GameObject Pick(Vector2 pos)
	{
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(pos), out hit)) return null;
		return hit.collider.gameObject;
	}
}
