/// <summary>The graphics quality dialog; choosing a quality is its own job, outside this code.</summary>
public class GraphicsQualitySettingDialog : UISceneNode
{
	public override string Name { get { return "GraphicsQualitySettingDialog"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.StrongDialog; } }

	public static void Show(bool fromTitle)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Common/GraphicsQualitySettingDialog", new TransitionFade(), CategoryEnum.Common, null);
	}
}
