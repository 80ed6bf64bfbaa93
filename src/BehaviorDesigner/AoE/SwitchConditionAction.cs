/*
 * AoESwitch whose gate passes only while the current AI action id from BattleWinLoseConditionModel
 * equals the Inspector's actionId.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// 従来のBehaviorDesignerのディレクターのActionを切り替える処理をAoEとプリタスクでカバーした処理
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("現在進行中の勝敗条件のうちPriorityが高いもののActionIdを満たしていると次へ")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class SwitchConditionAction : AoESwitch
    {
        [SerializeField]
        private int actionId;

        /// <summary>
        /// Overrides CanExecute itself, unlike the other switches here, which override
        /// CheckExecute.
        /// </summary>
        public override bool CanExecute()
        {
            return actionId == BattleWinLoseConditionModel.GetCurrentAiActionId();
        }
    }
}
