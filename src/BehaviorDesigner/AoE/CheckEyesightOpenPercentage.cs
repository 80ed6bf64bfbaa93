/*
 * Conditional that compares the open eyesight ratio reported by BattleEyeSightModel for this
 * unit's group with openAreaRatio, using compareType.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// AoE Condition「隠蔽度」
    /// 視野情報のーパーセンテージが与えた数値と
    /// 比較してるかどうか判断する。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("指定した値と開いている視野の割合値を比較する")]
    public class CheckEyesightOpenPercentage : Conditional
    {
        [SerializeField]
        private BattleAIDefine.CompareType compareType;

        [SerializeField]
        private float openAreaRatio = 0;

        private Battle.DisplayObject displayObject;

        /// <summary>
        /// Stays -1 until OnAwake reads the group id; OnUpdate returns Failure while it is -1.
        /// </summary>
        private int groupId = -1;

        public override void OnAwake()
        {
            displayObject = transform.parent.GetComponent<Battle.DisplayObject>();

            groupId = displayObject.ModelAdaptor.GroupId;
        }

        public override TaskStatus OnUpdate()
        {

            if (groupId == -1) 
            {
                return TaskStatus.Failure;
            }

            //オープンな視野の割合を取得する
            float openPercentage = BattleEyeSightModel.Instance.GetEyesightOpenRatio(groupId);

            // openAreaRatio must use the same scale as the value GetEyesightOpenRatio returns,
            // since the two are compared directly.
            if (Battle.AI.BattleAIUtility.Compare(openPercentage, openAreaRatio, compareType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
