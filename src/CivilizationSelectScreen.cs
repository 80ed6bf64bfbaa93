/// <summary>The civilization selection; choosing is its own job, outside this code.</summary>
public class CivilizationSelectScreen : UISceneNode
{
	public override string Name { get { return "CIVILIZATION_SELECT"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.WeakHeader | UISceneAttributes.WeakFrame; } }

	public static void Show(CivilizationUIHelper.Trigger trigger, Transition transition, CategoryEnum category)
	{
		UISceneManager.Instance.AddScreen("Prefabs/Civilization/CivilizationSelectScreen", transition, category, null);
	}
}

public static class CivilizationUIHelper
{
	/// <summary>What opened the civilization screens.</summary>
	public enum Trigger
	{
		Startup
	}
}
