// Stand-in for GameAnalytics (the analytics asset): design events are written to the log; nothing is sent.
using UnityEngine;

public static class GA
{
	public static readonly GA_API API = new GA_API();
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
}

public class GA_Design
{
	public void NewEvent(string eventName) { Debug.Log("GA design event: " + eventName); }
	public void NewEvent(string eventName, float eventValue) { Debug.Log("GA design event: " + eventName + " = " + eventValue); }
	public void NewEvent(string eventName, float eventValue, Vector3 trackPosition) { Debug.Log("GA design event: " + eventName + " = " + eventValue + " at " + trackPosition); }
}
