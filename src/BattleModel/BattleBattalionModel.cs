/*
 * Keeps one battalion per side in a shared list that BattleCondition.Start refills, finds them by
 * group, and gathers a side's heroes from the shared model list.
 */
using System.Collections.Generic;
using System.Linq;

namespace BattleModel
{
	/// <summary>One side's army in the battle.</summary>
	public class BattleBattalionModel
	{
		internal static readonly List<BattleBattalionModel> battalions = new List<BattleBattalionModel>();

		internal BattleBattalionModel(int groupId)
		{
			GroupId = groupId;
		}

		public int GroupId { get; private set; }

		public int BattleResources { get; set; }

		public static BattleBattalionModel Get(int groupId)
		{
			return battalions.Find(b => b.GroupId == groupId);
		}

		public static BattleBattalionModel GetOtherBattalion(int groupId)
		{
			// Returns the first battalion of any other group, which is the opponent while the list
			// holds just the two sides.
			return battalions.Find(b => b.GroupId != groupId);
		}

		public List<BattleHeroModel> GetHeroes(bool includeDead)
		{
			return BattleBasicModel.models.OfType<BattleHeroModel>().Where(h => h.GroupId == GroupId && (includeDead || h.ParameterModel.HP > 0)).ToList();
		}
	}
}
