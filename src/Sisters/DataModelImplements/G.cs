/*
 * Static holder G keeps the master repositories and the player's state services, plus the
 * technology tree, city production and campaign checks that read them. G.LoadMasters builds
 * everything from an open master database and leaves the state empty. Model.Login then fills the
 * services, so members that read the player's state expect both steps to have run.
 */
using System.Collections.Generic;
using System.Linq;
using Daughters;
using DataModel;

namespace Sisters.DataModelImplements
{
	public static class G
	{
		public static UnitMRepository unitMRepos;
		public static BuildingMRepository buildingMRepos;
		public static TechnologyMRepository technologyMRepos;
		public static CampaignMRepository campaignMRepos;
		public static City city;
		public static PlayerCivilization playerCivilization;
		public static CampaignService campaignService;
		public static PlayerService playerService;
		public static ObjectiveService objectiveService;
		public static PersonDataService personDataService;
		public static CommandQueue commandQueue;
		public static readonly UIDicMapping uiDicMapping = new UIDicMapping();

		/// <summary>
		/// Reads city, so it works only after LoadMasters.
		/// </summary>
		public static TechnologyTree technologyTree { get { return city.TechnologyTree; } }

		// Loads the repositories from an open master database and starts the player's services
		// empty; the login fills them.
		public static void LoadMasters(SqliteConnection conn)
		{
			// Repositories are built while the connection is open, and each reads all its tables
			// before its constructor returns.
			unitMRepos = new UnitMRepository(conn);
			buildingMRepos = new BuildingMRepository(conn);
			technologyMRepos = new TechnologyMRepository(conn);
			campaignMRepos = new CampaignMRepository(conn);
			// Each call replaces the services with new empty ones and drops any login state, so
			// Login has to run again after it.
			city = new City();
			playerCivilization = new PlayerCivilization();
			campaignService = new CampaignService();
			playerService = new PlayerService();
			objectiveService = new ObjectiveService();
			personDataService = new PersonDataService();
			commandQueue = new CommandQueue();
		}
	}

	public class TechnologyTree
	{
		public readonly HashSet<int> UnlockedTechnologies = new HashSet<int>();
		/// <summary>
		/// Unlock adds an id to both sets; because they are sets, a repeated unlock changes
		/// nothing.
		/// </summary>
		public readonly HashSet<int> EverUnlockedTechnologies = new HashSet<int>();

		// The points left to spend.
		public int CivilizationPoint { get { return G.playerService.TotalCivilizationPoint - G.playerService.ConsumedCivilizationPoint; } }

		public bool IsUnlockedTechnology(int id) { return this.UnlockedTechnologies.Contains(id); }
		public bool IsEverUnlockedTechnology(int id) { return this.EverUnlockedTechnologies.Contains(id); }
		public ITechnology GetTechnology(int id) { return G.technologyMRepos.GetTechnologyMaster(id); }

		public void Unlock(int id)
		{
			this.UnlockedTechnologies.Add(id);
			this.EverUnlockedTechnologies.Add(id);
		}

		/// <summary>
		/// Goes over every technology master and calls AutoUnlock only on those flagged as age
		/// unlocks whose status is AVAILABLE.
		/// </summary>
		public void AutoUnlockTechnologiesByAge()
		{
			foreach (TechnologyMaster t in G.technologyMRepos.GetTechnologyMasters())
			{
				if (t.IsAgeUnlockTechnology && t.UnlockStatus == TechnologyUnlockStatus.AVAILABLE)
				{
					t.AutoUnlock();
				}
			}
		}
	}

	// A resource's production rate before and after a technology.
	public class CityProductivityChange
	{
		public CityProductivityChange(ResourceType resourceType, double before, double after)
		{
			this.ResourceType = resourceType;
			this.Before = before;
			this.After = after;
		}

		public ResourceType ResourceType { get; private set; }
		public double Before { get; private set; }
		public double After { get; private set; }
	}

	public class City
	{
		public readonly TechnologyTree TechnologyTree = new TechnologyTree();

		/// <summary>
		/// Reads the civilization set by Login, so it is valid only after that.
		/// </summary>
		public int CurrentCivilizationId { get { return G.playerCivilization.CurrentCivilization.CivilizationID; } }

		// Called once t is unlocked: its resource's production rate (1 plus the rises of the unlocked
		// production technologies) before and after it; null when t is no production technology.
		public CityProductivityChange CityUnlockTechnology(ITechnology t)
		{
			// Only interior_production technologies have a production row; any other category, or
			// a missing row, returns null.
			TechnologyInteriorProductionMaster p = t.Category == TechnologyCategory.interior_production ? G.technologyMRepos.GetInteriorProduction(t.TechnologyId) : null;
			if (p == null)
			{
				return null;
			}
			// Sums the rates of every unlocked production technology for the same resource, t
			// included once it is unlocked; before removes t's EffectFactor. Example: unlocked
			// rates 0.1 and 0.2 give 1.3 after, and with an EffectFactor of 0.2 they give 1.1
			// before.
			double rate = 1d + G.technologyMRepos.GetInteriorProductions()
				.Where(m => m.resource_type == p.resource_type && this.TechnologyTree.IsUnlockedTechnology(m.technology_m_id))
				.Sum(m => Permillion.ToRate(m.effect_rate));
			return new CityProductivityChange(p.resource_type, rate - t.EffectFactor, rate);
		}
	}

	public class PlayerCivilization
	{
		public Civilization CurrentCivilization { get; set; }
		public int MaxAge { get; set; }
	}

	public class CampaignService
	{
		// Scenario id to the highest difficulty the player has cleared it at.
		public readonly Dictionary<int, int> ClearedDifficulties = new Dictionary<int, int>();

		public Dictionary<int, CampaignRewardMaster> CampaignTechCondition { get { return G.campaignMRepos.TechnologyRewards; } }

		// True when the technology has no campaign condition or its campaign is cleared at its difficulty.
		public bool IsCampaignClearedForTechnology(int id)
		{
			CampaignRewardMaster m;
			int cleared;
			// && binds tighter than ||, so with no reward row the answer is true; otherwise the
			// scenario must be cleared at a difficulty at least the required one. Example: when
			// difficulty 2 is needed, cleared at 1 gives false, cleared at 3 gives true, and never
			// cleared gives false.
			return !this.CampaignTechCondition.TryGetValue(id, out m) || this.ClearedDifficulties.TryGetValue(m.campaign_scenario_id, out cleared) && cleared >= m.difficulty;
		}
	}

	public class PlayerService
	{
		public bool IsTutorialClear { get; set; }
		public int TotalCivilizationPoint { get; set; }
		public int ConsumedCivilizationPoint { get; set; }
	}

	public class ObjectiveService
	{
		public readonly Dictionary<ObjectiveGroup, int> Criteria = new Dictionary<ObjectiveGroup, int>();
		public readonly List<int> UnlockedTechnologyObjectives = new List<int>();

		public void UpdateObjectiveCriteriaIncr(ObjectiveGroup group, int count)
		{
			int n;
			// TryGetValue leaves n at 0 for a new group, so the first call stores count; adding 2
			// then 3 gives 5.
			this.Criteria.TryGetValue(group, out n);
			this.Criteria[group] = n + count;
		}

		public void SetSpecificTechnologyUnlockObjective(int technologyId)
		{
			// Appends without checking, so an id can be listed more than once.
			this.UnlockedTechnologyObjectives.Add(technologyId);
		}
	}

	public class PersonDataService
	{
		public TechnologyTutorialProgress TechnologyTutorialProgress { get; set; }
	}

	public class UnlockTechnologyCommand
	{
		public UnlockTechnologyCommand(int technologyId, int cost, CityProductivityChange change)
		{
			this.TechnologyId = technologyId;
			this.Cost = cost;
			this.Change = change;
		}

		public int TechnologyId { get; private set; }
		public int Cost { get; private set; }
		public CityProductivityChange Change { get; private set; }
	}

	// The commands waiting to be sent to the server, oldest first.
	public class CommandQueue
	{
		/// <summary>
		/// Holds commands as object; UnlockTechnology appends an UnlockTechnologyCommand at the
		/// end.
		/// </summary>
		public readonly List<object> Commands = new List<object>();

		public void UnlockTechnology(int technologyId, int cost, CityProductivityChange change)
		{
			this.Commands.Add(new UnlockTechnologyCommand(technologyId, cost, change));
		}
	}

	public class UIDicMapping
	{
		public string Get(string key)
		{
			// Looks the key up through DMUtility on every call.
			return DMUtility.GetDicMappedString(key);
		}
	}
}
