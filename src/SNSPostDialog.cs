/*
 * Shows a dialog that previews the latest screen capture and posts it to a chosen social network.
 * On showing, a coroutine waits for the capture file and hands its bytes to HandleTexture, which
 * displays them and keeps them in screenShot. Each share button sends those bytes through Dispatch
 * and closes the dialog. Close or back only notifies the post service. Hiding destroys the preview
 * texture.
 */
using UnityEngine;
using System;
using DataModel;


public class SNSPostDialog : UISceneNode {
	[SerializeField]
	UILabel topLabel;

	[SerializeField]
	UITexture tex;

	byte[] screenShot;
	

	
	public override string Name {
		get { return "SNSPostDialog"; }
	}

	public override UISceneAttributes Attributes {
		get { return UISceneAttributes.StrongDialog; }
	}


	protected override void Awake ()
	{
		base.Awake ();

		// Sizes the texture to the screen's aspect ratio at its fixed height, with the result
		// truncated; e.g. height 400 on a 1920x1080 screen gives width 711.
		tex.width = (int)((float)tex.height * Screen.width / Screen.height);
	}

	protected override void OnShowing () {
		base.OnShowing ();

		topLabel.text = string.Empty;
		tex.enabled = false;
		
		StartCoroutine (SNSScreenCapture.WaitAndReadImage(HandleTexture));  
	}

	protected override void OnActive ()
	{
		base.OnActive ();
		topLabel.text = Model.Instance.D.SnsPostService.GetDefaultText ();
	}

	protected override void OnHidden ()
	{
		base.OnHidden ();
		Destroy (tex.mainTexture);
		tex.mainTexture = null;
	}

	void HandleTexture(byte[] img) {
		// With no image, the preview stays hidden and screenShot keeps its value, so Dispatch
		// ignores taps while it is null.
		if (img == null) {
			return;
		}

		Texture2D catchimg = new Texture2D (512, 512);
		catchimg.LoadImage (img);
		tex.enabled = true;
		tex.mainTexture = catchimg;
		screenShot = img;
		
		// Deleting after reading keeps a later wait from picking up this same file again.
		SNSScreenCapture.DeleteImageFileIfAny ();
	}

	public void OnFacebookTapped() {
		Dispatch (PostSnsType.facebook, screenShot, null);
	}

	public void OnTwitterTapped() {
		Dispatch (PostSnsType.twitter, screenShot, null);
	}

	public void OnGooglePlusTapped() {
		Dispatch (PostSnsType.google_plus, screenShot, null);
	}


	void Dispatch(PostSnsType sns, byte[] dat, Action onFinish)
	{
		// Taps that arrive before an image has loaded are ignored, and the dialog stays open.
		if (dat == null) {
			return;
		}

		Model.Instance.D.SnsPostService.PostContent (sns, dat, onFinish);
		screenShot = null;
		UISceneManager.Instance.RemoveScreen ();
	}

	public void OnCloseButtonTapped()
	{
		Model.Instance.D.SnsPostService.DidPromptPosting ();
		screenShot = null;
		UISceneManager.Instance.RemoveScreen ();
	}

	public override void OnBackKey ()
	{
		OnCloseButtonTapped ();
	}

}
