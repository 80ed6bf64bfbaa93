// Stand-in for the UI toolkit's widgets (NGUI): it renders nothing and holds the state a screen would show.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 200;
	public int height = 100;
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 16;

	/// <summary>The text as the label shows it: the characters that fit its width, one character fontSize wide.</summary>
	public string processedText
	{
		get
		{
			int fit = width / Mathf.Max(1, fontSize);
			return text.Length > fit ? text.Substring(0, fit) : text;
		}
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISprite : UIWidget
{
}
