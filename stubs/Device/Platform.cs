// Stand-in for the phone platform's plug-in: answers for this machine, each answer settable.
using System.IO;
using UnityEngine;

public static class Platform
{
	public static bool Android;
	public static bool Emulator;
	public static bool AssetStateLog;
	public static bool UsbDebuggable;
	/// <summary>Free disk space in KB; null reads the real free space of the data folder's drive.</summary>
	public static long? DiskFreeSpace;

	public static bool IsAndroid() { return Android; }
	public static bool IsEmulator() { return Emulator; }
	public static bool SubscribeAssetStateLog() { return AssetStateLog; }
	public static bool IsUsbDebuggable() { return UsbDebuggable; }

	public static long GetDiskFreeSpace()
	{
		return DiskFreeSpace ?? new DriveInfo(Application.persistentDataPath).AvailableFreeSpace / 1024;
	}
}
