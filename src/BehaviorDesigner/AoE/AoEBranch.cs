/*
 * Composite that runs one child per pass and lets other code change which child runs on later
 * passes. On start it registers itself with AoEBranchManager, keyed by the battle model of the
 * parent DisplayObject and the group of the enabled Behavior on this GameObject. Other tasks can
 * then reach it there and call SwitchBranch.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Battle;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// AoE Branch.
	/// 子にタスクを２つ持たせ、基本は左側のタスクを実行します。別Actionで切り替え命令がきたら次から反対側を実行します。
	/// </summary>
	[TaskCategory("AoE")]
	[TaskDescription("子にタスクを２つ持たせ、基本は左側のタスクを実行します。別Actionで切り替え命令がきたら次から反対側を実行します。")]
	public class AoEBranch : Composite
	{
		[SerializeField]
		private int branchNo = 0;

		private int currentChildIndex = 0;
		private bool canExecution = true;

		private Behavior[] behavior = null;

		private DisplayObject displayObject = null;

		public int BranchNo
		{
			get { return branchNo; }
		}

		public override void OnAwake()
		{
			// Collects every Behavior on this GameObject; OnStart picks the enabled one from this
			// array.
			behavior = gameObject.transform.GetComponents<Behavior>();
			displayObject = gameObject.transform.parent.GetComponent<DisplayObject>();
		}

		public override void OnStart()
		{
			Behavior activeBehavior = null;

			// 有効なビヘイビアツリーを探す.
			foreach (var b in behavior)
			{
				// If more than one tree is enabled, the last enabled one in component order is
				// used.
				if (BehaviorManager.instance.IsBehaviorEnabled(b))
				{
					activeBehavior = b;
				}
			}

			// Without an enabled tree or a parent DisplayObject the branch is never registered, so
			// nothing can reach it through the manager.
			if (activeBehavior == null || displayObject == null)
			{
				return;
			}

			AoEBranchManager.AddBranch(displayObject.ModelAdaptor.BattleDataModel, activeBehavior.Group, this);
		}

		// 現在実行されている子タスクのインデックスを返す.
		public override int CurrentChildIndex()
		{
			return currentChildIndex;
		}

		// 現在実行されている子タスクを実行可能かどうか.
		public override bool CanExecute()
		{
			return canExecution;
		}
		
		// 実行した子タスクの結果を返す.
		public override void OnChildExecuted(TaskStatus childStatus)
		{
			// Closing after any child result means only one child runs per pass; OnEnd opens it
			// again for the next pass.
			canExecution = false;
		}

		// 条件によって不定になった場合処理を中断して次のタスクへ.
		public override void OnConditionalAbort(int childIndex)
		{
			currentChildIndex = childIndex;
		}

		// タスクを実行完了.
		public override void OnEnd()
		{
			canExecution = true;
		}

		public void SwitchBranch()
		{
			currentChildIndex += 1;
			// Wraps to the first child: with two children, index 1 becomes 2 and then 0.
			currentChildIndex = currentChildIndex % children.Count;
		}
	}
}
