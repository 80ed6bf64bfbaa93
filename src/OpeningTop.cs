/*
 * Sets itself as the scene root on Awake, then shows name registration when the battle tutorial
 * has just ended, moving progress to InputPlayerInfo, or shows Joga otherwise.
 */
using UnityEngine;

public class OpeningTop : UISceneNode
{
	public override string Name { get { return "OpeningTop"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }
	
	protected override void Awake()
	{
		base.Awake();
		UISceneManager.Instance.Root = this;
	}
	
	private void Start()
	{
		if(Model.Instance.TutorialModel.Progress == TutorialModel.ProgressEnum.BattleTutorialEnd)
		{
			Model.Instance.TutorialModel.Progress = TutorialModel.ProgressEnum.InputPlayerInfo;
			RegisterUI.Show();
		}
		else
		{
			Joga.Show();
		}
	}
}
