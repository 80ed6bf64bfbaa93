/*
 * AoESwitch that lets its children run only while the executor model's HPPercent passes
 * compareType against percent.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
	[TaskCategory("AoE")]
	[TaskDescription("Inspectorで指定したHPの状態であれば、このComposite以下のタスクを処理する。指定したHPの状態でない場合はこのComposite以下のタスクを処理しない。")]
	[TaskIcon("{SkinColor}SequenceIcon.png")]
	public class SwitchHP : AoESwitch
	{
		[SerializeField]
		private BattleAIDefine.CompareType compareType;
		[SerializeField]
		private float percent = 0f;

		protected override bool CheckExecute()
		{
			// 比較条件
			float target = ExecutorModel.HPPercent;
			// percent must use the same scale as ExecutorModel.HPPercent, because the two values
			// are compared as given.
			return BattleAIUtility.Compare(target, percent, compareType);
		}
	}
}
