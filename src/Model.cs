using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataModel;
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
	public readonly Constant Constant = new Constant();
}

public class Constant
{
	/// <summary>Seconds each civilization stays on the download story screen.</summary>
	public readonly float CIVILIZATION_DISPLAY_TIME = 5f;
}

/// <summary>What a new player chooses before registering.</summary>
public class PreDataModel
{
	public string Name { get; private set; }

	public void SetName(string name)
	{
		this.Name = name;
	}
}
