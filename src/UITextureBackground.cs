/// <summary>A full-screen background texture.</summary>
public class UITextureBackground : UITexture
{
}
