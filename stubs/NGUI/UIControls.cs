// Stand-in for the UI toolkit's controls (NGUI): progress bar, input field and button, holding their state.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIInput : MonoBehaviour
{
	/// <summary>The label that shows the value.</summary>
	[SerializeField] public UILabel label;
	private string current = string.Empty;

	public string value
	{
		get { return current; }
		set
		{
			current = value ?? string.Empty;
			if (label != null)
			{
				label.text = current;
			}
		}
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
