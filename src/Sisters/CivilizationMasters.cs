/*
 * Master row types for civilizations, technology tiles and campaign rewards. MasterRow.LoadAll
 * reads each type from the table named after its class and passes the columns, in constructor
 * order, to its one constructor. The repositories then hold the rows in lists or, for rewards, in
 * a dictionary.
 */
using DataModel;

namespace Sisters
{
	/// <summary>
	/// Read from technology_civilization_m: the class name is split before each capital and
	/// lowercased, with _master shortened to _m.
	/// </summary>
	public class TechnologyCivilizationMaster : MasterRow<TechnologyCivilizationMaster>
	{
		public readonly int technology_m_id;
		public readonly int civilization_m_id;

		/// <summary>
		/// Parameter names form the SELECT column list, so renaming one changes the query.
		/// </summary>
		public TechnologyCivilizationMaster(int technology_m_id, int civilization_m_id)
		{
			this.technology_m_id = technology_m_id;
			this.civilization_m_id = civilization_m_id;
		}
	}

	// name and startup_description are dictionary keys.
	public class CivilizationMaster : MasterRow<CivilizationMaster>, ICivilization
	{
		public readonly int civilization_m_id;
		public readonly int sort;
		public readonly string name;
		public readonly string startup_description;
		public readonly string graphic;

		/// <summary>
		/// TechnologyMRepository orders these rows by sort as it loads them.
		/// </summary>
		public CivilizationMaster(int civilization_m_id, int sort, string name, string startup_description, string graphic)
		{
			this.civilization_m_id = civilization_m_id;
			this.sort = sort;
			this.name = name;
			this.startup_description = startup_description;
			this.graphic = graphic;
		}

		/// <summary>
		/// Translated on every read; the fields keep the untranslated keys.
		/// </summary>
		public string Name { get { return Localizer.Translate(this.name); } }
		public string StartupDescription { get { return Localizer.Translate(this.startup_description); } }
		CivilizationMaster ICivilization.CivilizationMaster { get { return this; } }
		public int CivilizationID { get { return this.civilization_m_id; } }
		public string Graphic { get { return this.graphic; } }
	}

	// A cell of a technology tree's grid (x column, y row); technology_m_id is null on an empty cell.
	public class TechnologyTileMeshMaster : MasterRow<TechnologyTileMeshMaster>
	{
		public readonly int category_id;
		public readonly int x;
		public readonly int y;
		public readonly int? technology_m_id;

		/// <summary>
		/// A database null reaches technology_m_id as null; any other value is read as an int.
		/// </summary>
		public TechnologyTileMeshMaster(int category_id, int x, int y, int? technology_m_id)
		{
			this.category_id = category_id;
			this.x = x;
			this.y = y;
			this.technology_m_id = technology_m_id;
		}
	}

	// Clearing the scenario at the difficulty allows the technology to be unlocked.
	public class CampaignRewardMaster : MasterRow<CampaignRewardMaster>
	{
		public readonly int campaign_scenario_id;
		public readonly int difficulty;
		public readonly int technology_m_id;

		/// <summary>
		/// CampaignMRepository keys these rows by technology_m_id with ToDictionary, so two rows
		/// for one technology fail the load.
		/// </summary>
		public CampaignRewardMaster(int campaign_scenario_id, int difficulty, int technology_m_id)
		{
			this.campaign_scenario_id = campaign_scenario_id;
			this.difficulty = difficulty;
			this.technology_m_id = technology_m_id;
		}
	}

	public class WorldMapCampaignScenarioMaster : MasterRow<WorldMapCampaignScenarioMaster>
	{
		public readonly int campaign_scenario_id;

		public WorldMapCampaignScenarioMaster(int campaign_scenario_id)
		{
			this.campaign_scenario_id = campaign_scenario_id;
		}
	}
}
