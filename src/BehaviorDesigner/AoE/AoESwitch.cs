using BattleModel;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// Base of the Switch* composites: runs its children in order (a sequence) while CheckExecute holds
	/// and no child has failed.
	/// </summary>
	public abstract class AoESwitch : Composite
	{
		private int currentChildIndex = 0;
		private bool childFailed = false;

		/// <summary>The battle model of the DisplayObject on the parent of the tree's object.</summary>
		protected BattleBasicModel ExecutorModel { get; private set; }

		public override void OnAwake()
		{
			ExecutorModel = transform.parent.GetComponent<Battle.DisplayObject>().ModelAdaptor.BattleDataModel;
		}

		protected virtual bool CheckExecute()
		{
			return true;
		}

		public override int CurrentChildIndex()
		{
			return currentChildIndex;
		}

		public override bool CanExecute()
		{
			return !childFailed && CheckExecute();
		}

		public override void OnChildExecuted(TaskStatus childStatus)
		{
			currentChildIndex++;
			childFailed = childStatus == TaskStatus.Failure;
		}

		public override void OnConditionalAbort(int childIndex)
		{
			currentChildIndex = childIndex;
			childFailed = false;
		}

		public override void OnEnd()
		{
			currentChildIndex = 0;
			childFailed = false;
		}
	}
}
