/*
 * Exercises UISceneManager's screen stack with RecScreen, a node that appends each lifecycle
 * callback to a shared static log, so each test can assert the exact order of loaded, showing,
 * active, hidden and unspawn events. Start resets the engine and the log and writes the A and B
 * prefab files before creating the manager, so every test begins with an empty stack. The tests
 * also cover the loading indicator command loop and the answers given by common dialog buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RecScreen : UISceneNode
{
	/// <summary>
	/// Shared by every RecScreen instance; Start clears it, and the first test clears it again
	/// between phases so each assertion sees only that phase's events.
	/// </summary>
	public static readonly List<string> Log = new List<string>();
	public override string Name { get { return name; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }
	protected override void OnShowing() { Log.Add(name + " showing"); }
	protected override void OnActive() { Log.Add(name + " active"); }
	protected override void OnHidden() { Log.Add(name + " hidden"); }
	public override void OnUnspawn() { Log.Add(name + " unspawn"); }
}

public class SceneTests
{
	private class Command : ILoadingIndicatorCommand
	{
		public int processed;
		public bool isDone { get; set; }
		public void Process() { processed++; }
	}

	private static UISceneManager Start()
	{
		Engine.Reset();
		RecScreen.Log.Clear();
		var dir = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs", "Test")).FullName;
		File.WriteAllText(dir + "/A.prefab", "RecScreen");
		File.WriteAllText(dir + "/B.prefab", "RecScreen");
		return new GameObject("Game").AddComponent<UISceneManager>();
	}

	private static void Add(UISceneManager manager, string name)
	{
		// The load callback logs "loaded" before the screen's own callbacks run, which is why each
		// name's "loaded" entry comes first in the expected log.
		manager.AddScreen("Prefabs/Test/" + name, null, CategoryEnum.Common, go => RecScreen.Log.Add(go.name + " loaded"));
	}

	[Fact]
	public void StackShowsHidesAndReturnsToRoot()
	{
		var manager = Start();
		Add(manager, "A");
		manager.Root = manager.Top;
		Add(manager, "B");
		// Pushing B hides A before B shows, and the root is left inactive.
		Assert.Equal(new[] { "A loaded", "A showing", "A active", "B loaded", "A hidden", "B showing", "B active" }, RecScreen.Log);
		Assert.False(manager.Root.gameObject.activeSelf);

		RecScreen.Log.Clear();
		var b = manager.Top;
		// A common dialog over B raises no hidden event and leaves B active; backing out of it
		// only makes B active again.
		UICommonDialog.Show("?", UICommonDialog.ButtonStyle.Positive, "OK", null);
		Assert.Empty(RecScreen.Log);
		Assert.True(b.gameObject.activeSelf);
		manager.Top.OnBackKey();
		Assert.Equal(new[] { "B active" }, RecScreen.Log);

		RecScreen.Log.Clear();
		// Pops back to the root: B is hidden and then unspawned before A turns active, and only
		// the root remains in Screens.
		manager.RemoveUntilRoot(false, false);
		Assert.Equal(new[] { "B hidden", "B unspawn", "A active" }, RecScreen.Log);
		Assert.Equal(new UISceneNode[] { manager.Root }, manager.Screens);
		Assert.True(manager.Root.gameObject.activeSelf);
	}

	[Fact]
	public void CommandRunsBehindTheIndicatorUntilDone()
	{
		var manager = Start();
		var command = new Command();
		int done = 0;
		// Process runs once during the first second, and the indicator stays up with the callback
		// pending until isDone is true; one more frame then hides it and calls the callback.
		manager.ProcessLoadingIndicatorCommand(command, () => done++, true);
		Engine.Run(1f);
		Assert.Equal(1, command.processed);
		Assert.True(manager.IsLoadingIndicatorShown);
		Assert.Equal(0, done);
		command.isDone = true;
		Engine.Frame();
		Assert.False(manager.IsLoadingIndicatorShown);
		Assert.Equal(1, done);

		manager.ProcessLoadingIndicatorCommand(new Command(), null, true);
		// Forcing the close hides the indicator at once, while its callback runs on the next
		// frame, taking done to 2.
		manager.StartCoroutine(manager.ForceCloseLoadingIndicatorScreen(() => done++));
		Assert.False(manager.IsLoadingIndicatorShown);
		Engine.Frame();
		Assert.Equal(2, done);
	}

	[Theory]
	[InlineData(0, false, 0)]
	[InlineData(1, false, 1)]
	[InlineData(-1, false, 0)]
	[InlineData(-1, true, null)]
	public void DialogButtonClosesAndAnswersItsIndex(int click, bool disableBackKey, int? answer)
	{
		var manager = Start();
		int? clicked = null;
		UICommonDialog.Show("?", UICommonDialog.ButtonStyle.Negative, "No", UICommonDialog.ButtonStyle.Positive, "OK", i => clicked = i, disableBackKey);
		var dialog = (UICommonDialog)manager.Top;
		// A negative click means the back key. It answers 0, the first button, unless
		// disableBackKey is set; then nothing is answered and the dialog stays as the only screen.
		if (click < 0)
		{
			dialog.OnBackKey();
		}
		else
		{
			dialog.OnClickButton(click);
		}
		Assert.Equal(answer, clicked);
		Assert.Equal(answer == null ? 1 : 0, manager.Screens.Count);
	}
}
