using Daughters;
using UnityEngine;

/// <summary>The graphics quality dialog: a label for each of the engine's quality levels, the current one marked; a level's button sets it.</summary>
public class GraphicsQualitySettingDialog : UISceneNode
{
	[SerializeField] private UILabel title = null;

	public override string Name { get { return "GraphicsQualitySettingDialog"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	public static void Show(bool fromTitle)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/GraphicsQualitySettingDialog", new TransitionFade(), CategoryEnum.Common, null);
	}

	protected override void Awake()
	{
		base.Awake();
		this.title.text = DMUtility.GetDicMappedString("GRAPHICS_QUALITY_TITLE");
		for (int i = 0; i < QualitySettings.names.Length; i++)
		{
			var label = new GameObject("level" + i).AddComponent<UILabel>();
			label.transform.SetParent(this.transform);
			label.text = i == QualitySettings.GetQualityLevel() ? string.Format(DMUtility.GetDicMappedString("GRAPHICS_QUALITY_CURRENT"), QualitySettings.names[i]) : QualitySettings.names[i];
		}
	}

	/// <summary>The button of a level: sets it, keeps it among the device's settings and closes the dialog.</summary>
	public void OnClickButton(int level)
	{
		QualitySettings.SetQualityLevel(level);
		DeviceInfo.Instance.GraphicsQuality = level;
		UISceneManager.Instance.RemoveScreen();
	}
}
