using System;
using UnityEngine;

[Flags]
public enum UISceneAttributes
{
	None = 0,
	WeakHeader = 1,
	WeakFrame = 2,
	StrongDialog = 4,
	ButtonBack = 8
}

/// <summary>How a screen comes in; the picture is the renderer's part.</summary>
public class Transition
{
}

public class TransitionFade : Transition
{
}

/// <summary>Work done behind the loading indicator: Process starts it, isDone tells when it has finished.</summary>
public interface ILoadingIndicatorCommand
{
	bool isDone { get; }
	void Process();
}

/// <summary>A screen on UISceneManager's stack.</summary>
public abstract class UISceneNode : MonoBehaviour
{
	public abstract string Name { get; }
	public abstract UISceneAttributes Attributes { get; }

	public bool IsDialog { get { return (Attributes & UISceneAttributes.StrongDialog) != 0; } }

	protected virtual void Awake()
	{
	}

	/// <summary>Called when the screen is added, before OnActive.</summary>
	protected virtual void OnShowing()
	{
	}

	/// <summary>Called each time the screen becomes the top one.</summary>
	protected virtual void OnActive()
	{
	}

	/// <summary>Called when a screen covers this one, and when it is removed.</summary>
	protected virtual void OnHidden()
	{
	}

	/// <summary>The scene manager's way in: OnShowing when first shown, then OnActive.</summary>
	internal void Activate(bool showing)
	{
		if (showing)
		{
			OnShowing();
		}
		OnActive();
	}

	internal void Hide()
	{
		OnHidden();
	}

	public virtual void OnBackKey()
	{
		UISceneManager.Instance.RemoveScreen();
	}

	public virtual void OnUnspawn()
	{
	}
}
