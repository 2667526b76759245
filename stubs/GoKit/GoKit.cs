// Stand-in for the GoKit tween library (not the library itself): a small tween engine holding only
// the members the game's scripts call. Tweens advance once a frame by Time.deltaTime after the
// scripts' Update (EngineHost.AfterUpdate); a finished tween sets its end value, calls onComplete
// and is removed; a tween whose target is a destroyed UnityEngine.Object is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, QuartIn, ElasticOut }

public static class Go
{
	static readonly List<GoTween> tweens = new List<GoTween>();
	static bool hooked;

	/// <summary>Starts a tween of the config's properties on target, running for duration seconds.</summary>
	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (!hooked)
		{
			EngineHost.AfterUpdate += Update;
			hooked = true;
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops every tween on target where it is, without calling onComplete.</summary>
	public static void killAllTweensWithTarget(object target)
	{
		foreach (GoTween t in tweens) if (ReferenceEquals(t.target, target)) t.killed = true;
		tweens.RemoveAll(t => t.killed);
	}

	static void Update()
	{
		foreach (GoTween t in tweens.ToList())
		{
			if (t.killed) continue;
			UnityEngine.Object o = t.target as UnityEngine.Object;
			bool finished = true;
			if (t.target == null || (!ReferenceEquals(o, null) && !o)) t.killed = true;
			else
			{
				try { finished = t.Advance(Time.deltaTime); }
				catch (Exception e) { Debug.LogException(e); t.killed = true; }
			}
			if (!finished) continue;
			tweens.Remove(t);
			if (!t.killed) t.Complete();
		}
	}
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal Action<AbstractGoTween> onCompleteHandler;

	/// <summary>Tweens a float property or field of the target, found by name, to end.</summary>
	public GoTweenConfig floatProp(string property, float end)
	{
		return addTweenProperty(new FloatTweenProperty(property, end));
	}
	public GoTweenConfig addTweenProperty(AbstractTweenProperty property)
	{
		properties.Add(property);
		return this;
	}
	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}
	public GoTweenConfig onComplete(Action<AbstractGoTween> handler)
	{
		onCompleteHandler = handler;
		return this;
	}
}

public abstract class AbstractGoTween
{
	public float duration { get; protected set; }
}

public class GoTween : AbstractGoTween
{
	public object target { get; private set; }
	public bool isFrom { get; private set; }
	readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();
	readonly Action<AbstractGoTween> onCompleteHandler;
	float elapsed;
	internal bool killed;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = Math.Max(duration, 0f);
		onCompleteHandler = config.onCompleteHandler;
		Func<float, float, float, float, float> ease = Ease(config.easeType);
		foreach (AbstractTweenProperty p in config.properties)
		{
			if (!p.validateTarget(target))
			{
				Debug.LogWarning("Tween property " + p.GetType().Name + " does not fit the target " + target);
				continue;
			}
			p.Attach(this, ease);
			p.prepareForUse();
			properties.Add(p);
		}
	}

	/// <summary>Moves the tween on by dt seconds; true once it has reached its end.</summary>
	internal bool Advance(float dt)
	{
		elapsed = Math.Min(elapsed + dt, duration);
		foreach (AbstractTweenProperty p in properties) p.tick(elapsed);
		return elapsed >= duration;
	}

	internal void Complete()
	{
		if (onCompleteHandler == null) return;
		try { onCompleteHandler(this); }
		catch (Exception e) { Debug.LogException(e); }
	}

	// Ease functions take (time, begin, change, duration); at time == duration they give begin + change.
	static Func<float, float, float, float, float> Ease(GoEaseType type)
	{
		switch (type)
		{
			case GoEaseType.QuartIn:
				return (t, b, c, d) =>
				{
					float u = d <= 0 ? 1 : t / d;
					return b + c * u * u * u * u;
				};
			case GoEaseType.ElasticOut:
				return (t, b, c, d) =>
				{
					float u = d <= 0 ? 1 : t / d;
					if (u <= 0) return b;
					if (u >= 1) return b + c;
					// Overshoots and settles: a decaying sine with a period of 0.3 of the duration.
					return b + c * (1 + (float)(Math.Pow(2, -10 * u) * Math.Sin((u - 0.075) * 2 * Math.PI / 0.3)));
				};
			default:
				return (t, b, c, d) => b + c * (d <= 0 ? 1 : t / d);
		}
	}
}

public abstract class AbstractTweenProperty
{
	protected bool _isRelative;
	protected GoTween _ownerTween;
	/// <summary>(elapsed time, start value, change, duration) to the current value.</summary>
	protected Func<float, float, float, float, float> _easeFunction;

	public AbstractTweenProperty(bool isRelative = false) { _isRelative = isRelative; }

	internal void Attach(GoTween owner, Func<float, float, float, float, float> ease)
	{
		_ownerTween = owner;
		_easeFunction = ease;
	}

	/// <summary>Whether this property can run on target; a property that cannot is left out of the tween.</summary>
	public virtual bool validateTarget(object target) { return true; }
	/// <summary>Called once when the tween is made, after validateTarget: read the start value here.</summary>
	public virtual void prepareForUse() { }
	/// <summary>Sets the value for totalElapsedTime seconds since the tween began.</summary>
	public abstract void tick(float totalElapsedTime);
}

/// <summary>A float property or field of the target, found by name through reflection.</summary>
class FloatTweenProperty : AbstractTweenProperty
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	readonly string name;
	readonly float end;
	PropertyInfo propertyInfo;
	FieldInfo fieldInfo;
	float start;

	public FloatTweenProperty(string name, float end) : base(false)
	{
		this.name = name;
		this.end = end;
	}

	public override bool validateTarget(object target)
	{
		if (target == null) return false;
		Type type = target.GetType();
		propertyInfo = type.GetProperty(name, Flags);
		if (propertyInfo != null && propertyInfo.PropertyType == typeof(float) && propertyInfo.CanRead && propertyInfo.CanWrite) return true;
		propertyInfo = null;
		fieldInfo = type.GetField(name, Flags);
		return fieldInfo != null && fieldInfo.FieldType == typeof(float);
	}

	float Value
	{
		get { return (float)(propertyInfo != null ? propertyInfo.GetValue(_ownerTween.target) : fieldInfo.GetValue(_ownerTween.target)); }
		set
		{
			if (propertyInfo != null) propertyInfo.SetValue(_ownerTween.target, value);
			else fieldInfo.SetValue(_ownerTween.target, value);
		}
	}

	public override void prepareForUse() { start = Value; }

	public override void tick(float totalElapsedTime)
	{
		if (totalElapsedTime >= _ownerTween.duration) Value = end;
		else Value = _easeFunction(totalElapsedTime, start, end - start, _ownerTween.duration);
	}
}
