/*
 * Conditional that compares the squared distance between this unit's center and a garrison's
 * center with the squared target distance via compareType. The garrison, own or enemy, is resolved
 * once at awake. For the enemy garrison the check also fails unless that garrison is within this
 * group's eyesight.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// AoE Condition「英雄が本拠地から距離Xにいるかどうか」
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("英雄自身と指定した本拠地の距離を判定する。指定距離をCompareTypeで比較する。")]
    public class CheckDistanceFromGarrison : Conditional
    {
        [SerializeField]
        private BattleAIDefine.GroupType groupType;

        [SerializeField]
        private BattleAIDefine.CompareType compareType;

        [SerializeField]
        private float targetDistance;

        private Battle.DisplayObject displayObject;

        private float targetDistanceSqr;
        private BattleGarrisonModel garrison = null;

        public override void OnAwake()
        {
            displayObject = transform.parent.GetComponent<Battle.DisplayObject>();

            int targetGroupId = displayObject.ModelAdaptor.GroupId;
            if(this.groupType == BattleAIDefine.GroupType.enemy)
            {
                var targetBattalion = BattleBattalionModel.GetOtherBattalion(targetGroupId);
                targetGroupId = targetBattalion.GroupId;
            }

            // Looked up only once; if no garrison exists at awake this stays null and every update
            // fails, even if a garrison appears later.
            this.garrison = BattleGarrisonModel.Get(targetGroupId);

            // Squaring both sides avoids a square root while keeping the order of distances. A
            // targetDistance of 10 compares against 100, so a unit 8 away (64) counts as closer.
            this.targetDistanceSqr = targetDistance * targetDistance;
        }

        public override TaskStatus OnUpdate()
        {

            //本拠地が生成されていない場合は処理できない
            if (this.garrison == null)
            {
                return TaskStatus.Failure;
            }

            //相手陣営の本拠地を見つけているかチェック
            if (this.groupType == BattleAIDefine.GroupType.enemy)
            {
                if (!this.garrison.IsWithinEyesight(displayObject.ModelAdaptor.GroupId))
                {
                    return TaskStatus.Failure;
                }
            }

            //距離を判定する
            float sqrDistance = Vector3.SqrMagnitude(displayObject.ModelAdaptor.CenterPosition - garrison.CenterPosition);
            if (Battle.AI.BattleAIUtility.Compare(sqrDistance, targetDistanceSqr, compareType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
