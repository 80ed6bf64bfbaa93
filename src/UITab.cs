using UnityEngine;

/// <summary>One tab of a row of sibling tabs; one of them is selected.</summary>
public class UITab : MonoBehaviour
{
	public bool isSelected;

	/// <summary>Selects this tab and clears its siblings; animate is the renderer's part.</summary>
	public void SetDefault(bool animate)
	{
		foreach (var tab in transform.parent.GetComponentsInChildren<UITab>(true))
		{
			tab.isSelected = tab == this;
		}
	}
}
