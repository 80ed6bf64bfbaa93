/*
 * Holds the enums that AI conditions are written with, and maps a TargetBuilding to the model
 * class whose instances it selects.
 */
using System;

namespace BattleModel
{
	public static class BattleAIDefine
	{
		public enum CompareType
		{
			equal,
			not_equal,
			greater,
			greater_or_equal,
			less,
			less_or_equal,
		}

		public enum GroupType
		{
			own,
			enemy,
		}

		public enum TargetBuilding
		{
			garrison,
			building,
		}

		public enum NumberType
		{
			min,
			max,
			sum,
			average,
		}

		public enum AISignal
		{
			attack,
			retreat,
		}

		/// <summary>The model class of the buildings a target names.</summary>
		public static Type BattleBuildingModelType(this TargetBuilding target)
		{
			// Only garrison picks BattleGarrisonModel; building picks the base
			// BattleBuildingModel, from which garrisons also derive.
			return target == TargetBuilding.garrison ? typeof(BattleGarrisonModel) : typeof(BattleBuildingModel);
		}
	}
}
