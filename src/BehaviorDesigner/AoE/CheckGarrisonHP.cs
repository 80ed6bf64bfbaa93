/*
 * Conditional that compares the remaining HP ratio of this unit's own garrison, or the enemy's,
 * with percent using compareType. The target group and garrison are resolved on every update, so a
 * garrison that appears after awake is still found. A missing garrison gives Failure.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;


namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// AoE CheckGarrisonHP
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("本拠地の残り体力を判定する")]
    public class CheckGarrisonHP : Conditional
    {
        [SerializeField]
        private BattleAIDefine.GroupType groupType;
        [SerializeField]
        private BattleAIDefine.CompareType compareType;
        [SerializeField]
        private float percent = 0;

        private Battle.DisplayObject displayObject;

        public override void OnAwake()
        {

            displayObject = transform.parent.GetComponent<Battle.DisplayObject>();

        }

        public override TaskStatus OnUpdate()
        {
            int targetGroupId = displayObject.ModelAdaptor.GroupId;
            // Enemy means the battalion that GetOtherBattalion returns for this unit's group.
            if (this.groupType == BattleAIDefine.GroupType.enemy)
            {
                var targetBattalion = BattleBattalionModel.GetOtherBattalion(targetGroupId);

                targetGroupId = targetBattalion.GroupId;
            }

            var garrison = BattleGarrisonModel.Get(targetGroupId);
            if (garrison == null)
            {
                return TaskStatus.Failure;
            }

            var currentHp = garrison.ParameterModel.HP;
            var maxHp = garrison.ParameterModel.MaxHP;
            // HP over max HP as a fraction: 250 of 1000 gives 0.25, so percent is compared on that
            // 0 to 1 scale.
            var currentPercent = (float)currentHp / maxHp;

            //残り体力割合が判定を満たせばSuccess, そうでなければ失敗を返す
            if (BattleAIUtility.Compare(currentPercent, this.percent, this.compareType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
