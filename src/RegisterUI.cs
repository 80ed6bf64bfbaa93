/*
 * Runs the name registration screen. Show loads the window background through
 * RegisterLoadingCommand, then adds the screen and calls Setup, which disables confirm. checkName
 * normalizes and validates the input on deselect and on confirm. It enables confirm only for an
 * accepted name and remembers the last usable text in preValidName. Confirm stores the name and
 * opens civilization selection.
 */
using Daughters;
using DataModel;
using System;
using UnityEngine;

public class RegisterUI : UISceneNode
{
	private const string bgName = "ui-background.unity3d|bg-window-win";
	
	public override UISceneAttributes Attributes
	{
		get { return UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; }
	}
	
	public override string Name { get { return "NAME_REGISTRATION"; } }
	
	[SerializeField] private UITextureBackground background = null;
	[SerializeField] private UIInputAOE inputArea = null;
	[SerializeField] private UISprite editIcon = null;
	[SerializeField] private UILabel nameLabel = null;
	[SerializeField] private UILabel promptLabel = null;
	[SerializeField] private UIButtonAOE confirmButton = null;
	
	/// <summary>
	/// Last text that checkName accepted or rejected only as too short; it is restored into the
	/// input after an NG-word dialog.
	/// </summary>
	private string preValidName;

	public static void Show()
	{
		var command = new RegisterLoadingCommand();
		Action showScreenAction = () =>
		{
			UISceneManager.Instance.AddScreen("Prefabs/Startup/RegisterUI", new TransitionFade(), CategoryEnum.Opening, (go) =>
			{
				go.GetComponent<RegisterUI>().Setup();
			}, false, false);
		};

		UISceneManager.Instance.ProcessLoadingIndicatorCommand(command, showScreenAction, true);
	}
	
	public void Setup()
	{
		background.mainTexture = ResourceManager.Get<Texture2D>(bgName, CategoryEnum.Opening);
		confirmButton.bright = false;
		confirmButton.isEnabled = false;
		preValidName = string.Empty;
		ResetPromptLabel();
	}
	
	public void OnSelectInputText()
	{
		editIcon.gameObject.SetActive(false);
	}
	
	public void OnDeselectInputText()
	{
		this.checkName();
	}
	
	public void OnConfirmClicked()
	{
		if (!this.checkName()) {
			return;
		}
		
		Model.Instance.PreDataModel.SetName(inputArea.value);
		
		CivilizationSelectScreen.Show(
			CivilizationUIHelper.Trigger.Startup,
			new TransitionFade(), CategoryEnum.Opening);
	}
	
	protected override void OnShowing()
	{
		base.OnShowing();
		
		if (!SoundManager.Instance.IsPlayBGM ("Play_BGM_TITLE")) {
			SoundManager.Instance.PlayBGM ("Play_BGM_TITLE");
		}
	}
	
	private bool checkName()
	{
		var result = Model.Instance.D.TextService.GetNamingStatus(inputArea.value);
		// FinalText replaces the input before the status check, so every branch works on the
		// normalized text.
		inputArea.value = result.FinalText;
		switch (result.Status) {
		// Too short: the text is kept as preValidName, but confirm is disabled and the prompt is
		// reset.
		case TextStatus.SHORT:
		{
			this.preValidName = inputArea.value;
			this.confirmButton.bright = false;
			this.confirmButton.isEnabled = false;
			this.ResetPromptLabel();
			return false;
		}
		case TextStatus.NGWORD:
		{
			var wordsArrangedByComma = result.IncludedNgWord;
			UICommonDialog.Show(
				string.Format( DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_DES"), wordsArrangedByComma),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_NGWORD_OK"),
				(int i) => {
					// Reverts to the previous name; if that is empty, the prompt text and edit
					// icon come back.
					inputArea.value = this.preValidName;
					if (string.IsNullOrEmpty(this.preValidName)) {
						this.ResetPromptLabel();
					}
				},
				true);
			return false;
		}
		}
		
		// Overflow is only reported; the input is replaced by the label's processedText and the
		// name is still accepted.
		if (inputArea.IsOverflow)
		{
			UICommonDialog.Show(
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS"),
				UICommonDialog.ButtonStyle.Positive,
				DMUtility.GetDicMappedString("INPUT_DIALOG_ERROR_OVER_NUMBER_OF_CHARACTERS_OK"), null, true);
			inputArea.value = inputArea.label.processedText;
		}

		this.preValidName = inputArea.value;
		this.confirmButton.bright = true;
		this.confirmButton.isEnabled = true;
		this.promptLabel.text = DMUtility.GetDicMappedString("NAME_SELECT_CONFIRM");
		return true;
	}
	
	private void ResetPromptLabel()
	{
		promptLabel.text = DMUtility.GetDicMappedString("NAME_SELECT_DESCRIPTION");
		editIcon.gameObject.SetActive(true);
	}

	class RegisterLoadingCommand : ILoadingIndicatorCommand
	{
		private int required = 0;
		private int count = 0;

		public bool isDone
		{
			get { return required == count; }
		}
		public void Process()
		{
			// Requests the background only when it is not already reserved; otherwise required
			// stays 0 and isDone is true at once.
			if (!ResourceManager.ReserveIfContains(bgName))
			{
				required += 1;
				ResourceManager.AddLoadRequest<Texture2D>(bgName, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (type, name) =>
				{
					count += 1;
				});
			}
		}
	}

}
