// Stand-in for the engine's runtime services (UnityEngine): time, screen, quality levels, application, camera, debug, saved values, prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = Engine.FrameStep;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// Min and max are dropped in this stub, unlike Unity, whose RangeAttribute keeps them in
		/// its min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 1136 in this stub, unlike Unity, where width and height report the
		/// current screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	/// <summary>The quality levels of a usual mobile project; what a level draws is the renderer's part.</summary>
	public static class QualitySettings
	{
		public static readonly string[] names = { "Low", "Medium", "High" };
		private static int level = 1;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Application
	{
		/// <summary>GAME_DATA_DIR, else a folder "data" under the working directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
				{
					dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
				}
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>Set by Quit; the host stops its frames.</summary>
		public static bool isQuitRequested { get; set; }

		public static void Quit()
		{
			isQuitRequested = true;
		}

		/// <summary>The renderer's part: a blank PNG of the screen's size, written at the end of the frame.</summary>
		public static void CaptureScreenshot(string path)
		{
			Engine.AtEndOfFrame(() => File.WriteAllBytes(path, Texture2D.BlankPng(Screen.width, Screen.height)));
		}
	}

	public static class Caching
	{
		/// <summary>Folder of the downloaded asset-bundle cache.</summary>
		public static string cachePath { get { return Path.Combine(Application.persistentDataPath, "cache"); } }

		public static bool CleanCache()
		{
			if (Directory.Exists(cachePath))
			{
				Directory.Delete(cachePath, true);
			}
			return true;
		}
	}

	public class Camera : Behaviour
	{
		private static Camera mainCamera;

		public static Camera main
		{
			// With no camera, this stub makes one named Main Camera at (0, 1, -10) and keeps it
			// across loads, unlike Unity, which returns the first enabled camera tagged MainCamera
			// or null when there is none.
			get
			{
				if (mainCamera == null)
				{
					var go = new GameObject("Main Camera");
					go.transform.position = new Vector3(0f, 1f, -10f);
					DontDestroyOnLoad(go);
					mainCamera = go.AddComponent<Camera>();
				}
				return mainCamera;
			}
		}
	}

	/// <summary>Editor drawing: keeps the colour, draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads a PNG's size from its header; the pixels are the renderer's part.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only the PNG signature letters are checked and only the size is read; Unity also
			// decodes JPG data and the pixels, so JPG data gives false here but loads in Unity.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
			{
				return false;
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		/// <summary>A white RGB PNG of the given size.</summary>
		internal static byte[] BlankPng(int width, int height)
		{
			var raw = new MemoryStream();
			var row = new byte[1 + width * 3];
			for (int i = 1; i < row.Length; i++)
			{
				row[i] = 255;
			}
			using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				for (int y = 0; y < height; y++)
				{
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void BigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			var buffer = new byte[12 + data.Length];
			BigEndian(buffer, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				buffer[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, buffer, 8, data.Length);
			uint crc = 0xffffffff;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BigEndian(buffer, 8 + data.Length, (int)~crc);
			s.Write(buffer, 0, buffer.Length);
		}
	}

	/// <summary>The device's saved values: a key=value text file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		private static Dictionary<string, string> Read()
		{
			var values = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (var line in File.ReadAllLines(FilePath))
				{
					int at = line.IndexOf('=');
					if (at > 0)
					{
						values[line.Substring(0, at)] = line.Substring(at + 1);
					}
				}
			}
			return values;
		}

		private static void Write(Dictionary<string, string> values)
		{
			var lines = new List<string>();
			foreach (var pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}

		private static void Set(string key, string value)
		{
			var values = Read();
			values[key] = value;
			Write(values);
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
	}

	/// <summary>
	/// Prefabs: a text file Resources/&lt;path&gt;.prefab naming the root's components, one type a line;
	/// a line "-name" makes the wired child of that name start inactive.
	/// Loading creates the object, adds them, and gives each null [SerializeField] field of a
	/// GameObject or component type a new child object named after the field.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			if (!File.Exists(file))
			{
				return null;
			}
			var go = new GameObject(Path.GetFileName(path));
			var added = new List<Component>();
			var inactive = new HashSet<string>();
			Engine.loading = true;
			try
			{
				foreach (var line in File.ReadAllLines(file))
				{
					var typeName = line.Trim();
					if (typeName.StartsWith("-"))
					{
						inactive.Add(typeName.Substring(1));
					}
					else if (typeName.Length > 0)
					{
						added.Add(go.AddComponent(FindType(typeName)));
					}
				}
				foreach (var c in added.ToArray())
				{
					Wire(c, 2, added, inactive);
				}
			}
			finally
			{
				Engine.loading = false;
			}
			foreach (var c in added)
			{
				c.Wake();
			}
			return go;
		}

		private static Type FindType(string typeName)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var type = assembly.GetType(typeName);
				if (type != null)
				{
					return type;
				}
			}
			throw new UnityException("unknown component type " + typeName);
		}

		private static void Wire(Component c, int depth, List<Component> created, HashSet<string> inactive)
		{
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(SerializeField), false) || f.GetValue(c) != null)
					{
						continue;
					}
					bool isObject = f.FieldType == typeof(GameObject);
					bool isComponent = typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract;
					if (!isObject && !isComponent)
					{
						continue;
					}
					var child = new GameObject(f.Name);
					child.transform.SetParent(c.transform);
					child.SetActive(!inactive.Contains(f.Name));
					if (isObject)
					{
						f.SetValue(c, child);
						continue;
					}
					var component = f.FieldType == typeof(Transform) ? child.transform : child.AddComponent(f.FieldType);
					f.SetValue(c, component);
					created.Insert(0, component);
					if (depth > 0)
					{
						Wire(component, depth - 1, created, inactive);
					}
				}
			}
		}
	}
}
