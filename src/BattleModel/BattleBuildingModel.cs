/*
 * Models buildings, with the garrison as a building subclass. The static lists filter the shared
 * model list on each call and return new lists, split by the group ids that BattleCondition holds
 * for the two armies. A garrison reports whether a group's eyesight covers its centre position.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace BattleModel
{
	public class BattleBuildingParameter
	{
		public readonly BattleBuildingType buildingType;

		public BattleBuildingParameter(BattleBuildingType buildingType)
		{
			this.buildingType = buildingType;
		}
	}

	public class BattleBuildingModel : BattleBasicModel
	{
		public BattleBuildingModel(int groupId, BattleBuildingType buildingType, int maxHP) : base(groupId, maxHP)
		{
			BuildingParameter = new BattleBuildingParameter(buildingType);
		}

		/// <summary>The buildings of both sides.</summary>
		public static List<BattleBuildingModel> BuildingModels
		{
			get { return models.OfType<BattleBuildingModel>().ToList(); }
		}

		public static List<BattleBuildingModel> PlayerBuildings
		{
			// Reads BattleCondition.MyArmy, so BattleCondition.Start must have run first.
			get { return BuildingModels.FindAll(b => b.IsSameGroup(BattleCondition.MyArmy.GroupID)); }
		}

		public static List<BattleBuildingModel> EnemyBuildings
		{
			get { return BuildingModels.FindAll(b => b.IsSameGroup(BattleCondition.EnemyArmy.GroupID)); }
		}

		public BattleBuildingParameter BuildingParameter { get; private set; }

		public bool IsSameGroup(int groupId)
		{
			return GroupId == groupId;
		}
	}

	/// <summary>A side's home base.</summary>
	public class BattleGarrisonModel : BattleBuildingModel
	{
		public BattleGarrisonModel(int groupId, BattleBuildingType buildingType, int maxHP) : base(groupId, buildingType, maxHP)
		{
		}

		public static BattleGarrisonModel Get(int groupId)
		{
			// The first garrison of the group in creation order, or null when the group has none.
			return models.OfType<BattleGarrisonModel>().FirstOrDefault(g => g.GroupId == groupId);
		}

		/// <summary>Whether the group has opened the eyesight cell this garrison stands in.</summary>
		public bool IsWithinEyesight(int groupId)
		{
			// Checks only the one cell under CenterPosition, with x and z floored, against the
			// current battle's eyesight.
			return BattleEyeSightModel.Instance.IsOpen(groupId, CenterPosition);
		}
	}
}
