using System;
using UnityEngine;

public static class LoadTextureHelper
{
	/// <summary>Loads a texture asset ("bundle|asset") and calls back once it is there.</summary>
	public static void Load(string name, Action onLoaded)
	{
		ResourceManager.AddLoadRequest<Texture2D>(name, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, loaded) => onLoaded());
	}
}
