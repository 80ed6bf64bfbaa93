/*
 * Shows a download progress screen that cycles through civilization background slides while asset
 * bundles download. Show first runs DownloadBackgroundTextureCommand through the loading
 * indicator, which requests every civilization background and, if a movie is pending, also waits
 * for it. It then adds the screen, calls Setup and starts the bundle download, whose progress
 * callback writes into the screen's counters. Update polls those counters each frame. It refreshes
 * the bar and labels, advances the slide after the display time, and once all bytes are in shows
 * either a completion dialog or an error dialog that reboots. A slide change is two chained 0.8 s
 * tweens, fade-out then fade-in, guarded by isChanging.
 */
using AppRestart;
using Daughters;
using DataModel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingStoryScreen : UISceneNode
{
	public override string Name { get { return "LoadingStoryScreen"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }
	
	/// <summary>
	/// Joined with a background name to form a texture key; Setup, LoadCompleteTexture,
	/// SetCivilizationInfo and DownloadBackgroundTextureCommand all build keys this way, so they
	/// must stay in step.
	/// </summary>
	public const string AssetBundlePrefix = "ui-background.unity3d|";
	
	private List<ICivilization> civilizations;
	/// <summary>
	/// Time.time at which the current slide settled; Update advances once more than civiDuration
	/// seconds have passed since then.
	/// </summary>
	private float timeCivi = 0f;
	private float civiDuration = 0f;
	[SerializeField] private UITexture background = null;
	[SerializeField] private GameObject bgObj = null;
	[SerializeField] private UILabel civiName = null;
	[SerializeField] private UILabel civiDescription = null;
	[SerializeField] private UIProgressBar pbTotal = null;
	[SerializeField] private UILabel labelStatus = null;
	[SerializeField] private UILabel speedLabel = null;
	[SerializeField] private LoadingStoryBackground loadingStoryBackground = null;
	
	[SerializeField] private UILabel pageNum = null;
	[SerializeField] private UIButtonAOE leftSlider = null;
	[SerializeField] private UIButtonAOE rightSlider = null;
	[SerializeField] private bool playSwipeSE = true;
	[SerializeField] private string pageSwipeEventName = "Play_UI_SWIPE";
	
	/// <summary>
	/// May briefly be -1 or Count after UpdateIndex; UpdateCivilization wraps it back into range
	/// before any slide uses it.
	/// </summary>
	private int civiIndex;
	private int bgWidth;
	/// <summary>
	/// True while the first slide or a transition is pending; it blocks UpdateIndex,
	/// UpdateCivilization and the timed advance.
	/// </summary>
	private bool isChanging;
	/// <summary>
	/// Selects the direction of UpdateObject's interpolation: true for the outgoing half of a
	/// transition, false for the incoming half.
	/// </summary>
	private bool isFadeOut;
	
	private bool isReadingImage;
	/// <summary>
	/// Direction of the last index change; it picks the side the old slide leaves toward and the
	/// side the new one enters from.
	/// </summary>
	private bool isIncrement;

	/// <summary>
	/// Slide endpoints. During fade-out moveFrom is the resting position and moveTo is off to one
	/// side; fade-in runs from moveTo back to moveFrom, with moveTo.x moved to the opposite side.
	/// </summary>
	private Vector3 moveTo = Vector3.zero;
	private Vector3 moveFrom = Vector3.zero;
	/// <summary>
	/// Tint of the background at rest; transitions lerp between this and black.
	/// </summary>
	private Color bgBaseColor = new Color(0.39f, 0.39f, 0.39f);

	private Transform bgTransform;

	private List<string> debugStr = new List<string>();
	private Vector2 swipeStartPosition;
	
	
	/// <summary>
	/// Written by the download progress callback and read by Update. isDownloading stays true until
	/// currentBytes equals totalBytes, and then isMoving triggers the one-shot finishing branch.
	/// </summary>
	private bool isDownloading = false;
	private long speed;
	private long totalFileNum;
	private long currentFileNum;
	private long failedFileNum;
	private long currentBytes;
	private long totalBytes;


	private bool isMoving = false;
	private Action closeCallback;
	private string downloadText;
	public static void Show(ICollection<string> fileList, Action completeDownloadCallback)
	{
		Action showScreenAction = () =>
		{
			UISceneManager.Instance.AddScreen(
				"Prefabs/Startup/LoadingStoryScreen",
				new TransitionFade(),
				CategoryEnum.Loading,
				(go) =>
				{
					var ui = go.GetComponent<LoadingStoryScreen>();
					ui.Setup();
					ui.closeCallback = completeDownloadCallback;
					ui.isDownloading = true;
					ui.isMoving = false;
					// The file total comes from the requested list rather than the callback, so
					// the label reads currentFileNum out of the number requested.
					ui.totalFileNum = fileList.Count;

					ResourceManager.DownloadAssetBundles(fileList, (speed, currentBytes, totalBytes, currentFileNum, failedFileNum) =>
					{
						ui.speed = speed;
						ui.currentBytes = currentBytes;
						ui.totalBytes = totalBytes;
						ui.currentFileNum = currentFileNum;
						ui.failedFileNum = failedFileNum;
						// Completion is judged only by byte counts; the finishing branch in Update
						// runs on the first frame the screen is initialized after this.
						ui.isDownloading = currentBytes != totalBytes;
						ui.isMoving = currentBytes == totalBytes;
					});
				});
		};

		// showScreenAction is handed to the loading indicator together with the command that
		// requests the backgrounds.
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(new DownloadBackgroundTextureCommand(), showScreenAction, true);
	}


	public float ProgressMain
	{
		set
		{
			// Writes only on a real change, so repeated equal values do not touch the bar.
			if (!Mathf.Approximately(value, this.pbTotal.value))
				this.pbTotal.value = value;
		}
		get
		{
			return this.pbTotal.value;
		}
	}
	
	/// <summary>
	/// Set by the texture-load callback; until then Update shows no progress and does not finish.
	/// </summary>
	public bool IsInitialized { get; private set; }
	
	public void Setup()
	{
		IsInitialized = false;
		isFadeOut     = false;
		timeCivi      = Time.time;
		civiDuration  = Model.Instance.D.Constant.CIVILIZATION_DISPLAY_TIME;
		bgWidth       = background.width;
		bgTransform   = background.transform;
		
		background.color   = this.bgBaseColor;
		civiName.alpha     = 1;
		civiDescription.alpha = 1;
		
		civiName.text = string.Empty;
		civiDescription.text = string.Empty;

		civilizations       = Model.Instance.PreDataModel.GetInitCivilizationList(true) as List<ICivilization>;
		civiIndex           = 0;
		pageNum.text        = string.Format("- {0} / {1} -", civiIndex + 1, civilizations.Count);
		downloadText        = DMUtility.GetDicMappedString("DATA_DOWNLOAD_FILES") + " {0} / {1}";
		
		var loadingAssetBundles = new List<string>();
		civilizations.ForEach(c => loadingAssetBundles.Add(AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(c)));
		// OnSetupComplete runs for each loaded texture and shows the first slide once the texture
		// for civiIndex arrives.
		ResourceManager.AddLoadRequest<Texture2D>(loadingAssetBundles, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, OnSetupComplete);
		
		// The sliders' own click sound is muted; UpdateCivilization plays pageSwipeEventName
		// instead when playSwipeSE is set.
		leftSlider.EnsureInit();
		if(leftSlider.buttonEvent != null){
			leftSlider.buttonEvent.isEnabledSound = false;
		}
		rightSlider.EnsureInit();
		if(rightSlider.buttonEvent != null){
			rightSlider.buttonEvent.isEnabledSound = false;
		}
	}
	public void OnLeftSliderClick()
	{
		if(!UpdateIndex(false)){
			return;
		}
		UpdateCivilization();
	}

	public void OnRightSliderClick()
	{
		if(!UpdateIndex(true)){
			return;
		}
		UpdateCivilization();
	}
	/// <summary>
	/// A leftward swipe (negative x) goes to the next slide, a rightward one to the previous; zero
	/// does nothing.
	/// </summary>
	public void OnSwipe(Vector2 delta)
	{
		if(delta.x < 0){
			OnRightSliderClick();
		}else if(delta.x > 0){
			OnLeftSliderClick();
		}
	}
	
	public override void OnUnspawn()
	{
		base.OnUnspawn();

		// Runs the completion callback once and clears it; the failure branch clears it earlier,
		// so it does not run after a failed download.
		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}

	}
	
	private void Start()
	{
		OpeningCtrl openingCtrl = Game.ActiveCtrl as OpeningCtrl;
		if (openingCtrl != null){
			if (openingCtrl.IsNeedMoviePlay){
				openingCtrl.MoviePlay(bgObj);
			}
		}
	}
	
	private void Update()
	{
		// While the opening movie controls the screen, the whole update is skipped, download
		// progress included.
		OpeningCtrl openingCtrl = Game.ActiveCtrl as OpeningCtrl;
		if (openingCtrl != null){
			if(openingCtrl.IsMovieCtrl){
				return;
			}
		}
		if(!isChanging){
			// Example: with civiDuration 5 and timeCivi 10, the slide advances on the first frame
			// where Time.time exceeds 15.
			if(Time.time - timeCivi > civiDuration){
				if(UpdateIndex(true)){
					UpdateCivilization();
				}
			}
		}
		
		if(IsInitialized && isDownloading)
		{
			// Until the first progress callback totalBytes is 0, and the bar stays at 0.
			float progress = totalBytes > 0 ? (float)currentBytes / totalBytes : 0f;
			ProgressMain = progress;
			labelStatus.text = string.Format(downloadText, currentFileNum, totalFileNum);
			speedLabel.text = Utility.ReadableSuffixes(speed, false);
		}
		
		if (IsInitialized && isMoving && failedFileNum == 0)
		{
			// Cleared first so the dialog opens only once; its OK button removes screens back to
			// the root.
			isMoving = false;
			ProgressMain = 1f;
			labelStatus.text = string.Format(downloadText, totalFileNum, totalFileNum);
			Model.Instance.ResetSoundBankNameCache();
			
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("START_UP_DOWNLOAD_COMPLETE"),
				UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("START_UP_DOWNLOAD_COMPLETE_OK"),
				i =>
				{
					UISceneManager.Instance.RemoveUntilRoot(whistle: false, whistleMain: false);
				}, true);
			return;
		}

		// When any file failed, the completion callback is dropped, the loading indicator is
		// force-closed, and the error dialog's button reboots.
		if (IsInitialized && isMoving && failedFileNum > 0)
		{
			isMoving = false;

			closeCallback = null;
			Game.Instance.Launcher.Launch(UISceneManager.Instance.ForceCloseLoadingIndicatorScreen(
				() =>
				{
					UICommonDialog.Show(
						DMUtility.GetDicMappedString("UI_ERROR_DIALOG_DATA_DOWNLOAD_DES"),
						UICommonDialog.ButtonType.Positive,
						type =>
						{
							RebootController.Execute(true);
						}, true);
				})
			);

			return;
		}

	}
	
	private void OnSetupComplete(System.Type type, string name)
	{
		IsInitialized = true;
		LoadCompleteTexture(type, name);
	}
	
	private void LoadCompleteTexture(System.Type type, string name)
	{
		string nextAssetBundleName = AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(civilizations[civiIndex]);
		// Shows the first slide only while no texture is set and the arrived bundle belongs to
		// civiIndex; any other arrival is ignored here.
		if(background.mainTexture == null && nextAssetBundleName == name)
		{
			isChanging = true;
			SetCivilizationInfo(civilizations[civiIndex], true, () => {
				isFadeOut = false;
				timeCivi = Time.time;
				isChanging = false;
				pageNum.text = string.Format("- {0} / {1} -", civiIndex + 1, civilizations.Count);
			});
		}
	}
	
	/// <summary>
	/// Runs one 0.8 s QuintOut tween that drives UpdateObject. When a fade-out completes, it swaps
	/// in the new civilization and parks the background one width off to the side it will enter
	/// from. It then flips isFadeOut and calls itself for the fade-in. When a fade-in completes, it
	/// resets the timer, clears isChanging and updates the page label.
	/// </summary>
	private void StartUpdateBackground()
	{
		isChanging = true;
		
		var easeType = GoTweenUtils.easeFunctionForType(GoEaseType.QuintOut);
		var tweenConfig = new GoTweenConfig()
			.onUpdate((twn) =>
				{
					// Eases the elapsed time into 0..1 over 0.8 s, matching the Go.to duration.
					var timeRatio = easeType(twn.totalElapsedTime, 0, 1, 0.8f);
					UpdateObject(timeRatio);
				})
			.onComplete((c) =>
				{
					if(isFadeOut)
					{
						SetCivilizationInfo(civilizations[civiIndex], true, () => {
							Vector3 lpos = bgTransform.localPosition;
							// Example: bgWidth 1024 moving forward; the old slide went toward
							// -1024, and the new one starts at +1024 and lerps back to the resting
							// position.
							lpos.x = (isIncrement ? bgWidth : - bgWidth);
							bgTransform.localPosition = lpos;
							moveTo.x = lpos.x;
							isFadeOut = false;
							StartUpdateBackground();
						});
					}
					else
					{
						timeCivi  = Time.time;
						isChanging = false;
						pageNum.text = string.Format("- {0} / {1} -", civiIndex + 1, civilizations.Count);
					}
				});
		
		if(isFadeOut)
		{
			// Captured only at fade-out, so the position held before the transition becomes the
			// fade-in target.
			moveFrom = bgTransform.localPosition;
			moveTo.x = isIncrement ? -bgWidth : bgWidth;
			moveTo.y = moveFrom.y;
		}
		
		Go.to(bgTransform, 0.8f, tweenConfig);
	}
	
	private void UpdateObject(float timeRatio)
	{
		// Fade-out goes tint to black, rest to off-side, and text alpha 1 to 0; fade-in runs each
		// pair reversed.
		Color fromColor = isFadeOut ? bgBaseColor : Color.black;
		Color toColor = isFadeOut ? Color.black : bgBaseColor;
		
		Vector3 from = isFadeOut ? moveFrom : moveTo;
		Vector3 to = isFadeOut ? moveTo : moveFrom;
		
		float fromAlpha = isFadeOut ? 1 : 0;
		float toAlpha = isFadeOut ? 0 : 1;
		
		background.color = Color.Lerp(fromColor, toColor, timeRatio);
		// Given the start point and the difference to - from rather than the end point.
		bgTransform.localPosition = GoTweenUtils.unclampedVector3Lerp(from, to - from, timeRatio);
		
		float alpha = Mathf.Lerp(fromAlpha, toAlpha, timeRatio);
		
		civiName.alpha = alpha;
		civiDescription.alpha = alpha;
	}
	
	private void UpdateCivilization()
	{
		if(isChanging){
			return;
		}
		
		isFadeOut = true;
		isChanging = true;
		isReadingImage = false;
		
		// Example: with 5 civilizations, moving right from index 4 gives 5, which wraps to 0;
		// moving left from 0 gives -1, which wraps to 4.
		if(civiIndex > civilizations.Count - 1){
			civiIndex = 0;
		}else if(civiIndex < 0){
			civiIndex = (civilizations.Count - 1);
		}
		StartUpdateBackground();
		if(playSwipeSE){
			SoundManager.Instance.PlaySE(pageSwipeEventName, null);
		}
	}
	
	private void SetCivilizationInfo(ICivilization civ, bool isUpdateBg = false ,Action callback = null)
	{
		if(isUpdateBg){
			background.mainTexture = ResourceManager.Get<Texture2D>(AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(civ));
			// The callback runs after the texture is set but before the name text is assigned; the
			// description is set even without a background update.
			if(callback != null){
				callback();
			}
			
			civiName.text = civ.CivilizationMaster.Name;
		}
		civiDescription.text = civ.CivilizationMaster.StartupDescription;
	}

	/// <summary>
	/// Steps civiIndex by one and records the direction, refusing on a null or empty list or during
	/// a transition; callers follow with UpdateCivilization, which wraps the index.
	/// </summary>
	private bool UpdateIndex(bool isIncrement)
	{
		if (civilizations == null || civilizations.Count <= 0)
		{
			return false;
		}
		if(isChanging){
			return false;
		}
		
		this.isIncrement = isIncrement;
		if (isIncrement) {
			civiIndex++;
		}
		else {
			civiIndex--;
		}
		return true;
	}
}

/// <summary>
/// Loading-indicator step that counts finished background loads, plus movie readiness when a movie
/// is pending, and reports done when the count equals the number required.
/// </summary>
class DownloadBackgroundTextureCommand : ILoadingIndicatorCommand
{
	private int count = 0;
	private int required = 0;

	public bool isDone
	{
		get { return required == count; }
	}

	public void Process()
	{
		required = 0;

		var texturePaths = new List<string>();
		foreach (var civ in Model.Instance.PreDataModel.GetInitCivilizationList(true))
		{
			texturePaths.Add(LoadingStoryScreen.AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(civ));
		}

		required += texturePaths.Count;
		ResourceManager.AddLoadRequest<Texture2D>(texturePaths, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (t, p) => { count++; });

		var openCtrl = Game.ActiveCtrl as OpeningCtrl;
		if (openCtrl != null && openCtrl.IsNeedMoviePlay)
		{
			// Movie readiness counts as one more required item.
			required += 1;
			openCtrl.MovieReadyCheck(() => { count++; });
		}
	}
}
