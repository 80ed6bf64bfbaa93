using System.Collections;
using UnityEngine;

/// <summary>
/// A UI class that runs its tweens through UIScalingSupport.
/// </summary>
public interface IUITweenSupport
{
}

public static class UITweenSupport
{
	/// <summary>
	/// The iTween table: scale target to "to" over time after delay, then send onComplete to target.
	/// </summary>
	public static Hashtable TweenScaleParams(IUITweenSupport obj, string name, Vector3 to, float time, float delay, string onComplete, GameObject target)
	{
		return new Hashtable
		{
			{ "name", name },
			{ "scale", to },
			{ "time", time },
			{ "delay", delay },
			{ "oncomplete", onComplete },
			{ "oncompletetarget", target },
		};
	}

	public static void TweenScaleTo(IUITweenSupport obj, Hashtable table)
	{
		iTween.ScaleTo((GameObject)table["oncompletetarget"], table);
	}
}
