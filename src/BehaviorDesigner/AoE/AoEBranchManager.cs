using System.Collections.Generic;
using BattleModel;

namespace BehaviorDesigner.AoE
{
	/// <summary>The AoEBranch nodes of the battle by model and tree group, so that another action can switch them.</summary>
	public static class AoEBranchManager
	{
		private static readonly Dictionary<AoEBranch, KeyValuePair<BattleBasicModel, int>> branches = new Dictionary<AoEBranch, KeyValuePair<BattleBasicModel, int>>();

		public static void AddBranch(BattleBasicModel model, int group, AoEBranch branch)
		{
			branches[branch] = new KeyValuePair<BattleBasicModel, int>(model, group);
		}

		public static AoEBranch GetBranch(BattleBasicModel model, int group, int branchNo)
		{
			foreach (var pair in branches)
			{
				if (pair.Value.Key == model && pair.Value.Value == group && pair.Key.BranchNo == branchNo)
				{
					return pair.Key;
				}
			}
			return null;
		}

		public static void Clear()
		{
			branches.Clear();
		}
	}
}
