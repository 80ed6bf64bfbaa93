using System;
using System.Collections;
using UnityEngine;

public enum SceneName
{
	Opening,
	Home,
	Battle
}

/// <summary>The start: applies the graphics quality, sets up sound and the scene manager, then loads the Opening scene.</summary>
public class Game : MonoBehaviour
{
	public static Game Instance { get; private set; }

	/// <summary>The loaded scene's controller (OpeningCtrl in the Opening scene).</summary>
	public static MonoBehaviour ActiveCtrl { get; private set; }

	public Launcher Launcher { get; private set; }
	public LocalizationFont LocalizationFont { get; private set; }
	public SceneName Scene { get; private set; }

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		Launcher = gameObject.AddComponent<Launcher>();
		LocalizationFont = new LocalizationFont();
		QualitySettings.SetQualityLevel(DeviceInfo.Instance.GraphicsQuality);
		gameObject.AddComponent<UISceneManager>();
		SoundManager.Initialize(Model.Instance.GetSoundBankNames);
		ChangeScene(SceneName.Opening);
	}

	/// <summary>Unloads the screens and the scene, then loads the named one; only Opening has content here.</summary>
	public void ChangeScene(SceneName scene, bool fade = false)
	{
		UISceneManager.Instance.Root = null;
		UISceneManager.Instance.RemoveUntilRoot(false, false);
		Engine.UnloadScene();
		Scene = scene;
		ActiveCtrl = scene == SceneName.Opening ? new GameObject("OpeningCtrl").AddComponent<OpeningCtrl>() : null;
	}
}

/// <summary>Runs coroutines for code that is not a component.</summary>
public class Launcher : MonoBehaviour
{
	public Coroutine Launch(IEnumerator routine)
	{
		return StartCoroutine(routine);
	}
}

/// <summary>The font of the device's language, from the downloaded font bundle.</summary>
public class LocalizationFont
{
	public void LoadFont(Action onLoaded)
	{
		LoadTextureHelper.Load("font-localization.unity3d|font-" + DeviceInfo.Instance.LanguageCode, onLoaded);
	}
}
