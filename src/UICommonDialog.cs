/*
 * Shows a prefab dialog through UISceneManager. Each Show overload passes text and one or two
 * labels to Open, which fills in the spawned dialog inside the load callback. buttonCount,
 * callback and disableBackKey are set there and read when a button or the back key is handled.
 */
using System;
using Daughters;
using UnityEngine;

/// <summary>A dialog with a message and one or two buttons; a button closes it and calls back with its index (first 0).</summary>
public class UICommonDialog : UISceneNode
{
	public enum ButtonStyle
	{
		Positive,
		Negative
	}

	public enum ButtonType
	{
		Positive
	}

	[SerializeField] private UILabel message = null;
	[SerializeField] private UILabel button0 = null;
	[SerializeField] private UILabel button1 = null;

	private int buttonCount;
	private Action<int> callback;
	private bool disableBackKey;

	public override string Name { get { return "UICommonDialog"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	public static void Show(string text, ButtonStyle style, string label, Action<int> callback, bool disableBackKey = false)
	{
		Open(text, label, null, callback, disableBackKey);
	}

	public static void Show(string text, ButtonStyle style0, string label0, ButtonStyle style1, string label1, Action<int> callback, bool disableBackKey = false)
	{
		Open(text, label0, label1, callback, disableBackKey);
	}

	public static void Show(string text, ButtonType type, Action<int> callback, bool disableBackKey = false)
	{
		// Always shows a single button, labelled with the COMMON_OK text.
		Open(text, DMUtility.GetDicMappedString("COMMON_OK"), null, callback, disableBackKey);
	}

	private static void Open(string text, string label0, string label1, Action<int> callback, bool disableBackKey)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/UICommonDialog", new TransitionFade(), CategoryEnum.Common, go =>
		{
			var dialog = go.GetComponent<UICommonDialog>();
			dialog.message.text = text;
			dialog.button0.text = label0;
			// A null label1 means one button: the second is hidden and buttonCount is 1.
			dialog.button1.text = label1 ?? string.Empty;
			dialog.button1.gameObject.SetActive(label1 != null);
			dialog.buttonCount = label1 != null ? 2 : 1;
			dialog.callback = callback;
			dialog.disableBackKey = disableBackKey;
		});
	}

	public void OnClickButton(int index)
	{
		// With one button, index 1 returns here without closing the dialog or calling back.
		if (index < 0 || index >= buttonCount)
		{
			return;
		}
		// The screen is removed before the callback runs. A dialog opened from the callback
		// therefore goes on top of the screen beneath, not on top of this one.
		UISceneManager.Instance.RemoveScreen();
		if (callback != null)
		{
			callback(index);
		}
	}

	/// <summary>Back answers with the first button unless the dialog must be answered.</summary>
	public override void OnBackKey()
	{
		if (!disableBackKey)
		{
			OnClickButton(0);
		}
	}
}
