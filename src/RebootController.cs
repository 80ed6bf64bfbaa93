using UnityEngine;

public static class RebootController
{
	/// <summary>Starts over from the opening: as a fresh launch, or by loading the Opening scene again.</summary>
	public static void Execute(bool restartApp)
	{
		if (restartApp)
		{
			AppRestart.AppRestarter.Restart();
		}
		else
		{
			Game.Instance.ChangeScene(SceneName.Opening);
		}
	}
}

namespace AppRestart
{
	public static class AppRestarter
	{
		/// <summary>Tears down sound and its cached bank list, the start object and its screens, then runs the start class again.</summary>
		public static void Restart()
		{
			SoundManager.CleanOnReboot();
			Model.Instance.ResetSoundBankNameCache();
			Object.Destroy(Game.Instance.gameObject);
			new GameObject("Game").AddComponent<Game>();
		}
	}
}
