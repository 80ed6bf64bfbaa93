using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataModel;
using Sisters;
using Sisters.DataModelImplements;
using UnityEngine;

/// <summary>The master database file on the device.</summary>
public static class LoadDB
{
	public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "master.db"); } }
}

/// <summary>The game's data and its connection to the server.</summary>
public class Model
{
	public static readonly Model Instance = new Model();

	public readonly TutorialModel TutorialModel = new TutorialModel();
	public readonly PreDataModel PreDataModel = new PreDataModel();
	public readonly ModelServices D = new ModelServices();

	public GameServer.Server Server { get; private set; }

	private List<string> soundBankNames;

	public void InitConnection()
	{
		this.Server = new GameServer.Server();
	}

	/// <summary>
	/// Fetches the master database when the device's version differs from the server's or the file
	/// is missing, then loads the master repositories from it.
	/// </summary>
	public void PrepareMasterData(Action callback)
	{
		int version = this.Server.MasterVersion;
		if (DeviceInfo.Instance.MasterVersion != version || !File.Exists(LoadDB.FilePath))
		{
			// Pooled connections would still read a replaced file.
			Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
			File.WriteAllBytes(LoadDB.FilePath, this.Server.GetMasterDatabase());
			DeviceInfo.Instance.MasterVersion = version;
		}
		using (var conn = new SqliteConnection(LoadDB.FilePath))
		{
			G.LoadMasters(conn);
		}
		callback();
	}

	/// <summary>Downloads the missing bundles needed before the story screen, then calls back.</summary>
	public void PreDownloadAssetBundles(Action callback)
	{
		var names = ResourceManager.CleanupDownloadList(this.Server.Bundles.Where(b => b.BeforeStory).Select(b => b.Name));
		ResourceManager.DownloadAssetBundles(names, (speed, current, total, done, failed) =>
		{
			if (done + failed == names.Count)
			{
				callback();
			}
		});
	}

	/// <summary>Logs the saved person in and fills the player's services with the state the server keeps.</summary>
	public void Login(Action callback, bool isStartup)
	{
		GameServer.Person person = this.Server.Login(DeviceInfo.Instance.PersonId);
		G.playerCivilization.CurrentCivilization = new Civilization(G.technologyMRepos.GetCivilizationMaster(person.CivilizationId), person.Age);
		G.playerCivilization.MaxAge = person.MaxAge;
		G.playerService.IsTutorialClear = person.IsTutorialClear;
		G.playerService.TotalCivilizationPoint = person.CivilizationPoint;
		G.playerService.ConsumedCivilizationPoint = person.ConsumedCivilizationPoint;
		person.UnlockedTechnologies.ForEach(G.city.TechnologyTree.Unlock);
		foreach (var cleared in person.ClearedCampaigns)
		{
			G.campaignService.ClearedDifficulties[cleared.Key] = cleared.Value;
		}
		G.personDataService.TechnologyTutorialProgress = (TechnologyTutorialProgress)Enum.Parse(typeof(TechnologyTutorialProgress), person.TechnologyTutorialProgress);
		this.D.DataLinkService.LinkedServices = person.LinkedServices.Select(s => (DataLinkServiceType)Enum.Parse(typeof(DataLinkServiceType), s)).ToList();
		callback();
	}

	/// <summary>
	/// The sound banks to load (Jackpot.Wwise.Sound.BankListResoponseDelegate): the cached .bnk
	/// bundles, listed once until ResetSoundBankNameCache.
	/// </summary>
	public IEnumerable<string> GetSoundBankNames()
	{
		if (this.soundBankNames == null)
		{
			this.soundBankNames = Directory.Exists(Caching.cachePath) ? Directory.GetFiles(Caching.cachePath, "*.bnk").Select(Path.GetFileName).OrderBy(n => n).ToList() : new List<string>();
		}
		return this.soundBankNames;
	}

	public void ResetSoundBankNameCache()
	{
		this.soundBankNames = null;
	}
}

public class ModelServices
{
	public readonly TextService TextService = new TextService();
	public readonly DataLinkService DataLinkService = new DataLinkService();
	public readonly BattleService BattleService = new BattleService();
	public readonly Constant Constant = new Constant();
	public readonly SnsPostService SnsPostService = new SnsPostService();

	public City City { get { return G.city; } }
}

public class Constant
{
	/// <summary>Seconds each civilization stays on the download story screen.</summary>
	public readonly float CIVILIZATION_DISPLAY_TIME = 5f;
}

public class DataLinkService
{
	/// <summary>The services the logged-in player's data is linked with.</summary>
	public List<DataLinkServiceType> LinkedServices = new List<DataLinkServiceType>();

	public bool IsPersonDataLinked(DataLinkServiceType type)
	{
		return this.LinkedServices.Contains(type);
	}
}

public class BattleService
{
	/// <summary>Asks the server whether the player left a battle unfinished and calls back with the answer.</summary>
	public void CallRestoreBattle(Action<bool> callback)
	{
		callback(Model.Instance.Server.HasInterruptedBattle(DeviceInfo.Instance.PersonId));
	}
}

/// <summary>What a new player chooses before registering.</summary>
public class PreDataModel
{
	public string Name { get; private set; }

	/// <summary>The civilizations of the master database, in their sort order.</summary>
	public List<ICivilization> GetInitCivilizationList(bool isStartup)
	{
		return G.technologyMRepos.GetCivilizationMaster().Cast<ICivilization>().ToList();
	}

	public void SetName(string name)
	{
		this.Name = name;
	}
}
