using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

public enum PriorityEnum
{
	Asynchronous
}

public enum LifeTimeEnum
{
	OnLevelChange
}

/// <summary>
/// Prefabs from Resources, and assets named "bundle|asset" from the asset bundles downloaded into
/// the local cache. The bundles here hold textures, loaded as blank placeholders.
/// </summary>
public static class ResourceManager
{
	/// <summary>Bytes a download writes into the cache each frame.</summary>
	private const int ChunkBytes = 64 * 1024;

	private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
	/// <summary>Bundles being written into the cache, which a load request waits for.</summary>
	private static readonly HashSet<string> downloading = new HashSet<string>();
	private static Runner runner;

	/// <summary>A bundle's download size in bytes (0 when the server does not list it).</summary>
	public static Func<string, long> SizeProviderFunc = name => Model.Instance.Server.GetBundleSize(name);

	private class Runner : MonoBehaviour
	{
	}

	public static GameObject Spawn(string prefabPath, Transform parent = null, CategoryEnum category = CategoryEnum.Common)
	{
		var go = Resources.Load<GameObject>(prefabPath);
		if (go != null && parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	public static void Unspawn(GameObject go)
	{
		Object.Destroy(go);
	}

	/// <summary>The asset, loaded when its bundle is cached; else null.</summary>
	public static T Get<T>(string name, CategoryEnum category = CategoryEnum.Common) where T : Object
	{
		Object asset;
		if (!assets.TryGetValue(name, out asset) && IsCached(name.Split('|')[0]))
		{
			asset = assets[name] = new Texture2D(256, 256) { name = name };
		}
		return asset as T;
	}

	/// <summary>True when the asset is already loaded, so it needs no request.</summary>
	public static bool ReserveIfContains(string name)
	{
		return assets.ContainsKey(name);
	}

	public static void AddLoadRequest<T>(string name, PriorityEnum priority, LifeTimeEnum lifeTime, Action<Type, string> onLoaded) where T : Object
	{
		AddLoadRequest<T>(new[] { name }, priority, lifeTime, onLoaded);
	}

	/// <summary>Loads each asset on a later frame, fetching its bundle first when it is not cached, and calls back with its name (a bundle that cannot be had leaves the asset null).</summary>
	public static void AddLoadRequest<T>(IEnumerable<string> names, PriorityEnum priority, LifeTimeEnum lifeTime, Action<Type, string> onLoaded) where T : Object
	{
		Run(Load<T>(new List<string>(names), onLoaded));
	}

	private static IEnumerator Load<T>(List<string> names, Action<Type, string> onLoaded) where T : Object
	{
		foreach (var name in names)
		{
			yield return null;
			string bundle = name.Split('|')[0];
			while (downloading.Contains(bundle))
			{
				yield return null;
			}
			if (!IsCached(bundle))
			{
				yield return Download(new List<string> { bundle }, (speed, current, total, done, failed) => { });
			}
			onLoaded(typeof(T), name);
		}
	}

	/// <summary>The names whose bundles are not cached yet.</summary>
	public static List<string> CleanupDownloadList(IEnumerable<string> names)
	{
		var list = new List<string>();
		foreach (var name in names)
		{
			if (!IsCached(name) && !list.Contains(name))
			{
				list.Add(name);
			}
		}
		return list;
	}

	/// <summary>
	/// Downloads the bundles from the server into the cache over frames. progress(speed in bytes/s,
	/// current bytes, total bytes, files done, files failed) follows each step; a file the server
	/// lacks counts as failed, and the last call has current bytes equal to the total.
	/// </summary>
	public static void DownloadAssetBundles(ICollection<string> names, Action<long, long, long, long, long> progress)
	{
		Run(Download(new List<string>(names), progress));
	}

	private static IEnumerator Download(List<string> names, Action<long, long, long, long, long> progress)
	{
		if (Model.Instance.Server == null)
		{
			Model.Instance.InitConnection();
		}
		long total = 0, current = 0, done = 0, failed = 0;
		foreach (var name in names)
		{
			total += SizeProviderFunc(name);
		}
		float start = Time.time;
		Action report = () => progress((long)(current / Mathf.Max(Time.time - start, Engine.FrameStep)), current, total, done, failed);
		Directory.CreateDirectory(Caching.cachePath);
		foreach (var name in names)
		{
			var bytes = Model.Instance.Server.GetBundle(name);
			if (bytes == null)
			{
				failed++;
				current += SizeProviderFunc(name);
				report();
				continue;
			}
			downloading.Add(name);
			var part = CachePath(name) + ".part";
			File.WriteAllBytes(part, new byte[0]);
			for (int at = 0; at < bytes.Length; at += ChunkBytes)
			{
				yield return null;
				int count = Math.Min(ChunkBytes, bytes.Length - at);
				using (var file = new FileStream(part, FileMode.Append))
				{
					file.Write(bytes, at, count);
				}
				current += count;
				if (at + count < bytes.Length)
				{
					report();
				}
			}
			File.Move(part, CachePath(name), true);
			downloading.Remove(name);
			done++;
			report();
		}
		if (names.Count == 0)
		{
			report();
		}
	}

	/// <summary>Empties the cache and drops the loaded assets and the downloads under way.</summary>
	public static void FormatFilesystem()
	{
		Caching.CleanCache();
		assets.Clear();
		downloading.Clear();
	}

	private static bool IsCached(string bundle)
	{
		return File.Exists(CachePath(bundle));
	}

	private static string CachePath(string bundle)
	{
		return Path.Combine(Caching.cachePath, bundle);
	}

	private static void Run(IEnumerator routine)
	{
		if (runner == null)
		{
			var go = new GameObject("ResourceManager");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(routine);
	}
}
