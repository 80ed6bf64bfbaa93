using UnityEngine;

/// <summary>A panel that does not clip: its view is the whole screen.</summary>
public class UIPanelMod : MonoBehaviour
{
	public Vector2 GetViewSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}
}
