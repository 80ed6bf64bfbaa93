using System;
using System.Globalization;

public static class Utility
{
	private static readonly string[] Suffixes = { "B", "KB", "MB", "GB", "TB" };

	/// <summary>Bytes as "12.3 MB"; as a speed, "12.3 MB/s", when isSize is false.</summary>
	public static string ReadableSuffixes(long bytes, bool isSize)
	{
		double value = bytes;
		int i = 0;
		for (; value >= 1024 && i < Suffixes.Length - 1; i++)
		{
			value /= 1024;
		}
		return value.ToString(i == 0 ? "0" : "0.0", CultureInfo.InvariantCulture) + " " + Suffixes[i] + (isSize ? "" : "/s");
	}

	/// <summary>Space to free, rounded up to whole MB so that freeing it is enough.</summary>
	public static string ReadableFreeSpaceSize(long bytes)
	{
		return Math.Ceiling(bytes / (1024.0 * 1024.0)) + " MB";
	}
}
