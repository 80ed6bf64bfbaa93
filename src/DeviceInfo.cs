using UnityEngine;

/// <summary>
/// The device's own settings, kept in PlayerPrefs.
/// </summary>
public class DeviceInfo
{
	public static readonly DeviceInfo Instance = new DeviceInfo();

	public bool CanPlayBgm { get { return Flag("CanPlayBgm"); } }
	public bool CanPlaySe { get { return Flag("CanPlaySe"); } }
	public bool CanPlayVoice { get { return Flag("CanPlayVoice"); } }

	/// <summary>A switch saved as 1 or 0; on until set.</summary>
	private static bool Flag(string key)
	{
		return PlayerPrefs.GetInt(key, 1) != 0;
	}
}
