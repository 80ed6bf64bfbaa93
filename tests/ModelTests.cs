using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataModel;
using UnityEngine;
using Xunit;

public class ModelTests
{
	private static void Start()
	{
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
		Assert.Equal(server.Bundles.Where(b => !b.BeforeStory).Select(b => b.Name), rest);
		Assert.Equal(server.Bundles.Where(b => !b.BeforeStory).Sum(b => b.Size), rest.Sum(n => ResourceManager.SizeProviderFunc(n)));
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
		ResourceManager.DownloadAssetBundles(new[] { "ui-common.unity3d", "missing.unity3d" }, (speed, current, total, files, failed) => calls.Add(new[] { speed, current, total, files, failed }));
		Engine.Run(5f);
		long size = Model.Instance.Server.GetBundleSize("ui-common.unity3d");
		Assert.True(calls.Count > 2);
		Assert.All(calls, c => Assert.Equal(size, c[2]));
		Assert.True(calls[0][1] < size && calls[0][0] > 0);
		Assert.Equal(new[] { size, size, 1, 1 }, calls.Last().Skip(1));
		Assert.Equal(size, new FileInfo(Path.Combine(Caching.cachePath, "ui-common.unity3d")).Length);
		Assert.Equal(new[] { "ui-common.unity3d|frame" }, loaded);
	}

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
}
