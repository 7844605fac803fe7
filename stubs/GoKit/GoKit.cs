// Stand-in for GoKit (the tween asset): a tween moves named properties of its target from their
// values at the start to the end values, evenly over its duration in game time (EngineLoop.FrameTick).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Go
{
	static readonly List<GoTween> sTweens = new List<GoTween>();
	static Go() { EngineLoop.FrameTick += Tick; }

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}
	public static void addTween(GoTween tween)
	{
		if (sTweens.Contains(tween)) return;
		tween.Begin();
		sTweens.Add(tween);
	}
	static void Tick(float dt) { foreach (GoTween t in sTweens.ToArray()) if (t.Step(dt)) sTweens.Remove(t); }
}

public class GoTween
{
	readonly object mTarget;
	readonly float mDuration;
	readonly GoTweenConfig mConfig;
	float mElapsed;

	public GoTween(object target, float duration, GoTweenConfig config) { mTarget = target; mDuration = duration; mConfig = config; }
	bool Gone { get { return mTarget is Object && (Object)mTarget == null; } }
	internal void Begin() { if (!Gone) foreach (AbstractTweenProperty p in mConfig.properties) p.Begin(mTarget); }
	/// <summary>Advances by dt; true once finished (or its target is destroyed).</summary>
	internal bool Step(float dt)
	{
		if (Gone) return true;
		mElapsed += dt;
		float t = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
		foreach (AbstractTweenProperty p in mConfig.properties) p.Apply(t);
		return t >= 1f;
	}
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	public GoTweenConfig addTweenProperty(AbstractTweenProperty property) { properties.Add(property); return this; }
	/// <summary>Turns the target's "rotation" to endValue (or by it, when relative).</summary>
	public GoTweenConfig rotation(Quaternion endValue, bool isRelative) { return addTweenProperty(new RotationTweenProperty(endValue, isRelative)); }
}

/// <summary>One property of the target, read at the start and set each step.</summary>
public abstract class AbstractTweenProperty
{
	readonly string mName;
	protected readonly bool mRelative;
	object mTarget;
	PropertyInfo mProperty;

	protected AbstractTweenProperty(string propertyName, bool isRelative) { mName = propertyName; mRelative = isRelative; }
	internal void Begin(object target)
	{
		mTarget = target;
		mProperty = target.GetType().GetProperty(mName);
		Start(mProperty.GetValue(target, null));
	}
	internal void Apply(float t) { mProperty.SetValue(mTarget, Value(t), null); }
	protected abstract void Start(object value);
	protected abstract object Value(float t);
}

public class ColorTweenProperty : AbstractTweenProperty
{
	readonly Color mEnd;
	Color mFrom, mTo;
	public ColorTweenProperty(string propertyName, Color endValue, bool isRelative) : base(propertyName, isRelative) { mEnd = endValue; }
	protected override void Start(object value)
	{
		mFrom = (Color)value;
		mTo = mRelative ? new Color(mFrom.r + mEnd.r, mFrom.g + mEnd.g, mFrom.b + mEnd.b, mFrom.a + mEnd.a) : mEnd;
	}
	protected override object Value(float t) { return Color.Lerp(mFrom, mTo, t); }
}

public class RotationTweenProperty : AbstractTweenProperty
{
	readonly Quaternion mEnd;
	Quaternion mFrom, mTo;
	public RotationTweenProperty(Quaternion endValue, bool isRelative) : base("rotation", isRelative) { mEnd = endValue; }
	protected override void Start(object value) { mFrom = (Quaternion)value; mTo = mRelative ? mFrom * mEnd : mEnd; }
	protected override object Value(float t) { return Quaternion.Slerp(mFrom, mTo, t); }
}
