// Stand-in for the behaviour-tree runtime's tasks (BehaviorDesigner.Runtime.Tasks): a leaf runs OnStart, OnUpdate, OnEnd; a parent runs its children.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	/// <summary>
	/// Only Failure and Success exist in this stub. The real runtime's TaskStatus also has Inactive
	/// and Running, so here every task finishes within the tick it starts.
	/// </summary>
	public enum TaskStatus
	{
		Failure,
		Success,
	}

	public abstract class Task
	{
		public GameObject gameObject { get; private set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public virtual void OnAwake()
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}

		internal virtual void Awake(GameObject owner)
		{
			gameObject = owner;
			OnAwake();
		}

		internal virtual TaskStatus Run()
		{
			OnStart();
			var status = OnUpdate();
			OnEnd();
			return status;
		}
	}

	public abstract class ParentTask : Task
	{
		public List<Task> children = new List<Task>();

		public abstract int CurrentChildIndex();

		public abstract bool CanExecute();

		public abstract void OnChildExecuted(TaskStatus childStatus);

		public abstract void OnConditionalAbort(int childIndex);

		internal override void Awake(GameObject owner)
		{
			base.Awake(owner);
			foreach (var child in children)
			{
				child.Awake(owner);
			}
		}

		/// <summary>Runs the child at CurrentChildIndex while CanExecute holds; the status is the last child's, Failure when none ran.</summary>
		internal override TaskStatus Run()
		{
			OnStart();
			var status = TaskStatus.Failure;
			while (CanExecute() && CurrentChildIndex() < children.Count)
			{
				status = children[CurrentChildIndex()].Run();
				OnChildExecuted(status);
			}
			OnEnd();
			return status;
		}
	}

	public abstract class Composite : ParentTask
	{
	}

	public abstract class Conditional : Task
	{
	}

	public class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute(string category)
		{
		}
	}

	public class TaskDescriptionAttribute : Attribute
	{
		public TaskDescriptionAttribute(string description)
		{
		}
	}

	public class TaskIconAttribute : Attribute
	{
		public TaskIconAttribute(string iconPath)
		{
		}
	}
}
