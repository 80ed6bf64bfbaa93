using System;
using UnityEngine;

public enum LanguageCode
{
	en,
	ja,
	zht
}

/// <summary>
/// The device's own settings, kept in PlayerPrefs.
/// </summary>
public class DeviceInfo
{
	public static readonly DeviceInfo Instance = new DeviceInfo();

	public bool CanPlayBgm { get { return Flag("CanPlayBgm"); } }
	public bool CanPlaySe { get { return Flag("CanPlaySe"); } }
	public bool CanPlayVoice { get { return Flag("CanPlayVoice"); } }

	public LanguageCode LanguageCode
	{
		get { return (LanguageCode)Enum.Parse(typeof(LanguageCode), PlayerPrefs.GetString("LanguageCode", "en")); }
	}

	/// <summary>Version of the master database on the device; -1 when there is none.</summary>
	public int MasterVersion
	{
		get { return PlayerPrefs.GetInt("MasterVersion", -1); }
		set { PlayerPrefs.SetInt("MasterVersion", value); }
	}

	/// <summary>The chosen graphics quality level; the engine's current level until one is chosen.</summary>
	public int GraphicsQuality
	{
		get { return PlayerPrefs.GetInt("GraphicsQuality", QualitySettings.GetQualityLevel()); }
		set { PlayerPrefs.SetInt("GraphicsQuality", value); }
	}

	/// <summary>The registered player's id; 0 when none is registered.</summary>
	public long PersonId
	{
		get
		{
			long id;
			return long.TryParse(PlayerPrefs.GetString("PersonId"), out id) ? id : 0;
		}
	}

	/// <summary>A switch saved as 1 or 0; on until set.</summary>
	private static bool Flag(string key)
	{
		return PlayerPrefs.GetInt(key, 1) != 0;
	}
}
