using System;
using UnityEngine;

public class TutorialModel
{
	public enum ProgressEnum
	{
		None,
		BattleTutorial,
		BattleTutorialEnd,
		InputPlayerInfo,
		Complete
	}

	/// <summary>Kept in PlayerPrefs under TutorialProgress, by name.</summary>
	public ProgressEnum Progress
	{
		get
		{
			ProgressEnum progress;
			return Enum.TryParse(PlayerPrefs.GetString("TutorialProgress"), out progress) ? progress : ProgressEnum.None;
		}
		set { PlayerPrefs.SetString("TutorialProgress", value.ToString()); }
	}
}
