/*
 * Covers SoundManager and three UI helpers against the test engine. The constructor resets the
 * engine, points GAME_DATA_DIR at a fresh temporary folder, drops any SoundManager instance and
 * turns sound on, so saved preferences and the singleton do not carry over between tests.
 * StartSound must then run before any SoundManager call. Sound results are read back through
 * Jackpot.Wwise.Sound.Instance and AkSoundEngine. The tween, pull-to-refresh and screen capture
 * tests are driven frame by frame with Engine.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Dir = UIPullToRefresh.Direction;

public class SoundAndUITests
{
	public class Probe : MonoBehaviour, IUITweenSupport
	{
		/// <summary>
		/// Counts calls to Done, the method name that the tween test passes as its finish callback.
		/// </summary>
		public int done;

		void Done() { done++; }
	}

	readonly Jackpot.Wwise.Sound sound = Jackpot.Wwise.Sound.Instance;

	public SoundAndUITests()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "snd-" + Guid.NewGuid()));
		SoundManager.CleanOnReboot();
		SoundManager.CanPlaySound = true;
	}

	static SoundManager StartSound()
	{
		// Only the init bank is listed for loading.
		SoundManager.Initialize(() => new[] { SoundManager.InitBank });
		return SoundManager.Instance;
	}

	[Fact]
	public void InitializeMutesChannelsOffAndVolumesStayInRange()
	{
		Assert.Throws<UnityException>(() => SoundManager.Instance);
		// Saved flags of 0 turn BGM and voice off, which Initialize reports as a volume of 0; SE
		// keeps 100.
		PlayerPrefs.SetInt("CanPlayBgm", 0);
		PlayerPrefs.SetInt("CanPlayVoice", 0);
		var sm = StartSound();
		Assert.Equal(new[] { 0f, 100f, 0f }, new[] { sound.BGMVolume, sound.SEVolume, sound.VoiceVolume });
		// Each setter accepts 0 to 100 and throws outside that range, even by half a unit.
		Assert.Throws<UnityException>(() => sm.SetSEVolume(-1f));
		Assert.Throws<UnityException>(() => sm.SetBGMVolume(100.5f));
		Assert.Throws<UnityException>(() => sm.SetVoiceVolume(101f));
		SoundManager.CleanOnReboot();
		Assert.Throws<UnityException>(() => SoundManager.Instance);
	}

	[Theory]
	[InlineData("Play_BGM_TITLE", false, "Stop_BGM_TITLE")]
	[InlineData("Play_BGM_TITLE", true, null)]
	[InlineData("Play_BGM_EVENT", false, null)]
	public void StopBgmPostsTheMappedStopEventElseStopsHard(string track, bool force, string stop)
	{
		var sm = StartSound();
		sm.PlayBGM(track);
		Assert.True(sm.IsPlayBGM(track) && sound.PlayingBGM == track);
		sm.StopBGM(force);
		Assert.False(sm.IsPlayBGM(track) || sound.PlayingBGM != null);
		// Expects the mapped stop event when one exists and the stop is not forced, and otherwise
		// no event, because a hard stop posts nothing.
		Assert.Equal(new[] { stop }.Where(e => e != null), sound.PostedEvents.Select(e => e.Key));
	}

	[Fact]
	public void PlaySeFallsBackToTheManagerAndNothingPlaysWhenOff()
	{
		var sm = StartSound();
		var target = new GameObject("unit");
		sm.PlaySE("Play_UI_DECIDE");
		sm.PlaySE("Play_UI_SWIPE", target);
		SoundManager.CanPlaySound = false;
		sm.PlaySE("Play_UI_CANCEL");
		sm.PlayBGM("Play_BGM_TITLE");
		// Only the two calls made with sound on post events: the first on the manager's own
		// GameObject, the second on the given target. With CanPlaySound false, neither the SE nor
		// the BGM starts.
		Assert.Equal(new[] { sm.gameObject, target }, sound.PostedEvents.Select(e => e.Value));
		Assert.False(sm.IsPlayBGM("Play_BGM_TITLE"));
	}

	[Theory]
	[InlineData(5f, 100f, true)]
	[InlineData(35f, 75f, false)]
	[InlineData(200f, 0f, true)]
	public void DistanceAndTownLevelsReachTheRtpc(float distance, float level, bool town)
	{
		var sm = StartSound();
		// The level falls linearly from 100 at distance 10 to 0 at distance 110 and is clamped
		// outside that range. For example, 35 gives (110 - 35) / 100 × 100 = 75, while 5 gives 100
		// and 200 gives 0.
		sm.SetDistanceLevel(distance, 10f, 110f);
		sm.SetTownSoundLevel(town);
		Assert.Equal(level, AkSoundEngine.GetRTPCValue("SET_3DSOUND_VEL"), 3);
		Assert.Equal(town ? 100f : 0f, AkSoundEngine.GetRTPCValue("SET_TOWNSOUND_VEL"));
	}

	[Fact]
	public void ListenerFollowsCameraRayAndGoesAwayAndBack()
	{
		var sm = StartSound();
		Camera.main.transform.position = new Vector3(0f, 10f, 0f);
		Camera.main.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		// listenerGo is private and static, so the test reads it through reflection.
		var listener = ((GameObject)typeof(SoundManager).GetField("listenerGo", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).transform;
		sm.SetListenerDistance(300f);
		// The camera's forward ray from height 10, pointing 45° down, reaches y 0 at z 10, and the
		// listener is set 300 above that point.
		Assert.Equal(new Vector3(0f, 300f, 10f), listener.position);
		sm.SetAwayListenerDistance();
		Engine.Frame();
		// Going away lifts the listener to 10000 on the next frame; coming back restores the 300
		// set before.
		Assert.Equal(10000f, listener.position.y);
		sm.SetComebackListenerDistance();
		Engine.Frame();
		Assert.Equal(300f, listener.position.y);
	}

	// With time 0, the end comes at the first frame after the delay.
	[Theory]
	[InlineData(false, iTween.EaseType.easeInQuad, 1f, 0.5f, 0.875f)]
	[InlineData(true, iTween.EaseType.easeOutQuad, 1f, 0.5f, 1.625f)]
	[InlineData(true, iTween.EaseType.linear, 0f, 0.75f, 2f)]
	public void TweenScaleJumpsToStartThenEasesToEndAfterDelay(bool uniform, iTween.EaseType ease, float time, float delay, float middle)
	{
		// The unnamed overloads pass through the named ones.
		var p = new GameObject("button").AddComponent<Probe>();
		if (uniform) p.TweenScale(0.5f, 2f, time, delay, "Done", p.gameObject, ease);
		else p.TweenScale(Vector3.one * 0.5f, Vector3.one * 2f, time, delay, "Done", p.gameObject, ease);
		// Scale is checked every half second. At 0 s and at the end of the delay it still has the
		// start value, at 1 s it has the eased middle value, and one frame past 1.5 s it has the
		// end value, with Done called once. For easeInQuad, half the time gives 0.5 + 1.5 × 0.5² =
		// 0.875; for easeOutQuad it gives 0.5 + 1.5 × 0.75 = 1.625.
		foreach (var scale in new[] { 0.5f, 0.5f, middle, 2f })
		{
			Assert.Equal(Vector3.one * scale, p.transform.localScale);
			Assert.Equal(scale == 2f ? 1 : 0, p.done);
			Engine.Run(scale == middle ? 0.5f + Engine.FrameStep : 0.5f);
		}
	}

	[Theory]
	[InlineData(true, 140f, true, Dir.Back)]
	[InlineData(true, -140f, true, Dir.Forward)]
	[InlineData(false, -140f, true, Dir.Back)]
	[InlineData(false, 140f, false, Dir.Forward)]
	[InlineData(true, 120f, true, Dir.None)]
	[InlineData(false, 120f, true, Dir.None)]
	public void PullPastMarginAsksForRefreshAndLocksView(bool horizontal, float shift, bool accept, Dir expected)
	{
		var go = new GameObject("list");
		go.AddComponent<UIPanel>().clipArea = new Bounds(Vector3.zero, new Vector3(100f, 100f));
		var view = go.AddComponent<UIScrollView>();
		view.canMoveHorizontally = horizontal;
		view.canMoveVertically = !horizontal;
		var along = horizontal ? new Vector3(1f, 0f) : Vector3.up;
		// The content is 300 long on the scroll axis against a 100 clip and is centred at shift.
		// At 140 its near edge lies at -10, which is 40 inside the clip edge at -50, and that
		// counts as a pull. At 120 the gap is only 20, and no direction is asked. The same
		// direction needs opposite signs on the two axes.
		view.bounds = new Bounds(along * shift, Vector3.one * 100f + along * 200f);
		view.currentMomentum = Vector3.one;
		var pull = go.AddComponent<UIPullToRefresh>();
		var asked = Dir.None;
		bool spin = false;
		pull.onPull = d => { asked = d; return accept; };
		pull.setKurukuruActive = (on, d) => spin = on;
		view.onDragFinished();
		// Only an accepted pull locks the view: it is disabled, the spinner turns on and momentum
		// is zeroed. A refused pull, or no pull at all, leaves all three as they were.
		bool locked = accept && expected != Dir.None;
		Assert.Equal(new object[] { expected, !locked, locked, locked ? Vector3.zero : Vector3.one }, new object[] { asked, view.enabled, spin, view.currentMomentum });
		// OnWillRefreshList unlocks the view and stops the spinner.
		pull.OnWillRefreshList();
		Assert.True(view.enabled && !spin);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CaptureIsWrittenFramesLaterAndReadOrNullAfterWait(bool capture)
	{
		var path = Path.Combine(Application.persistentDataPath, "SNSShareScreenCapture.png");
		File.WriteAllText(path, "old");
		var host = new GameObject("host").AddComponent<Probe>();
		bool done = false, handled = false;
		byte[] bytes = null;
		if (capture) host.StartCoroutine(SNSScreenCapture.CaptureScreen(() => done = true));
		else SNSScreenCapture.DeleteImageFileIfAny();
		// Either path removes the stale file written above before any frame runs.
		Assert.False(File.Exists(path));
		host.StartCoroutine(SNSScreenCapture.WaitAndReadImage(b => { handled = true; bytes = b; }));
		// With capture, the file and the callback are done within two frames. The reader has
		// answered 1.5 seconds later only when a file exists; otherwise it answers null after a
		// further second.
		Engine.Run(2 * Engine.FrameStep);
		Assert.Equal(capture, done && File.Exists(path));
		Engine.Run(1.5f);
		Assert.Equal(capture, handled);
		Engine.Run(1f);
		var image = new Texture2D(1, 1);
		Assert.True(handled && (capture ? image.LoadImage(bytes) && image.height == Screen.height : bytes == null));
	}
}
