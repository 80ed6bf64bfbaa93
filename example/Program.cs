using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>The host: starts Game, runs the engine's frames and hands each typed line to the top screen.</summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("Game").AddComponent<Game>();
		Step();
		string line;
		while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line);
			try
			{
				Run(line);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("error: " + e.InnerException.Message);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
			Step();
		}
	}

	/// <summary>type TEXT, back, wait SECONDS, or NAME [ARG…]: the method NAME of the top screen.</summary>
	private static void Run(string line)
	{
		var parts = line.Split(' ');
		var top = UISceneManager.Instance.Top;
		if (top == null)
		{
			Console.WriteLine("no screen");
			return;
		}
		switch (parts[0])
		{
			case "type":
				top.GetComponentInChildren<UIInput>().value = line.Substring(4).Trim();
				return;
			case "back":
				top.OnBackKey();
				return;
			case "wait":
				Engine.Run(float.Parse(parts[1], CultureInfo.InvariantCulture));
				return;
		}
		var method = top.GetType().GetMethod(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method == null)
		{
			Console.WriteLine("no " + parts[0] + " on " + top.Name);
			return;
		}
		var parameters = method.GetParameters();
		var args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++)
		{
			args[i] = i + 1 < parts.Length ? Convert.ChangeType(parts[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture) : parameters[i].DefaultValue;
		}
		method.Invoke(top, args);
	}

	/// <summary>Lets a second of game time pass, then prints the scene, the screens, the top screen's labels and the BGM.</summary>
	private static void Step()
	{
		Engine.Run(1f);
		var manager = UISceneManager.Instance;
		var names = new System.Collections.Generic.List<string>();
		foreach (var screen in manager.Screens)
		{
			names.Add(screen.Name);
		}
		Console.WriteLine("scene: " + Game.Instance.Scene + (manager.IsLoadingIndicatorShown ? "  (loading indicator)" : ""));
		Console.WriteLine("screens: " + string.Join(" > ", names));
		if (manager.Top != null)
		{
			foreach (var label in manager.Top.GetComponentsInChildren<UILabel>())
			{
				var text = label.text.Replace('\n', ' ');
				if (text.Length > 0)
				{
					Console.WriteLine("  " + label.name + ": " + (text.Length > 100 ? text.Substring(0, 100) + "…" : text));
				}
			}
		}
		Console.WriteLine("bgm: " + SoundManager.Instance.CurBgmName);
	}
}
