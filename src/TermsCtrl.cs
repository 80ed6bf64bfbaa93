/*
 * Shows four legal text tabs whose texts come from dictionary keys plus a suffix. Each text is
 * split with TextChunkSize and '\n' and shown through a just-in-time list, whose protocol spawns
 * one label per chunk. Show sets the mode, which decides whether agree and disagree buttons appear
 * and whether a back button is offered. On the first activation after OnEnable, the terms tab is
 * loaded; OnDisable empties the list. Agree authenticates and goes to the battle tutorial at
 * startup, or returns home after a terms change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daughters;
using UnityEngine;

public class TermsCtrl : UISceneNode
{
	private const int TextChunkSize = 1000;
	
	public class TermsTextListProtocol : JITContentProtocol
	{
		
		public override int Len
		{
			get { return textList.Count; }
		}
		
		public override UIWidget CellAt(int index)
		{
			// Out-of-range indexes return null instead of spawning a cell.
			if(index > textList.Count - 1 || index < 0)
			{
				return null;
			}

			GameObject textObj = ResourceManager.Spawn("Prefabs/Terms/TermsTextCell", this.listRoot.transform, CategoryEnum.Opening);
			UILabel label = textObj.GetComponent<UILabel>();
			// Every cell gets the panel's view width passed in at construction.
			label.width = clipWidth;
			label.text = textList[index];
			
			return label;
		}
		
		public override void Retire(UIWidget cell)
		{
			ResourceManager.Unspawn(cell.gameObject);
		}

		private IList<string> textList;
		private GameObject listRoot;
		private int clipWidth;

		public TermsTextListProtocol(IList<string> list, GameObject parent, int width)
		{
			textList = list;
			listRoot = parent;
			clipWidth = width;
		}
	}

	public enum Mode
	{
		Startup,
		Changed,
		HelpPage
	}

	public static void Show(Mode mode = Mode.HelpPage, Transition transition = null, Action onTransferred = null)
	{
		UISceneManager.Instance.AddScreen(
			"Prefabs/Terms/TermsUI",
			transition,
			CategoryEnum.Opening,
			(go) =>
			{
				var ui = go.GetComponent<TermsCtrl>();
				ui.mode = mode;
				ui.onTransferred = onTransferred;
				switch (mode)
				{
				case Mode.Startup:
				case Mode.Changed:
					ui.buttons.SetActive(true);
					break;
				case Mode.HelpPage:
					ui.buttons.SetActive(false);
					break;
				}
			});
	}

	public override void OnBackKey()
	{
		// While agree and disagree are shown, back acts like disagree and only shows the
		// confirmation dialog.
		if (this.buttons.activeSelf) {
			this.OnDisagreeClicked();
		} else {
			base.OnBackKey();
		}
	}

	public override UISceneAttributes Attributes
	{
		get
		{
			switch (mode)
			{
				case Mode.Startup:
				case Mode.Changed:
					return UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
				case Mode.HelpPage:
				default:
					return UISceneAttributes.ButtonBack | UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame;
			}
		}
	}

	protected override void OnActive()
	{
		base.OnActive();
		// isInit is false after every OnEnable and OnDisable, so the next activation sets the
		// suffix and loads the terms tab.
		if (!isInit)
		{
			SetDicKeySuffix();
			OnTermsClicked();
		}
	}
	
	public override string Name { get { return "TERMS_OF_USE_MAIN_TITLE"; } }

	private Mode mode = Mode.HelpPage;
	
	[SerializeField] private UITab tabTerms = null;
	[SerializeField] private UITab tabPrivacy = null;
	[SerializeField] private UITab tabTrade1 = null;
	[SerializeField] private UITab tabTrade2 = null;

	[SerializeField] private GameObject buttons = null;
	[SerializeField] private GameObject longBgTab = null;
	[SerializeField] private GameObject shortBgTab = null;

	[SerializeField] private UISmartGrid grid = null;
	
	[SerializeField] private UIPanelMod panel = null;
	[SerializeField] private UIJITContent jitContent = null;
	
	private bool isInit;
	private string dicKeySuffix;
	private Action onTransferred;
	
	void OnEnable()
	{
		tabTrade1.gameObject.SetActive(true);
		tabTrade2.gameObject.SetActive(true);
		longBgTab.SetActive(true);
		shortBgTab.SetActive(false);
		grid.Reposition();
		tabTerms.SetDefault(false);
		isInit = false;
	}
	
	void OnDisable()
	{
		jitContent.Empty();
		isInit = false;
	}
	
	private void SetupJitContent(IList<string> list)
	{
		
		if (!isInit)
		{
			isInit = true;
		}
		
		// Each tab click replaces the protocol with one for the new text, and Populate(0) starts
		// again from the first chunk.
		jitContent.proto = new TermsTextListProtocol(list, jitContent.gameObject, (int)panel.GetViewSize().x);
		jitContent.Populate(0);
	}
	
	private void SetDicKeySuffix()
	{
		// Suffix appended to each tab's dictionary key.
		dicKeySuffix = "_GP";
	}
	
	public void OnTermsClicked()
	{
		SetupJitContent(DMUtility.SplitLongTextIntoChunks(DMUtility.GetDicMappedString("TERMS_OF_USE_MAIN_TAB_1_DES" + dicKeySuffix), TextChunkSize, '\n'));
	}
	
	public void OnPrivacyClicked()
	{
		SetupJitContent(DMUtility.SplitLongTextIntoChunks(DMUtility.GetDicMappedString("TERMS_OF_USE_MAIN_TAB_2_DES" + dicKeySuffix), TextChunkSize, '\n'));
	}
	
	public void OnTrade1Clicked()
	{
		SetupJitContent(DMUtility.SplitLongTextIntoChunks(DMUtility.GetDicMappedString("TERMS_OF_USE_MAIN_TAB_3_DES" + dicKeySuffix), TextChunkSize, '\n'));
	}
	
	public void OnTrade2Clicked()
	{
		SetupJitContent(DMUtility.SplitLongTextIntoChunks(DMUtility.GetDicMappedString("TERMS_OF_USE_MAIN_TAB_4_DES" + dicKeySuffix), TextChunkSize, '\n'));
	}
	
	public void OnAgreeClicked()
	{
		// HelpPage has no branch, so agree does nothing in that mode.
		switch(mode)
		{
			case Mode.Startup:
				// Success leads to GotoNext; onTransferred is passed through as the second
				// callback.
				SocialServiceManager.PlatformGameService.Authenticate(
					() => { GotoNext(); },
					onTransferred,
					true);
				break;
			case Mode.Changed:
				Game.Instance.ChangeScene(SceneName.Home);
				break;
		}
	}
	
	public void GotoNext()
	{
		// Once the war background has loaded, it becomes the loading screen image, tutorial
		// progress is set to BattleTutorial, and the battle scene starts.
		LoadTextureHelper.Load("ui-background.unity3d|bg-window-war", () => {
			LoadingScreen.BackgroundImage = ResourceManager.Get<Texture2D>("ui-background.unity3d|bg-window-war", CategoryEnum.Battle);
			Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.BattleTutorial;
			Game.Instance.ChangeScene(SceneName.Battle);
		});
	}
	
	public void OnDisagreeClicked()
	{
		UICommonDialog.Show(
			DMUtility.GetDicMappedString("START_UP_TERMS_OF_USE_CONFIRM"),
			UICommonDialog.ButtonStyle.Positive,
			DMUtility.GetDicMappedString("START_UP_TERMS_OF_USE_OK"), null, true);
	}
}
