/*
 * Conditional that succeeds when the parent DisplayObject's battle model last attacked within the
 * past sec seconds of BattleTimer.elapsedTime.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// AoE CheckAttacking <br/>
    /// n秒以内に対象が攻撃行動を行ったかどうかを判定する
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("n秒以内に対象が攻撃行動を行ったかどうかを判定する")]
    public class CheckAttacking : Conditional{

        [SerializeField]
        private float sec = 0;

        private BattleBasicModel basicModel;

        public override void OnAwake()
        {
            var disp = transform.parent.GetComponent<Battle.DisplayObject>();

            basicModel = disp.ModelAdaptor.BattleDataModel;
        }

        public override TaskStatus OnUpdate()
        {
            // Start of the time window, clamped to 0 early in the battle. At elapsed 10 and sec 3
            // the window starts at 7, so a last attack at 8 succeeds and one at exactly 7 fails.
            float splitTime = BattleTimer.elapsedTime - sec;
            splitTime = Mathf.Max(0, splitTime);

            float lastAttackingTime = basicModel.LastAttackElapsedTime;

            //n秒以内で攻撃行動があったかどうかを判定する
            if (splitTime < lastAttackingTime)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
