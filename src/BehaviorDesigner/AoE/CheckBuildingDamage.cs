/*
 * Conditional that succeeds when any building of the chosen model type, owned by this unit's group
 * or the opposing group, has taken enough recent damage. Damage over the last sec seconds, divided
 * by max HP, must pass compareType against percent. It resolves the target group, filters the
 * player or enemy building list by exact class, then asks each building's damage log for the min,
 * max, sum or average. It stops at the first building that passes. Failure comes back when no such
 * building exists or none passes.
 */
using UnityEngine;

using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// 指定した時間内に、指定した建物が受けたダメージをCompareTypeに応じて判定する。ダメージを受けていればSuccessを返す。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("n秒以内に指定の建物が受けたダメージ量と比較して判定する")]
    public class CheckBuildingDamage : Conditional
    {
        [SerializeField]
        private BattleAIDefine.GroupType groupType;
        [SerializeField]
        private BattleAIDefine.TargetBuilding buildingType;
        [SerializeField]
        private BattleAIDefine.NumberType numberType;
        [SerializeField]
        private float sec = 0;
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
            // ターゲットとなる砦を取得
            int targetGroupId = displayObject.ModelAdaptor.GroupId;
            // For the enemy setting the target becomes the group id of the other battalion.
            if (this.groupType == BattleAIDefine.GroupType.enemy)
            {
                var targetBattalion = BattleBattalionModel.GetOtherBattalion(targetGroupId);
                targetGroupId = targetBattalion.GroupId;
            }

            IList<BattleBuildingModel> targetBuildings = new List<BattleBuildingModel>();

            var targetType = this.buildingType.BattleBuildingModelType();
            // The player list is used only when the target group equals MyArmy's group id; any
            // other id reads the enemy list.
            var buildings =  DataModel.BattleCondition.MyArmy.GroupID == targetGroupId ? BattleBuildingModel.PlayerBuildings : BattleBuildingModel.EnemyBuildings;
            for (int i = 0, count = buildings.Count; i < count; i++)
            {
                BattleBuildingModel building = buildings[i];
                // Exact runtime type match, so subclasses of the target model type are excluded.
                if (building.GetType() != targetType)
                {
                    continue;
                }
                targetBuildings.Add(building);
            }

            // 建物がなかったら処理しない
            if (targetBuildings.Count == 0)
            {
                return TaskStatus.Failure;
            }

            bool hit = false;
            int damage = int.MinValue;
            float damagePercent = 0;

            for (int i = 0, count = targetBuildings.Count; i < count; i++)
            {
                BattleBuildingModel building = targetBuildings[i];
                var maxHP = building.ParameterModel.MaxHP;
                // Reset for each building, so a numberType outside the four cases stays at
                // int.MinValue and is skipped below.
                damage = int.MinValue;
                switch (this.numberType)
                {
                    case BattleAIDefine.NumberType.min:
                        damage = building.GetMinDamageLog(sec);
                        break;
                    case BattleAIDefine.NumberType.max:
                        damage = building.GetMaxDamageLog(sec);
                        break;
                    case BattleAIDefine.NumberType.sum:
                        damage = building.GetSumDamageLog(sec);
                        break;
                    case BattleAIDefine.NumberType.average:
                        damage = building.GetAverageDamageLog(sec);
                        break;
                }

                // A negative value, including int.MinValue, counts as no usable log and the
                // building is skipped.
                if (damage < 0)
                {
                    continue;
                }

                // Damage as a fraction of max HP: 300 damage on a 1200 HP building gives 0.25,
                // which is compared against percent on that same fraction scale.
                damagePercent = (float)damage / maxHP;

                if (BattleAIUtility.Compare(damagePercent, this.percent, this.compareType))
                {
                    hit = true;
                    // The first building that passes ends the search; the rest are not checked.
                    break;
                }
            }

            if (!hit)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
