using UnityEngine;

/// <summary>The game's button: a toolkit button that can be dimmed, with a click event whose sound can be muted.</summary>
public class UIButtonAOE : UIButton
{
	public UIButtonEvent buttonEvent;
	public bool bright = true;

	public void EnsureInit()
	{
		if (buttonEvent == null)
		{
			buttonEvent = GetComponent<UIButtonEvent>() ?? gameObject.AddComponent<UIButtonEvent>();
		}
	}
}

/// <summary>A button's click event; it plays the click sound when isEnabledSound.</summary>
public class UIButtonEvent : MonoBehaviour
{
	public bool isEnabledSound = true;
}
