/*
 * AoESwitch that lets its children run only while the executor model reports targetSignal as on.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// Inspectorで指定したシグナルであれば、このComposite以下のタスクを処理する。
    /// 指定したシグナルでない場合はこのComposite以下のタスクを処理しない。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("Inspectorで指定したシグナルであれば、このComposite以下のタスクを処理する。指定したシグナルでない場合はこのComposite以下のタスクを処理しない。")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class SwitchSignal : AoESwitch
    {
        [SerializeField]
        private BattleAIDefine.AISignal targetSignal;

        protected override bool CheckExecute()
        {
            // Nothing is cached here; the result depends only on the executor's signal state at
            // the moment of the call.
            return ExecutorModel.IsOnSignal(targetSignal);
        }
    }
}
