/*
 * Master repositories: each constructor reads its master tables through MasterRow.LoadAll into
 * in-memory lists, and the getters search those lists. G.LoadMasters creates all four while the
 * database connection is open, and the lookups do not touch the database again. Single-row getters
 * return the first match in table order or null, and list getters filter by technology id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;

namespace Sisters.DataModelImplements
{
	// Master tables read once into memory, one list per row type.
	public abstract class MasterRepository
	{
		/// <summary>
		/// One list per row type, keyed by the type; loading the same type again replaces its list.
		/// </summary>
		private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

		/// <summary>
		/// ToList forces LoadAll's lazy read now, while the connection is still open; without it
		/// the rows would be read after the caller's using block closes the connection.
		/// </summary>
		protected void Load<T>(IEnumerable<T> rows) { this.tables[typeof(T)] = rows.ToList(); }
		/// <summary>
		/// Throws KeyNotFoundException for a type never loaded, such as CampaignRewardMaster, which
		/// CampaignMRepository keeps only in its dictionary.
		/// </summary>
		protected List<T> All<T>() { return (List<T>)this.tables[typeof(T)]; }
		/// <summary>
		/// Linear scan on each call; with no match it returns default, which is null for these row
		/// classes.
		/// </summary>
		protected T One<T>(Func<T, bool> match) { return this.All<T>().FirstOrDefault(match); }
	}

	public class UnitMRepository : MasterRepository
	{
		public UnitMRepository(SqliteConnection conn)
		{
			// Seven battle tables; order doesn't matter since each type has its own list.
			this.Load(BattleSoldierMaster.LoadAll(conn));
			this.Load(BattleSoldierCategoryMaster.LoadAll(conn));
			this.Load(BattleWeaponSiegeMaster.LoadAll(conn));
			this.Load(BattleWeaponSiegeGraphicMaster.LoadAll(conn));
			this.Load(BattleBuildingMaster.LoadAll(conn));
			this.Load(BattleBuildingLevelMaster.LoadAll(conn));
			this.Load(BattleBuildingGraphicMaster.LoadAll(conn));
		}

		/// <summary>
		/// Soldier, siege and building-level rows are found by technology id, so each technology
		/// maps to the first matching row.
		/// </summary>
		public BattleSoldierMaster GetBattleSoldierMasterByTechnology(int id) { return this.One<BattleSoldierMaster>(m => m.technology_m_id == id); }
		public BattleSoldierCategoryMaster GetBattleSoldierCategoryMaster(SoldierType type) { return this.One<BattleSoldierCategoryMaster>(m => m.soldier_type == type); }
		public BattleWeaponSiegeMaster GetWeaponSiegeMasterByTechnology(int id) { return this.One<BattleWeaponSiegeMaster>(m => m.technology_m_id == id); }
		public BattleWeaponSiegeGraphicMaster GetWeaponSiegeGraphicMaster(int weaponId, int civilizationId) { return this.One<BattleWeaponSiegeGraphicMaster>(m => m.battle_weapon_siege_m_id == weaponId && m.civilization_m_id == civilizationId); }
		public BattleBuildingMaster GetBattleBuildingMaster(int buildingId) { return this.One<BattleBuildingMaster>(m => m.battle_building_m_id == buildingId); }
		public BattleBuildingLevelMaster GetBattleBuildingLevelMaster(int id) { return this.One<BattleBuildingLevelMaster>(m => m.technology_m_id == id); }

		public BattleBuildingGraphicMaster GetBattleBuildingGraphicMaster(int buildingId, int level, int civilizationId)
		{
			// Graphics depend on building, level and civilization together; a combination absent
			// from the table returns null.
			return this.One<BattleBuildingGraphicMaster>(m => m.battle_building_m_id == buildingId && m.level == level && m.civilization_m_id == civilizationId);
		}
	}

	public class BuildingMRepository : MasterRepository
	{
		public BuildingMRepository(SqliteConnection conn)
		{
			this.Load(BuildingMaster.LoadAll(conn));
			this.Load(BuildingTechnologyMaster.LoadAll(conn));
		}

		public BuildingTechnologyMaster GetBuildingTechnology(int id) { return this.One<BuildingTechnologyMaster>(m => m.technology_m_id == id); }
		/// <summary>
		/// Matches building_m_id in BuildingMaster rows.
		/// </summary>
		public BuildingMaster GetBuildingClassMaster(int buildingId) { return this.One<BuildingMaster>(m => m.building_m_id == buildingId); }
	}

	public class TechnologyMRepository : MasterRepository
	{
		public TechnologyMRepository(SqliteConnection conn)
		{
			this.Load(TechnologyMaster.LoadAll(conn));
			this.Load(TechnologyPreconditionMaster.LoadAll(conn));
			this.Load(TechnologyRecommendMaster.LoadAll(conn));
			this.Load(TechnologyCivilizationMaster.LoadAll(conn));
			// Sorted at load so GetCivilizationMaster() and the new-player civilization list come
			// out in sort order; OrderBy is stable, so equal sort values keep table order.
			this.Load(CivilizationMaster.LoadAll(conn).OrderBy(m => m.sort));
			this.Load(TechnologyTileMeshMaster.LoadAll(conn));
			this.Load(TechnologyInteriorProductionMaster.LoadAll(conn));
			this.Load(TechnologyInteriorSoldierCostMaster.LoadAll(conn));
			this.Load(TechnologyInteriorSoldierTimeMaster.LoadAll(conn));
			this.Load(TechnologyBattleSoldierStrengthenMaster.LoadAll(conn));
			this.Load(TechnologyBattleSoldierTypeStrengthenMaster.LoadAll(conn));
			this.Load(TechnologyBattleBuildingStrengthenMaster.LoadAll(conn));
			this.Load(TechnologyBattleWeaponStrengthenMaster.LoadAll(conn));
		}

		public List<TechnologyMaster> GetTechnologyMasters() { return this.All<TechnologyMaster>(); }
		public TechnologyMaster GetTechnologyMaster(int id) { return this.One<TechnologyMaster>(m => m.technology_m_id == id); }
		/// <summary>
		/// Returns the stored list itself; callers such as City.CityUnlockTechnology filter it
		/// themselves.
		/// </summary>
		public List<TechnologyInteriorProductionMaster> GetInteriorProductions() { return this.All<TechnologyInteriorProductionMaster>(); }
		public TechnologyInteriorProductionMaster GetInteriorProduction(int id) { return this.One<TechnologyInteriorProductionMaster>(m => m.technology_m_id == id); }
		public TechnologyInteriorSoldierCostMaster GetInteriorSoldierCost(int id) { return this.One<TechnologyInteriorSoldierCostMaster>(m => m.technology_m_id == id); }
		public TechnologyInteriorSoldierTimeMaster GetInteriorSoldierTime(int id) { return this.One<TechnologyInteriorSoldierTimeMaster>(m => m.technology_m_id == id); }
		public TechnologyBattleSoldierStrengthenMaster GetSoldierStrengthen(int id) { return this.One<TechnologyBattleSoldierStrengthenMaster>(m => m.technology_m_id == id); }
		public TechnologyBattleSoldierTypeStrengthenMaster GetSoldierTypeStrengthen(int id) { return this.One<TechnologyBattleSoldierTypeStrengthenMaster>(m => m.technology_m_id == id); }
		public TechnologyBattleBuildingStrengthenMaster GetBattleBuildingStrengthen(int id) { return this.One<TechnologyBattleBuildingStrengthenMaster>(m => m.technology_m_id == id); }
		/// <summary>
		/// Where is lazy, so these filters run again each time the result is enumerated.
		/// </summary>
		public IEnumerable<TechnologyBattleWeaponStrengthenMaster> GetWeaponStrengthen(int id) { return this.All<TechnologyBattleWeaponStrengthenMaster>().Where(m => m.technology_m_id == id); }
		public IEnumerable<TechnologyPreconditionMaster> GetTechnologyPreconditionMasterList(int id) { return this.All<TechnologyPreconditionMaster>().Where(m => m.technology_m_id == id); }
		public IEnumerable<TechnologyCivilizationMaster> GetTechnologyCivilizationMasterList(int id) { return this.All<TechnologyCivilizationMaster>().Where(m => m.technology_m_id == id); }
		/// <summary>
		/// Filters by technology first, then takes the first row for the civilization, or null.
		/// </summary>
		public TechnologyCivilizationMaster GetTechnologyCivilizationMaster(int id, int civilizationId) { return this.GetTechnologyCivilizationMasterList(id).FirstOrDefault(m => m.civilization_m_id == civilizationId); }
		public TechnologyRecommendMaster GetTechnologyRecommendMaster(int id, int civilizationId) { return this.One<TechnologyRecommendMaster>(m => m.technology_m_id == id && m.civilization_m_id == civilizationId); }
		// Every civilization, in sort order.
		public List<CivilizationMaster> GetCivilizationMaster() { return this.All<CivilizationMaster>(); }
		public CivilizationMaster GetCivilizationMaster(int civilizationId) { return this.One<CivilizationMaster>(m => m.civilization_m_id == civilizationId); }
		/// <summary>
		/// A null technology_m_id on an empty cell never equals an int, so only filled cells match.
		/// </summary>
		public TechnologyTileMeshMaster GetTechnologyTileMeshMasterByTechnologyId(int id) { return this.One<TechnologyTileMeshMaster>(m => m.technology_m_id == id); }
		/// <summary>
		/// Returns the cell even when it is empty; check its technology_m_id for null.
		/// </summary>
		public TechnologyTileMeshMaster GetTechnologyTileMeshMasterByXY(int categoryId, int x, int y) { return this.One<TechnologyTileMeshMaster>(m => m.category_id == categoryId && m.x == x && m.y == y); }
	}

	public class CampaignMRepository : MasterRepository
	{
		// Technology id to the campaign that has to be cleared for it.
		public readonly Dictionary<int, CampaignRewardMaster> TechnologyRewards;

		public CampaignMRepository(SqliteConnection conn)
		{
			this.Load(WorldMapCampaignScenarioMaster.LoadAll(conn));
			// ToDictionary throws on a repeated technology_m_id, so each technology can need at
			// most one campaign reward; this table is never put in the per-type lists.
			this.TechnologyRewards = CampaignRewardMaster.LoadAll(conn).ToDictionary(m => m.technology_m_id);
		}

		/// <summary>
		/// First scenario row with the id, or null.
		/// </summary>
		public WorldMapCampaignScenarioMaster GetWorldMapCampaignScenarioMaster(int id) { return this.One<WorldMapCampaignScenarioMaster>(m => m.campaign_scenario_id == id); }
	}
}
