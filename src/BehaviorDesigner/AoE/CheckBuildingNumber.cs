/*
 * Conditional that counts the buildings of the Inspector's buildingType that belong to this unit's
 * group, then compares the count against number with compareType. The group id is read once at
 * awake from the parent DisplayObject. Each update rescans the whole
 * BattleBuildingModel.BuildingModels list.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// 指定した建物が、指定した個数をCompareTypeに応じて判定する。建っていればSuccessを返す
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("指定した建物が、指定した個数をCompareTypeに応じて判定する。建っていればSuccessを返す")]
    public class CheckBuildingNumber : Conditional
    {
        [SerializeField]
        private Sisters.BattleBuildingType buildingType;
        [SerializeField]
        private BattleAIDefine.CompareType compareType;
        [SerializeField]
        private int number;

        private Battle.DisplayObject displayObject;

        private int groupId = -1;

        public override void OnAwake()
        {
            displayObject = transform.parent.GetComponent<Battle.DisplayObject>();

            // Cached once; later changes to the adaptor's group id are not seen by OnUpdate.
            groupId = displayObject.ModelAdaptor.GroupId;
        }

        public override TaskStatus OnUpdate()
        {
            //指定した建物が建てられた数をカウントする
            int count = 0;
            var buildingModels = BattleBuildingModel.BuildingModels;
            for (int i = 0, imax = buildingModels.Count; i < imax; i++)
            {
                var building = buildingModels[i];
                var buildingParameter = building.BuildingParameter;
                // Matched on the parameter's buildingType value, unlike CheckBuildingDamage, which
                // matches on model class.
                if (buildingParameter.buildingType != buildingType)
                {
                    continue;
                }

                if (!building.IsSameGroup(groupId))
                {
                    continue;
                }

                count++;
            }

            //比較した結果Successにするかどうか
            if (BattleAIUtility.Compare(count, this.number, this.compareType))
            {
                // A count of zero still goes through Compare, so finding no buildings does not by
                // itself mean Failure.
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }

    }
}
