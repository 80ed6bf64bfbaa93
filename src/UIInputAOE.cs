/// <summary>The game's input field.</summary>
public class UIInputAOE : UIInput
{
	/// <summary>The value is longer than its label shows.</summary>
	public bool IsOverflow { get { return label.processedText.Length < value.Length; } }
}
