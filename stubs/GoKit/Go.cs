// Stand-in for the GoKit tween library: tweens that run callbacks, advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	QuintOut
}

public class AbstractGoTween
{
	public object target;
	public float duration;
	public float totalElapsedTime;
	internal GoTweenConfig config;
}

public class GoTweenConfig
{
	internal Action<AbstractGoTween> updated;
	internal Action<AbstractGoTween> completed;

	public GoTweenConfig onUpdate(Action<AbstractGoTween> action)
	{
		updated = action;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> action)
	{
		completed = action;
		return this;
	}
}

public static class GoTweenUtils
{
	/// <summary>An ease (time, start, change, duration) → value.</summary>
	public static Func<float, float, float, float, float> easeFunctionForType(GoEaseType type)
	{
		if (type == GoEaseType.QuintOut)
		{
			return (t, b, c, d) =>
			{
				t = t / d - 1f;
				return c * (t * t * t * t * t + 1f) + b;
			};
		}
		return (t, b, c, d) => c * t / d + b;
	}

	public static Vector3 unclampedVector3Lerp(Vector3 from, Vector3 diff, float t)
	{
		return from + diff * t;
	}
}

/// <summary>Runs the tweens: each frame adds the frame's time, calls onUpdate, and onComplete at the end.</summary>
public class Go : MonoBehaviour
{
	private static Go runner;
	private readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static AbstractGoTween to(object target, float duration, GoTweenConfig config)
	{
		if (runner == null)
		{
			var go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<Go>();
		}
		var tween = new AbstractGoTween { target = target, duration = duration, config = config };
		runner.tweens.Add(tween);
		return tween;
	}

	private void Update()
	{
		foreach (var tween in tweens.ToArray())
		{
			// A tween ends with its target.
			if (tween.target is UnityEngine.Object && (UnityEngine.Object)tween.target == null)
			{
				tweens.Remove(tween);
				continue;
			}
			tween.totalElapsedTime = Mathf.Min(tween.totalElapsedTime + Time.deltaTime, tween.duration);
			if (tween.config.updated != null)
			{
				tween.config.updated(tween);
			}
			if (tween.totalElapsedTime >= tween.duration)
			{
				tweens.Remove(tween);
				if (tween.config.completed != null)
				{
					tween.config.completed(tween);
				}
			}
		}
	}
}
