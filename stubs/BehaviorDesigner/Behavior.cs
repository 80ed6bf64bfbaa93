// Stand-in for the behaviour-tree runtime (BehaviorDesigner.Runtime): a component holding a task tree, ticked once an engine frame.
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public class Behavior : MonoBehaviour
	{
		private bool tasksAwoken;

		public int Group { get; set; }

		/// <summary>The tree's root; its tasks act on this component's object.</summary>
		public Task RootTask { get; set; }

		/// <summary>The root's status after the last tick.</summary>
		public TaskStatus ExecutionStatus { get; private set; }

		private void Update()
		{
			if (!tasksAwoken)
			{
				tasksAwoken = true;
				RootTask.Awake(gameObject);
			}
			ExecutionStatus = RootTask.Run();
		}
	}

	public class BehaviorManager
	{
		public static readonly BehaviorManager instance = new BehaviorManager();

		/// <summary>An enabled Behavior on an active object is ticked each frame.</summary>
		public bool IsBehaviorEnabled(Behavior behavior)
		{
			return behavior.isActiveAndEnabled;
		}
	}
}
