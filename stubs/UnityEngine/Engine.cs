// Stand-in for the engine's player loop (UnityEngine): runs frames, lifecycle methods and coroutines; the host calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The frame entry that the host (the example, the tests) calls.</summary>
	public static class Engine
	{
		/// <summary>Game time that one frame advances.</summary>
		public const float FrameStep = 1f / 30f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		private static readonly List<Action> endOfFrame = new List<Action>();

		/// <summary>Runs one frame: Start, Update, coroutines, then end-of-frame work.</summary>
		public static void Frame()
		{
			Time.deltaTime = FrameStep;
			Time.time += FrameStep;
			Time.frameCount++;
			foreach (var go in objects.ToArray())
			{
				foreach (var b in go.GetComponents<MonoBehaviour>())
				{
					if (!b.isActiveAndEnabled)
					{
						continue;
					}
					if (!b.started)
					{
						b.started = true;
						b.CallByName("Start");
					}
					if (b.isActiveAndEnabled)
					{
						b.CallByName("Update");
					}
				}
			}
			foreach (var go in objects.ToArray())
			{
				foreach (var b in go.GetComponents<MonoBehaviour>())
				{
					b.StepCoroutines();
				}
			}
			var actions = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (var action in actions)
			{
				action();
			}
		}

		/// <summary>Runs frames until that much game time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.CeilToInt(seconds / FrameStep - 0.001f);
			for (int i = 0; i < frames; i++)
			{
				Frame();
			}
		}

		/// <summary>Destroys every object and resets time: a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
			{
				go.DestroyNow();
			}
			objects.Clear();
			endOfFrame.Clear();
			Time.time = 0f;
			Time.frameCount = 0;
		}

		/// <summary>Destroys every object not kept across loads, as a scene change does.</summary>
		public static void UnloadScene()
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.keepOnLoad && go.transform.parent == null)
				{
					go.DestroyNow();
				}
			}
		}

		internal static void AtEndOfFrame(Action action)
		{
			endOfFrame.Add(action);
		}
	}

	public sealed class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal int stepFrame = Time.frameCount;

		public bool IsDone { get { return stack.Count == 0; } }
	}

	public class MonoBehaviour : Behaviour
	{
		private readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal void StepCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (!isActiveAndEnabled)
				{
					return;
				}
				if (co.stepFrame == Time.frameCount)
				{
					continue;
				}
				co.stepFrame = Time.frameCount;
				Step(co);
			}
			coroutines.RemoveAll(c => c.IsDone);
		}

		/// <summary>Runs the coroutine to its next wait: a nested IEnumerator runs at once, null waits a frame.</summary>
		private static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				var waitFor = top.Current as Coroutine;
				if (waitFor != null && !waitFor.IsDone)
				{
					return;
				}
				if (!top.MoveNext())
				{
					co.stack.Pop();
					continue;
				}
				var nested = top.Current as IEnumerator;
				if (nested != null)
				{
					co.stack.Push(nested);
					continue;
				}
				// Null or anything else waits a frame; a finished coroutine goes straight on.
				var waited = top.Current as Coroutine;
				if (waited == null || !waited.IsDone)
				{
					return;
				}
			}
		}
	}
}
