using System;
using UnityEngine;

public enum LanguageCode
{
	en,
	ja,
	zht
}

/// <summary>The device's settings and saved values, kept in PlayerPrefs.</summary>
public class DeviceInfo
{
	public static readonly DeviceInfo Instance = new DeviceInfo();

	public bool CanPlayBgm { get { return PlayerPrefs.GetInt("CanPlayBgm", 1) != 0; } }
	public bool CanPlaySe { get { return PlayerPrefs.GetInt("CanPlaySe", 1) != 0; } }
	public bool CanPlayVoice { get { return PlayerPrefs.GetInt("CanPlayVoice", 1) != 0; } }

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

	/// <summary>The registered player's id; 0 when none is registered.</summary>
	public long PersonId
	{
		get
		{
			long id;
			return long.TryParse(PlayerPrefs.GetString("PersonId"), out id) ? id : 0;
		}
	}
}
