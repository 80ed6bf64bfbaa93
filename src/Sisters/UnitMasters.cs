/*
 * Master rows for units and buildings, and the keys that join them. Soldier, weapon and
 * battle-building level rows name a technology through technology_m_id. Graphic rows repeat the
 * same id and level and add a civilization_m_id. BattleSoldierCategoryMaster maps a SoldierType to
 * its SoldierCategory, and BuildingTechnologyMaster ties a technology to a building's level cap.
 * All fields are readonly and set in the constructor.
 */
namespace Sisters
{
	public class BattleSoldierMaster : MasterRow<BattleSoldierMaster>
	{
		public readonly int id;
		public readonly SoldierType soldier_type;
		/// <summary>
		/// Ties the soldier to a technology. Category-wide effect rows key on SoldierCategory
		/// instead, which a type reaches through BattleSoldierCategoryMaster.
		/// </summary>
		public readonly int technology_m_id;

		public BattleSoldierMaster(int id, SoldierType soldier_type, int technology_m_id)
		{
			this.id = id;
			this.soldier_type = soldier_type;
			this.technology_m_id = technology_m_id;
		}
	}

	public class BattleSoldierCategoryMaster : MasterRow<BattleSoldierCategoryMaster>
	{
		public readonly SoldierType soldier_type;
		public readonly SoldierCategory soldier_category;

		/// <summary>
		/// The link between the two soldier keys: effect rows for a SoldierCategory reach a given
		/// SoldierType only through this row.
		/// </summary>
		public BattleSoldierCategoryMaster(SoldierType soldier_type, SoldierCategory soldier_category)
		{
			this.soldier_type = soldier_type;
			this.soldier_category = soldier_category;
		}
	}

	public class BattleWeaponSiegeMaster : MasterRow<BattleWeaponSiegeMaster>
	{
		public readonly int battle_weapon_siege_m_id;
		public readonly WeaponSiegeCategory weapon_siege_category;
		public readonly int technology_m_id;

		public BattleWeaponSiegeMaster(int battle_weapon_siege_m_id, WeaponSiegeCategory weapon_siege_category, int technology_m_id)
		{
			this.battle_weapon_siege_m_id = battle_weapon_siege_m_id;
			this.weapon_siege_category = weapon_siege_category;
			this.technology_m_id = technology_m_id;
		}
	}

	public class BattleWeaponSiegeGraphicMaster : MasterRow<BattleWeaponSiegeGraphicMaster>
	{
		/// <summary>
		/// Shares battle_weapon_siege_m_id with BattleWeaponSiegeMaster; civilization_m_id then
		/// picks one civilization's graphic for that weapon.
		/// </summary>
		public readonly int battle_weapon_siege_m_id;
		public readonly int civilization_m_id;

		public BattleWeaponSiegeGraphicMaster(int battle_weapon_siege_m_id, int civilization_m_id)
		{
			this.battle_weapon_siege_m_id = battle_weapon_siege_m_id;
			this.civilization_m_id = civilization_m_id;
		}
	}

	public class BattleBuildingMaster : MasterRow<BattleBuildingMaster>
	{
		public readonly int battle_building_m_id;
		public readonly BattleBuildingType building_type;

		public BattleBuildingMaster(int battle_building_m_id, BattleBuildingType building_type)
		{
			this.battle_building_m_id = battle_building_m_id;
			this.building_type = building_type;
		}
	}

	public class BattleBuildingLevelMaster : MasterRow<BattleBuildingLevelMaster>
	{
		public readonly int battle_building_m_id;
		/// <summary>
		/// battle_building_m_id and level together pick a row, so each level can name its own
		/// technology_m_id.
		/// </summary>
		public readonly int level;
		public readonly int technology_m_id;

		public BattleBuildingLevelMaster(int battle_building_m_id, int level, int technology_m_id)
		{
			this.battle_building_m_id = battle_building_m_id;
			this.level = level;
			this.technology_m_id = technology_m_id;
		}
	}

	public class BattleBuildingGraphicMaster : MasterRow<BattleBuildingGraphicMaster>
	{
		public readonly int battle_building_m_id;
		/// <summary>
		/// Keyed like BattleBuildingLevelMaster plus civilization_m_id, so each civilization can
		/// look different at each level.
		/// </summary>
		public readonly int level;
		public readonly int civilization_m_id;

		public BattleBuildingGraphicMaster(int battle_building_m_id, int level, int civilization_m_id)
		{
			this.battle_building_m_id = battle_building_m_id;
			this.level = level;
			this.civilization_m_id = civilization_m_id;
		}
	}

	public class BuildingMaster : MasterRow<BuildingMaster>
	{
		public readonly int building_m_id;
		public readonly BuildingCategory building_category;

		public BuildingMaster(int building_m_id, BuildingCategory building_category)
		{
			this.building_m_id = building_m_id;
			this.building_category = building_category;
		}
	}

	// The level a city building may reach once the technology is unlocked.
	public class BuildingTechnologyMaster : MasterRow<BuildingTechnologyMaster>
	{
		public readonly int technology_m_id;
		public readonly int building_m_id;
		/// <summary>
		/// A cap, not a step: with a limit of 5, the building may reach level 5 once this
		/// technology is unlocked.
		/// </summary>
		public readonly int building_level_limit;

		public BuildingTechnologyMaster(int technology_m_id, int building_m_id, int building_level_limit)
		{
			this.technology_m_id = technology_m_id;
			this.building_m_id = building_m_id;
			this.building_level_limit = building_level_limit;
		}
	}
}
