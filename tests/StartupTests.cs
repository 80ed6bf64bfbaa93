/*
 * Drives the whole start-up flow through the Game component and the screens it shows. Boot gives
 * each test a fresh data directory, a formatted file system, optional cached bundle files and a
 * prefs.txt, then runs three seconds so the title is up. Click calls a public method by name on
 * the current top screen and then lets a second pass, so each step acts on whatever screen the
 * previous step left on top. Dispose resets the static Platform flags and the quit request that
 * some tests change.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests : IDisposable
{
	public void Dispose()
	{
		Platform.Android = false;
		Platform.Emulator = false;
		Platform.UsbDebuggable = false;
		Platform.DiskFreeSpace = null;
		Application.isQuitRequested = false;
	}

	private static UISceneManager Manager { get { return UISceneManager.Instance; } }
	private static UISceneNode Top { get { return Manager.Top; } }

	private static void Boot(string prefs = "", params string[] cached)
	{
		Engine.Reset();
		var dir = Path.Combine(Path.GetTempPath(), "startup-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		ResourceManager.FormatFilesystem();
		Model.Instance.ResetSoundBankNameCache();
		Directory.CreateDirectory(Caching.cachePath);
		// Each name becomes an empty file in the cache folder, so that bundle counts as cached at
		// start-up.
		Array.ForEach(cached, b => File.WriteAllText(Path.Combine(Caching.cachePath, b), ""));
		File.WriteAllText(Path.Combine(dir, "prefs.txt"), prefs);
		new GameObject("Game").AddComponent<Game>();
		Engine.Run(3f);
	}

	private static void Click(string method, params object[] args)
	{
		Top.GetType().GetMethod(method).Invoke(Top, args);
		Engine.Run(1f);
	}

	private static string Label(UISceneNode screen, string name)
	{
		// Searches inactive children as well and takes the first label with that name; First
		// throws if none matches.
		return screen.GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text;
	}

	private static void Download()
	{
		var title = (Title)Top;
		title.OnClickScreen();
		title.OnClickScreen(); // a second tap while the first runs does nothing
		Engine.Run(1f);
		// The tap brings up a dialog over OpeningTop and Title. Accepting it places
		// LoadingStoryScreen third in the stack, and the next first-button click moves past it.
		Assert.Equal(new[] { "OpeningTop", "Title", "UICommonDialog" }, Manager.Screens.Select(s => s.Name));
		Click("OnClickButton", 0);
		Engine.Run(5f);
		Assert.IsType<LoadingStoryScreen>(Manager.Screens[2]);
		Click("OnClickButton", 0);
	}

	[Fact]
	public void NewPlayerDownloadsAgreesToTermsAndEntersBattle()
	{
		Boot();
		Assert.Equal("Title", Top.Name);
		Download();
		var terms = Assert.IsType<TermsCtrl>(Top);
		var dictionary = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "dictionary.tsv"));
		string[] tabs = { "OnTermsClicked", "OnPrivacyClicked", "OnTrade1Clicked", "OnTrade2Clicked" };
		for (int i = 0; i < tabs.Length; i++)
		{
			Click(tabs[i]);
			var cells = terms.GetComponentInChildren<UIJITContent>().GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
			// Each tab's text is split over several labels of at most 1000 characters. Joined with
			// newlines, they equal that tab's dictionary row once its \n escapes become line
			// breaks.
			Assert.True(cells.Length > 1 && cells.All(c => c.Length <= 1000));
			var text = dictionary.Single(l => l.StartsWith("TERMS_OF_USE_MAIN_TAB_" + (i + 1) + "_DES_GP\t")).Split('\t')[1];
			Assert.Equal(text.Replace("\\n", "\n"), string.Join("\n", cells));
		}
		// Disagree and the back key ask for agreement and stay on the terms.
		foreach (Action refuse in new Action[] { () => Click("OnDisagreeClicked"), () => terms.OnBackKey() })
		{
			refuse();
			Assert.Equal("You need to agree to the terms of use to play.", Label(Top, "message"));
			Click("OnClickButton", 0);
			// Closing the prompt returns to the same terms screen instance.
			Assert.Same(terms, Top);
		}
		Click("OnAgreeClicked");
		// Agreeing moves to the battle scene with the tutorial at BattleTutorial.
		Assert.Equal(SceneName.Battle, Game.Instance.Scene);
		Assert.Equal(TutorialModel.ProgressEnum.BattleTutorial, Model.Instance.TutorialModel.Progress);
	}

	[Theory]
	[InlineData(1001, SceneName.Home)]
	[InlineData(1002, SceneName.Opening)]
	public void SavedPersonLogsInToHomeOrTheRestartDialog(int person, SceneName scene)
	{
		Boot("PersonId=" + person);
		Download();
		Assert.Equal(scene, Game.Instance.Scene);
		// Person 1001 reaches Home with the stack emptied, while 1002 stays in Opening with two
		// screens left.
		Assert.Equal(scene == SceneName.Home ? 0 : 2, Manager.Screens.Count);
	}

	[Fact]
	public void AFontBundleTheServerLacksStillLetsTheStartGoOn()
	{
		Boot();
		// Removing the font bundle from the server list after boot still lets Download reach the
		// terms screen.
		Model.Instance.Server.Bundles.RemoveAll(b => b.Name == "font-localization.unity3d");
		Download();
		Assert.IsType<TermsCtrl>(Top);
	}

	[Theory]
	[InlineData("en", false)]
	[InlineData("zht", true)]
	public void TheTitleShowsTheExtraLogoOnlyInTraditionalChinese(string language, bool shown)
	{
		Boot("LanguageCode=" + language);
		Assert.Equal(shown, Top.transform.Find("logoPlus").gameObject.activeSelf);
	}

	[Fact]
	public void AChosenGraphicsQualityIsKeptForTheNextStart()
	{
		Boot();
		Click("OnClickGraphicsQualitySetting");
		Click("OnClickButton", 0);
		QualitySettings.SetQualityLevel(2); // a new process starts at the engine's level
		AppRestart.AppRestarter.Restart();
		Engine.Run(3f);
		Click("OnClickGraphicsQualitySetting");
		// Button 0 picks Low, quality level 0. After the restart it is marked current and applied
		// again, even though the level was changed to 2 before the restart.
		Assert.Equal("Low (current)", Label(Top, "level0"));
		Top.OnBackKey();
		Assert.Equal("Title", Top.Name);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void TitleShowsItsLabelsAndBgmAndQuitsOnAndroidsBackKey()
	{
		Boot();
		Assert.Equal(new[] { "(C) The game's makers. All rights reserved.", "Clear cache", "Play_BGM_TITLE" }, new[] { Label(Top, "copyRight"), Label(Top, "cacheClear"), Jackpot.Wwise.Sound.Instance.PlayingBGM });
		// Off Android, the back key on the title does nothing; on Android it requests a quit.
		Top.OnBackKey();
		Assert.False(Application.isQuitRequested);
		Platform.Android = true;
		Top.OnBackKey();
		Assert.True(Application.isQuitRequested);
	}

	[Theory]
	[InlineData(true, "The game cannot run on an emulator.")]
	[InlineData(false, "Please turn off USB debugging to play. The game will close.")]
	public void AnEmulatorOrUsbDebuggingShowsADialogWhoseCloseQuits(bool emulator, string text)
	{
		// Both flags are set before Boot, and the dialog is already on top when Boot returns.
		Platform.Emulator = emulator;
		Platform.UsbDebuggable = !emulator;
		Boot();
		Assert.Equal(new[] { text, "Close" }, new[] { Label(Top, "message"), Label(Top, "button0") });
		Assert.False(Application.isQuitRequested);
		Click("OnClickButton", 0);
		Assert.True(Application.isQuitRequested);
	}

	[Fact]
	public void TooLittleSpaceAsksForTheShortfallAndReboots()
	{
		// 2 MB free against the 4.5 MB of the five bundles not cached.
		Boot("", "ui-common.unity3d");
		// 2048 is the 2 MB above; the 2.5 MB shortfall is shown rounded up to 3 MB, and the
		// dialog's button reboots into a new Game.
		Platform.DiskFreeSpace = 2048;
		Click("OnClickScreen");
		Assert.Equal("Not enough free space. Please free 3 MB and try again.", Label(Top, "message"));
		var game = Game.Instance;
		Click("OnClickButton", 0);
		Assert.NotSame(game, Game.Instance);
	}

	[Fact]
	public void CacheClearAsksThenClearsAndReboots()
	{
		Boot("MasterVersion=1", "ui-common.unity3d", "sound-common.bnk");
		Click("OnClickCacheClear");
		// Button 0 cancels and keeps the cache. Button 1 deletes the cache folder and turns
		// MasterVersion from 1 to -1, and the next dialog's first button reboots with no sound
		// banks loaded and Joga on top.
		Click("OnClickButton", 0);
		Assert.True(Directory.Exists(Caching.cachePath));
		Click("OnClickCacheClear");
		Click("OnClickButton", 1);
		Assert.False(Directory.Exists(Caching.cachePath));
		Assert.Equal(-1, DeviceInfo.Instance.MasterVersion);
		var game = Game.Instance;
		Click("OnClickButton", 0);
		Assert.NotSame(game, Game.Instance);
		Assert.Empty(Jackpot.Wwise.Sound.Instance.LoadedBanks);
		Assert.Equal("Joga", Top.Name);
	}

	[Fact]
	public void NameEntryChecksTheNameAndOpensCivilizationSelection()
	{
		Boot("TutorialProgress=BattleTutorialEnd");
		var input = Top.GetComponentInChildren<UIInputAOE>();
		var confirm = Top.GetComponentInChildren<UIButtonAOE>();
		Click("OnDeselectInputText");
		// With nothing typed, the confirm button stays disabled.
		Assert.False(confirm.isEnabled);
		input.value = "Hammurabi";
		Click("OnDeselectInputText");
		input.value = "an idiot";
		// The rejected name brings up a dialog, and closing it restores the last accepted name,
		// Hammurabi.
		Click("OnDeselectInputText");
		Click("OnClickButton", 0);
		Assert.Equal("Hammurabi", input.value);
		input.value = "Nebuchadnezzar the Great";
		Click("OnDeselectInputText");
		Assert.IsType<UICommonDialog>(Top);
		Click("OnClickButton", 0);
		Click("OnConfirmClicked");
		// The long name, which brought up the dialog, is still kept but cut to its first 12
		// characters.
		Assert.Equal("Nebuchadnezz", Model.Instance.PreDataModel.Name);
		Assert.IsType<CivilizationSelectScreen>(Top);
	}

	[Fact]
	public void StoryScreenWrapsItsPagesAndRebootsOnAMissingFile()
	{
		Boot("", "ui-background.unity3d");
		// Prepares master data so the civilization list matches what the story screen pages
		// through.
		Model.Instance.PrepareMasterData(() => { });
		var civs = Model.Instance.PreDataModel.GetInitCivilizationList(true);
		LoadingStoryScreen.Show(new string[0], null);
		Engine.Run(2f);
		var story = (LoadingStoryScreen)Manager.Screens[2];
		Assert.Equal(civs[0].CivilizationMaster.Name, Label(story, "civiName"));
		// Left from the first page wraps to the last, and right from there wraps back to the
		// first.
		story.OnLeftSliderClick();
		Engine.Run(2f);
		Assert.Equal(civs.Last().CivilizationMaster.Name, Label(story, "civiName"));
		story.OnRightSliderClick();
		Engine.Run(2f);
		Assert.Equal(civs[0].CivilizationMaster.Name, Label(story, "civiName"));

		var game = Game.Instance;
		// A missing bundle file ends in the data-download error dialog, and closing that dialog
		// reboots.
		LoadingStoryScreen.Show(new[] { "missing.unity3d" }, null);
		Engine.Run(3f);
		Assert.Equal(Daughters.DMUtility.GetDicMappedString("UI_ERROR_DIALOG_DATA_DOWNLOAD_DES"), Label(Top, "message"));
		Click("OnClickButton", 0);
		Assert.NotSame(game, Game.Instance);
	}
}
