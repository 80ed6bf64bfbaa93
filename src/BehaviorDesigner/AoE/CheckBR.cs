/*
 * Conditional that checks the battle resource count of the battalion for the parent
 * DisplayObject's group against resourceNum, using the compare type chosen in the Inspector. The
 * battalion is looked up once at awake and read on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// バトル用資源所持数をチェックする.
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("バトル用資源の所持数をチェックする")]
    public class CheckBR : Conditional
    {
        [SerializeField]
        private BattleAIDefine.CompareType compareType;
        [SerializeField]
        private int resourceNum;

        private BattleBattalionModel battalionModel;

        public override void OnAwake()
        {
            Battle.DisplayObject disp = transform.parent.GetComponent<Battle.DisplayObject>();
            if (disp != null)
            {
                // Looked up only here; a missing DisplayObject or an unknown group leaves it null,
                // and every update then returns Failure.
                battalionModel = BattleBattalionModel.Get(disp.ModelAdaptor.GroupId);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // バトルモデルがなかったら続行できない
            if (this.battalionModel == null)
            {
                return TaskStatus.Failure;
            }

            // Inspectorで受け取った比較タイプで比較
            if (BattleAIUtility.Compare(this.battalionModel.BattleResources, this.resourceNum, this.compareType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
