using BattleModel;
using BehaviorDesigner.AoE;
using UnityEngine;

namespace DataModel
{
	/// <summary>One side of the battle.</summary>
	public class BattleCondition
	{
		private BattleCondition(int groupId)
		{
			GroupID = groupId;
		}

		public static BattleCondition MyArmy { get; private set; }

		public static BattleCondition EnemyArmy { get; private set; }

		public int GroupID { get; private set; }

		/// <summary>Starts a battle between two groups on a field of that size: clears the last battle's models, conditions and branches.</summary>
		public static void Start(int myGroupId, int enemyGroupId, int fieldWidth, int fieldHeight)
		{
			MyArmy = new BattleCondition(myGroupId);
			EnemyArmy = new BattleCondition(enemyGroupId);
			BattleBasicModel.models.Clear();
			BattleBattalionModel.battalions.Clear();
			BattleBattalionModel.battalions.Add(new BattleBattalionModel(myGroupId));
			BattleBattalionModel.battalions.Add(new BattleBattalionModel(enemyGroupId));
			BattleWinLoseConditionModel.conditions.Clear();
			BattleEyeSightModel.Instance = new BattleEyeSightModel(fieldWidth, fieldHeight);
			BattleTimer.startTime = Time.time;
			AoEBranchManager.Clear();
		}
	}
}
