using System.Collections;
using UnityEngine;

/// <summary>The opening logo screen: shown for a moment, then it hands on to the title.</summary>
public class Joga : UISceneNode
{
	public const float DisplayTime = 2f;

	public override string Name { get { return "Joga"; } }
	public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }

	public static void Show()
	{
		UISceneManager.Instance.AddScreen("Prefabs/Startup/Joga", new TransitionFade(), CategoryEnum.Opening, null);
	}

	private IEnumerator Start()
	{
		for (float end = Time.time + DisplayTime; Time.time < end;)
		{
			yield return null;
		}
		UISceneManager.Instance.RemoveScreen();
		Title.Show();
	}
}
