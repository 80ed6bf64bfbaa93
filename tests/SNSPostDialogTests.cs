/*
 * Tests the SNS post dialog. Open resets the engine, points data at a fresh folder and clears
 * ShareSheet.Posts; when asked, it also runs SNSScreenCapture for 0.2 seconds. It then pushes the
 * dialog prefab onto a new UISceneManager and returns it as the top screen. Further frames let the
 * dialog load the captured image into its UITexture, after which the tests check what is shown,
 * posted and closed.
 */
using System;
using System.IO;
using System.Linq;
using DataModel;
using UnityEngine;
using Xunit;

public class SNSPostDialogTests
{
	private const string Text = "I am building my civilization. Come and play with me!";

	private static SNSPostDialog Open(bool capture)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "sns-" + Guid.NewGuid()));
		ShareSheet.Posts.Clear();
		var manager = new GameObject("Game").AddComponent<UISceneManager>();
		if (capture)
		{
			bool captured = false;
			manager.StartCoroutine(SNSScreenCapture.CaptureScreen(() => captured = true));
			// The screenshot is written at the end of a frame, so frames must run before the
			// dialog opens.
			Engine.Run(0.2f);
			Assert.True(captured);
		}
		manager.AddScreen("Prefabs/SNS/SNSPostDialog", null, CategoryEnum.Common, null);
		return (SNSPostDialog)manager.Top;
	}

	private static UITexture Texture(SNSPostDialog dialog)
	{
		return dialog.GetComponentInChildren<UITexture>();
	}

	[Fact]
	public void CapturedImageShowsAndItsFileIsDeleted()
	{
		var dialog = Open(true);
		// Hidden until the image loads over the next frames; the file is then deleted, and the
		// texture has the screen's height.
		Assert.False(Texture(dialog).enabled);
		Engine.Run(0.2f);
		Assert.True(Texture(dialog).enabled);
		Assert.Equal(Screen.height, Texture(dialog).mainTexture.height);
		Assert.Null(SNSScreenCapture.ReadImage());
		Assert.Equal(Text, dialog.GetComponentInChildren<UILabel>().text);
		// Closing the dialog frees the screenshot's texture.
		var shown = Texture(dialog).mainTexture;
		dialog.OnBackKey();
		Assert.True(shown == null);
	}

	[Theory]
	[InlineData("OnFacebookTapped", PostSnsType.facebook)]
	[InlineData("OnTwitterTapped", PostSnsType.twitter)]
	[InlineData("OnGooglePlusTapped", PostSnsType.google_plus)]
	public void EachButtonPostsTheImageToItsServiceAndCloses(string button, PostSnsType sns)
	{
		var dialog = Open(true);
		Engine.Run(0.2f);
		// The handler is called by name, as its button would be; the posted image must decode to
		// the screen's width, and the dialog closes.
		dialog.GetType().GetMethod(button).Invoke(dialog, null);
		var post = ShareSheet.Posts.Single();
		Assert.Equal(sns.ToString(), post.Service);
		Assert.Equal(Text, post.Text);
		var image = new Texture2D(1, 1);
		Assert.True(image.LoadImage(post.Image));
		Assert.Equal(Screen.width, image.width);
		Assert.Null(UISceneManager.Instance.Top);
	}

	[Fact]
	public void TapBeforeTheImageHasLoadedPostsNothing()
	{
		var dialog = Open(true);
		// Tapped before any frame has run, so nothing is posted and the dialog stays on top.
		dialog.OnTwitterTapped();
		Assert.Empty(ShareSheet.Posts);
		Assert.Same(dialog, UISceneManager.Instance.Top);
	}

	[Fact]
	public void WithNoImageTheTextureStaysHiddenAndTheBackKeyRecordsThePrompt()
	{
		var dialog = Open(false);
		// Three seconds pass with no image to show; only the back key sets IsPrompted.
		Engine.Run(3f);
		Assert.False(Texture(dialog).enabled);
		Assert.False(Model.Instance.D.SnsPostService.IsPrompted);
		dialog.OnBackKey();
		Assert.True(Model.Instance.D.SnsPostService.IsPrompted);
		Assert.Null(UISceneManager.Instance.Top);
		Assert.Empty(ShareSheet.Posts);
	}
}
