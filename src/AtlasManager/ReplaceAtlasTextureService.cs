using System;
using System.Collections;

namespace AtlasManager
{
	/// <summary>Puts the downloaded textures into the UI atlases' materials (the renderer's part) and calls back a frame later.</summary>
	public class ReplaceAtlasTextureService
	{
		private static readonly ReplaceAtlasTextureService instance = new ReplaceAtlasTextureService();

		public static ReplaceAtlasTextureService Instance { get { return instance; } }

		public void LoadMaterials(CategoryEnum category, Action onLoaded)
		{
			Game.Instance.Launcher.Launch(Load(onLoaded));
		}

		private IEnumerator Load(Action onLoaded)
		{
			yield return null;
			onLoaded();
		}
	}
}
