using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen stack: the top screen is active; a screen covered by another (not by a dialog) is
/// hidden and set inactive until it is on top again. Also runs commands behind the loading indicator.
/// </summary>
public class UISceneManager : MonoBehaviour
{
	public static UISceneManager Instance { get; private set; }

	/// <summary>The screen RemoveUntilRoot returns to.</summary>
	public UISceneNode Root { get; set; }

	private readonly List<UISceneNode> screens = new List<UISceneNode>();
	private int indicators;

	public IList<UISceneNode> Screens { get { return screens.AsReadOnly(); } }

	public UISceneNode Top { get { return screens.Count > 0 ? screens[screens.Count - 1] : null; } }

	public bool IsLoadingIndicatorShown { get { return indicators > 0; } }

	private void Awake()
	{
		Instance = this;
	}

	public void AddScreen(string prefabPath, Transition transition, CategoryEnum category, Action<GameObject> onLoaded, bool whistle = true, bool whistleMain = true)
	{
		var go = ResourceManager.Spawn(prefabPath, transform, category);
		var node = go.GetComponent<UISceneNode>();
		var covered = Top;
		screens.Add(node);
		if (onLoaded != null)
		{
			onLoaded(go);
		}
		if (covered != null && !node.IsDialog)
		{
			covered.Hide();
			covered.gameObject.SetActive(false);
		}
		node.Activate(true);
	}

	public void RemoveScreen()
	{
		var node = Top;
		if (node == null)
		{
			return;
		}
		screens.Remove(node);
		node.Hide();
		node.OnUnspawn();
		ResourceManager.Unspawn(node.gameObject);
		var top = Top;
		if (top != null)
		{
			top.gameObject.SetActive(true);
			top.Activate(false);
		}
	}

	/// <summary>Removes screens until Root is on top (all of them when there is no root).</summary>
	public void RemoveUntilRoot(bool whistle, bool whistleMain)
	{
		while (Top != null && Top != Root)
		{
			RemoveScreen();
		}
	}

	/// <summary>Shows the indicator, runs the command until it is done, hides the indicator and calls onDone.</summary>
	public void ProcessLoadingIndicatorCommand(ILoadingIndicatorCommand command, Action onDone, bool showIndicator)
	{
		StartCoroutine(RunCommand(command, onDone, showIndicator));
	}

	private IEnumerator RunCommand(ILoadingIndicatorCommand command, Action onDone, bool showIndicator)
	{
		if (showIndicator)
		{
			indicators++;
		}
		command.Process();
		while (!command.isDone)
		{
			yield return null;
		}
		if (showIndicator && indicators > 0)
		{
			indicators--;
		}
		if (onDone != null)
		{
			onDone();
		}
	}

	/// <summary>Hides the indicator whatever still runs behind it, then calls onClosed a frame later.</summary>
	public IEnumerator ForceCloseLoadingIndicatorScreen(Action onClosed)
	{
		indicators = 0;
		yield return null;
		onClosed();
	}
}
