using System.Collections.Generic;
using Sisters;

namespace BattleModel
{
	/// <summary>A win or lose condition of the battle; a new one joins the battle in progress.</summary>
	public class BattleWinLoseConditionModel
	{
		internal static readonly List<BattleWinLoseConditionModel> conditions = new List<BattleWinLoseConditionModel>();

		public BattleWinLoseConditionModel(bool isWin, int priority, int aiActionId, CampaignActionType actionType, CampaignTargetType targetType, int targetId)
		{
			IsWin = isWin;
			Priority = priority;
			AiActionId = aiActionId;
			ActionType = actionType;
			TargetType = targetType;
			TargetId = targetId;
			InProgress = true;
			conditions.Add(this);
		}

		public bool IsWin { get; private set; }

		/// <summary>The larger, the higher.</summary>
		public int Priority { get; private set; }

		public int AiActionId { get; private set; }

		public CampaignActionType ActionType { get; private set; }

		public CampaignTargetType TargetType { get; private set; }

		public int TargetId { get; private set; }

		public bool InProgress { get; set; }

		public static BattleWinLoseConditionModel GetCurrentWinCondition()
		{
			return Current(true);
		}

		/// <summary>The AI action id of the highest-priority condition in progress; -1 when none is.</summary>
		public static int GetCurrentAiActionId()
		{
			var current = Current(false);
			return current == null ? -1 : current.AiActionId;
		}

		private static BattleWinLoseConditionModel Current(bool winOnly)
		{
			BattleWinLoseConditionModel current = null;
			foreach (var c in conditions)
			{
				if (c.InProgress && (c.IsWin || !winOnly) && (current == null || c.Priority > current.Priority))
				{
					current = c;
				}
			}
			return current;
		}
	}
}
