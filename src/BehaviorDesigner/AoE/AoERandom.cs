/*
 * Composite that runs one randomly chosen child per pass, so its result is that child's result.
 * OnStart picks the right child when Random.value exceeds successProbability. CanExecute allows
 * one execution, and OnEnd resets the index and flag for the next pass.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.AoE
{
	/// <summary>
	/// AoE Random.
	/// 子にActionを2つ持たせ、SuccessProbabilityに0~1の数値を入力すると、この確率で左側のタスクが、残りの確率で右側のタスクが実行される。
	/// その後、実行したタスクのSuccess/Failureを返す
	/// </summary>
	[TaskCategory("AoE")]
	[TaskDescription("子にActionを2つ持たせ、SuccessProbabilityに0〜1の数値を入力すると、この確率で左側のタスクが、残りの確率で右側のタスクが実行される。その後、実行したタスクのSuccess/Failureを返す")]
	public class AoERandom : Composite
	{
		[SerializeField]
		private int seed;
		[SerializeField]
		private float successProbability = .5f;
		[SerializeField]
		private bool useSeed;

		private int currentChildIndex = 0;
		private bool isFirstExecution = true;

		public override void OnAwake()
		{
			if (useSeed)
			{
				// Sets the global UnityEngine.Random seed, which affects every other user of
				// Random as well as this task.
				Random.seed = seed;
			}

			if (children.Count != 2)
			{
				Debug.LogError("AoE Random MUST have 2 Children.");
			}
		}

		public override void OnStart()
		{
			var value = Random.value;

			// With successProbability 0.3, a value of 0.5 picks child 1 and 0.2 keeps child 0; at
			// 1 the left child is always chosen.
			if (value > successProbability)
			{
				currentChildIndex = 1;
			}
		}

		// 現在実行されている子タスクのインデックスを返す.
		public override int CurrentChildIndex()
		{
			return currentChildIndex;
		}

		// 現在実行されている子タスクを実行可能かどうか.
		public override bool CanExecute()
		{
			return isFirstExecution;
		}
		
		// 実行した子タスクの結果を返す.
		public override void OnChildExecuted(TaskStatus childStatus)
		{
			// Moves past the child that ran; with isFirstExecution false, the composite ends after
			// one child.
			currentChildIndex++;
			isFirstExecution = false;
		}

		// 条件によって不定になった場合処理を中断して次のタスクへ.
		public override void OnConditionalAbort(int childIndex)
		{
			currentChildIndex = childIndex;
		}

		// タスクを実行完了.
		public override void OnEnd()
		{
			currentChildIndex = 0;
			isFirstExecution = true;
		}
	}
}
