using System;
using Sisters.DataModelImplements;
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

	/// <summary>Brings the saved progress up to the logged-in player's: Complete once the player has cleared the tutorial.</summary>
	public void UpdateProgress()
	{
		if (G.playerService.IsTutorialClear)
		{
			this.Progress = ProgressEnum.Complete;
		}
	}
}
