using UnityEngine;

/// <summary>The screen shown while a scene loads.</summary>
public static class LoadingScreen
{
	/// <summary>The picture it shows next.</summary>
	public static Texture2D BackgroundImage { get; set; }
}
