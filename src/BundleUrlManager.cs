using System.Collections.Generic;
using System.Linq;

/// <summary>The asset bundles the game uses, as the server lists them.</summary>
public static class BundleUrlManager
{
	private static List<string> fileList;

	public static void SetFileList(List<string> list)
	{
		fileList = list;
	}

	/// <summary>The list set last; fetched from the server when unset.</summary>
	public static List<string> GetFileList()
	{
		if (fileList == null)
		{
			fileList = Model.Instance.Server.Bundles.Select(b => b.Name).ToList();
		}
		return fileList;
	}
}
