// Stand-in for the audio middleware's engine API (Wwise): keeps each game parameter (RTPC) value by name.
using System.Collections.Generic;
using UnityEngine;

public enum AKRESULT
{
	AK_Success = 1,
}

public static class AkSoundEngine
{
	private static readonly Dictionary<string, float> rtpc = new Dictionary<string, float>();

	public static AKRESULT SetRTPCValue(string name, float value)
	{
		rtpc[name] = value;
		return AKRESULT.AK_Success;
	}

	/// <summary>The last value set under name (0 when never set).</summary>
	public static float GetRTPCValue(string name)
	{
		float value;
		rtpc.TryGetValue(name, out value);
		return value;
	}
}

/// <summary>Marks the object that 3D sounds are heard from.</summary>
public class AkAudioListener : MonoBehaviour
{
}
