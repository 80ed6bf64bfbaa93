/*
 * Models a hero unit: a battle model with a hero id and a parameter object that fixes its skill
 * and soldier kind, all set once in the constructors.
 */
using Sisters;

namespace BattleModel
{
	public class BattleHeroParameterModel
	{
		public BattleHeroParameterModel(int skillId, SoldierCategory soldierCategory, SoldierType soldierType)
		{
			SkillID = skillId;
			SoldierCategory = soldierCategory;
			SoldierType = soldierType;
		}

		public int SkillID { get; private set; }

		public SoldierCategory SoldierCategory { get; private set; }

		public SoldierType SoldierType { get; private set; }
	}

	public class BattleHeroModel : BattleBasicModel
	{
		/// <summary>
		/// The base constructor registers the hero in the shared model list, where battalions find
		/// it by group.
		/// </summary>
		public BattleHeroModel(int groupId, int heroId, int maxHP, BattleHeroParameterModel heroParam) : base(groupId, maxHP)
		{
			HeroId = heroId;
			HeroParam = heroParam;
		}

		public int HeroId { get; private set; }

		public BattleHeroParameterModel HeroParam { get; private set; }
	}
}
