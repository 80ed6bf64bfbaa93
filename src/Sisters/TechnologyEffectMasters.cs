/*
 * Row types for a technology's effects, each tied to a technology by technology_m_id. The interior
 * rows hold a per-million rate for a resource's production, or for a soldier category's training
 * cost or time. The strengthen rows hold an ability change for a soldier category, a soldier type,
 * a battle building type or a weapon category. Each concrete class passes itself as the MasterRow
 * type argument, and the two abstract bases hold the fields their subclasses share. All fields are
 * readonly and set once in the constructor.
 */
namespace Sisters
{
	// A per-million rise of one resource's production.
	public class TechnologyInteriorProductionMaster : MasterRow<TechnologyInteriorProductionMaster>
	{
		public readonly int technology_m_id;
		public readonly ResourceType resource_type;
		/// <summary>
		/// Per million: Permillion.ToRate(effect_rate) gives the rate, so 20000 becomes 0.02, a
		/// two-percent rise.
		/// </summary>
		public readonly int effect_rate;

		public TechnologyInteriorProductionMaster(int technology_m_id, ResourceType resource_type, int effect_rate)
		{
			this.technology_m_id = technology_m_id;
			this.resource_type = resource_type;
			this.effect_rate = effect_rate;
		}
	}

	// A per-million cut in training one soldier category: its cost or its time.
	public abstract class TechnologyInteriorSoldierMaster<T> : MasterRow<T>
	{
		public readonly int technology_m_id;
		public readonly SoldierCategory soldier_category;
		/// <summary>
		/// Per million, like the production row: 100000 through Permillion.ToRate is 0.1, a tenth
		/// off the cost or the time.
		/// </summary>
		public readonly int effect_rate;

		protected TechnologyInteriorSoldierMaster(int technology_m_id, SoldierCategory soldier_category, int effect_rate)
		{
			this.technology_m_id = technology_m_id;
			this.soldier_category = soldier_category;
			this.effect_rate = effect_rate;
		}
	}

	/// <summary>
	/// Same fields as the time row. Only the class tells a cost cut from a time cut, so the two are
	/// distinct MasterRow types.
	/// </summary>
	public class TechnologyInteriorSoldierCostMaster : TechnologyInteriorSoldierMaster<TechnologyInteriorSoldierCostMaster>
	{
		public TechnologyInteriorSoldierCostMaster(int technology_m_id, SoldierCategory soldier_category, int effect_rate) : base(technology_m_id, soldier_category, effect_rate)
		{
		}
	}

	public class TechnologyInteriorSoldierTimeMaster : TechnologyInteriorSoldierMaster<TechnologyInteriorSoldierTimeMaster>
	{
		public TechnologyInteriorSoldierTimeMaster(int technology_m_id, SoldierCategory soldier_category, int effect_rate) : base(technology_m_id, soldier_category, effect_rate)
		{
		}
	}

	// A battle strengthening: effect_value is per million when is_rate, else a plain amount.
	public abstract class TechnologyStrengthenMaster<T, TAbility> : MasterRow<T>
	{
		public readonly int technology_m_id;
		/// <summary>
		/// TAbility is the subclass's ability enum. It is SoldierAbilityType for soldier and
		/// soldier-type rows, BattleBuildingAbilityType for building rows and
		/// WeaponSiegeAbilityType for weapon rows.
		/// </summary>
		public readonly TAbility ability_type;
		/// <summary>
		/// With is_rate, 50000 reads as 0.05 through Permillion.ToRate. Without it, the same 50000
		/// is taken as it stands.
		/// </summary>
		public readonly int effect_value;
		public readonly bool is_rate;

		protected TechnologyStrengthenMaster(int technology_m_id, TAbility ability_type, int effect_value, bool is_rate)
		{
			this.technology_m_id = technology_m_id;
			this.ability_type = ability_type;
			this.effect_value = effect_value;
			this.is_rate = is_rate;
		}

		/// <summary>
		/// Gives is_rate, so callers can tell which of the two readings effect_value takes.
		/// </summary>
		public bool IsRateValue { get { return this.is_rate; } }
	}

	public class TechnologyBattleSoldierStrengthenMaster : TechnologyStrengthenMaster<TechnologyBattleSoldierStrengthenMaster, SoldierAbilityType>
	{
		/// <summary>
		/// Targets every soldier of a category, while the type row below targets one SoldierType.
		/// BattleSoldierCategoryMaster relates the two.
		/// </summary>
		public readonly SoldierCategory soldier_category;

		public TechnologyBattleSoldierStrengthenMaster(int technology_m_id, SoldierCategory soldier_category, SoldierAbilityType ability_type, int effect_value, bool is_rate) : base(technology_m_id, ability_type, effect_value, is_rate)
		{
			this.soldier_category = soldier_category;
		}
	}

	public class TechnologyBattleSoldierTypeStrengthenMaster : TechnologyStrengthenMaster<TechnologyBattleSoldierTypeStrengthenMaster, SoldierAbilityType>
	{
		public readonly SoldierType soldier_type;

		public TechnologyBattleSoldierTypeStrengthenMaster(int technology_m_id, SoldierType soldier_type, SoldierAbilityType ability_type, int effect_value, bool is_rate) : base(technology_m_id, ability_type, effect_value, is_rate)
		{
			this.soldier_type = soldier_type;
		}
	}

	public class TechnologyBattleBuildingStrengthenMaster : TechnologyStrengthenMaster<TechnologyBattleBuildingStrengthenMaster, BattleBuildingAbilityType>
	{
		public readonly BattleBuildingType battle_building_type;

		public TechnologyBattleBuildingStrengthenMaster(int technology_m_id, BattleBuildingType battle_building_type, BattleBuildingAbilityType ability_type, int effect_value, bool is_rate) : base(technology_m_id, ability_type, effect_value, is_rate)
		{
			this.battle_building_type = battle_building_type;
		}
	}

	// One weapon category's row; a technology may have several.
	public class TechnologyBattleWeaponStrengthenMaster : TechnologyStrengthenMaster<TechnologyBattleWeaponStrengthenMaster, WeaponSiegeAbilityType>
	{
		/// <summary>
		/// The same enum as BattleWeaponSiegeMaster.weapon_siege_category, so a row names ram or
		/// catapult.
		/// </summary>
		public readonly WeaponSiegeCategory weapon_siege_category;

		public TechnologyBattleWeaponStrengthenMaster(int technology_m_id, WeaponSiegeCategory weapon_siege_category, WeaponSiegeAbilityType ability_type, int effect_value, bool is_rate) : base(technology_m_id, ability_type, effect_value, is_rate)
		{
			this.weapon_siege_category = weapon_siege_category;
		}
	}
}
