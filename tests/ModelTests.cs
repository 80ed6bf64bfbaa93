/*
 * Tests the data model's start-up work against Model.Instance and its Server: bundle pre-download
 * and download with progress, naming checks, text chunking, master-data fetching and login. Start
 * gives each test a fresh data folder through GAME_DATA_DIR, then resets the engine, formats the
 * resource filesystem, clears the bundle file list and connects, so no cache, saved value or
 * master-data file carries over. Asynchronous work advances with Engine.Run, after which callbacks
 * and files are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daughters;
using DataModel;
using Sisters.DataModelImplements;
using UnityEngine;
using Xunit;

public class ModelTests
{
	private static void Start()
	{
		// A new GUID folder per call; persistentDataPath reads this variable on every access, so
		// the change takes effect at once.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "model-tests-" + Guid.NewGuid().ToString("N")));
		Engine.Reset();
		ResourceManager.FormatFilesystem();
		BundleUrlManager.SetFileList(null);
		Model.Instance.InitConnection();
	}

	[Fact]
	public void PreDownloadCachesTheStoryBundlesAndLeavesTheRestInThePlan()
	{
		Start();
		bool done = false;
		Model.Instance.PreDownloadAssetBundles(() => done = true);
		Engine.Run(5f);
		Assert.True(done);
		var server = Model.Instance.Server;
		var rest = ResourceManager.CleanupDownloadList(BundleUrlManager.GetFileList());
		// Bundles not flagged BeforeStory stay in the download list, with the same names in order
		// and the same total size.
		Assert.Equal(server.Bundles.Where(b => !b.BeforeStory).Select(b => b.Name), rest);
		Assert.Equal(server.Bundles.Where(b => !b.BeforeStory).Sum(b => b.Size), rest.Sum(n => ResourceManager.SizeProviderFunc(n)));
		// A texture from an already downloaded bundle loads; one from ui-common, which is left to
		// download, does not.
		Assert.NotNull(ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-war"));
		Assert.Null(ResourceManager.Get<Texture2D>("ui-common.unity3d|frame"));
	}

	[Fact]
	public void DownloadReportsProgressIntoTheCacheAndCountsUnknownFilesAsFailed()
	{
		Start();
		var calls = new List<long[]>();
		var loaded = new List<string>();
		ResourceManager.AddLoadRequest<Texture2D>("ui-common.unity3d|frame", PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (t, name) => loaded.Add(name));
		// The callback receives speed, current, total, files and failed; missing.unity3d is a name
		// the server does not know.
		ResourceManager.DownloadAssetBundles(new[] { "ui-common.unity3d", "missing.unity3d" }, (speed, current, total, files, failed) => calls.Add(new[] { speed, current, total, files, failed }));
		Engine.Run(5f);
		long size = Model.Instance.Server.GetBundleSize("ui-common.unity3d");
		Assert.True(calls.Count > 2);
		// The total is ui-common's size alone. The first report is partial with a positive speed,
		// and the last is complete with one file done and one failed; the cached file has the full
		// size and the queued texture request is answered.
		Assert.All(calls, c => Assert.Equal(size, c[2]));
		Assert.True(calls[0][1] < size && calls[0][0] > 0);
		Assert.Equal(new[] { size, size, 1, 1 }, calls.Last().Skip(1));
		Assert.Equal(size, new FileInfo(Path.Combine(Caching.cachePath, "ui-common.unity3d")).Length);
		Assert.Equal(new[] { "ui-common.unity3d|frame" }, loaded);
	}

	/// <summary>
	/// Text is trimmed first, and blank text is SHORT. A listed word is found regardless of case
	/// and reported in lowercase; several are joined with commas.
	/// </summary>
	[Theory]
	[InlineData("   ", "", TextStatus.SHORT, "")]
	[InlineData(" Alice ", "Alice", TextStatus.OK, "")]
	[InlineData("KingIDIOT", "KingIDIOT", TextStatus.NGWORD, "idiot")]
	[InlineData("stupid jerk", "stupid jerk", TextStatus.NGWORD, "stupid,jerk")]
	public void NamingCheck(string text, string finalText, TextStatus status, string ngWords)
	{
		var result = Model.Instance.D.TextService.GetNamingStatus(text);
		Assert.Equal(finalText, result.FinalText);
		Assert.Equal(status, result.Status);
		Assert.Equal(ngWords, result.IncludedNgWord);
	}

	/// <summary>
	/// aaaa\nbb is exactly 7, so cc starts a new chunk; abcdefgh, longer than 5, stays whole rather
	/// than being cut; text within the size is one chunk.
	/// </summary>
	[Theory]
	[InlineData("aaaa\nbb\ncc", 7, "aaaa\nbb|cc")]
	[InlineData("abcdefgh\nxy\nz", 5, "abcdefgh|xy\nz")]
	[InlineData("a\nb", 10, "a\nb")]
	public void LongTextIsChunkedAtTheSeparator(string text, int size, string chunks)
	{
		Assert.Equal(chunks.Split('|'), DMUtility.SplitLongTextIntoChunks(text, size, '\n'));
	}

	[Fact]
	public void MasterDataIsFetchedOnlyWhenTheVersionDiffersOrTheFileIsMissing()
	{
		Start();
		var old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// Backdates the master file, prepares master data and reports whether the file was
		// rewritten; the callback must run exactly once, and the device's version must end equal
		// to the server's.
		Func<bool> fetched = () =>
		{
			if (File.Exists(LoadDB.FilePath))
			{
				File.SetLastWriteTimeUtc(LoadDB.FilePath, old);
			}
			int calls = 0;
			Model.Instance.PrepareMasterData(() => calls++);
			Assert.Equal(1, calls);
			Assert.Equal(Model.Instance.Server.MasterVersion, DeviceInfo.Instance.MasterVersion);
			return File.GetLastWriteTimeUtc(LoadDB.FilePath) != old;
		};
		// Fetched while the file is missing, skipped once the version matches, and fetched again
		// when the saved version differs or the file is deleted.
		Assert.True(fetched());
		Assert.False(fetched());
		DeviceInfo.Instance.MasterVersion = -1;
		Assert.True(fetched());
		File.Delete(LoadDB.FilePath);
		Assert.True(fetched());
		Assert.Equal(new[] { "Greece", "Egypt", "Rome", "China" }, Model.Instance.PreDataModel.GetInitCivilizationList(true).Select(c => c.CivilizationMaster.Name));
		// Each shipped technology is the first and only level of its line.
		Assert.All(new[] { 1, 2, 3, 4 }, id => Assert.Same(G.technologyMRepos.GetTechnologyMaster(id), G.technologyMRepos.GetTechnologyMaster(id).TechnologyListLVDown().Single()));
	}

	[Theory]
	[InlineData(1001, "Egypt", 100, true, false, false)]
	[InlineData(1002, "Rome", 120, false, true, true)]
	public void LoginFillsThePlayerServices(int personId, string civilization, int points, bool linked, bool restore, bool ageTwoUnlocked)
	{
		Start();
		// The saved PersonId chooses which player the login loads, so each row expects that
		// player's civilization, points, link and restore state.
		PlayerPrefs.SetString("PersonId", personId.ToString());
		Model.Instance.PrepareMasterData(() => { });
		bool loggedIn = false;
		bool? interrupted = null;
		Model.Instance.Login(() => loggedIn = true, true);
		Model.Instance.D.BattleService.CallRestoreBattle(r => interrupted = r);
		// Unlocks by age, so only the second row expects technology 3 to be unlocked.
		Model.Instance.D.City.TechnologyTree.AutoUnlockTechnologiesByAge();
		Assert.True(loggedIn);
		Assert.Equal(civilization, G.playerCivilization.CurrentCivilization.CivilizationMaster.Name);
		Assert.Equal(points, G.technologyTree.CivilizationPoint);
		Assert.True(G.technologyTree.IsUnlockedTechnology(1) && G.technologyTree.IsUnlockedTechnology(2));
		Assert.Equal(ageTwoUnlocked, G.technologyTree.IsUnlockedTechnology(3));
		Assert.Equal(linked, Model.Instance.D.DataLinkService.IsPersonDataLinked(DataLinkServiceType.google_play));
		Assert.Equal(restore, interrupted);
	}
}
