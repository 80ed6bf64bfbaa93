/*
 * Conditional that compares the HP ratio of the parent DisplayObject's own battle model with
 * percent using compareType. It works for any model that exposes a ParameterModel.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// 共通: 対象のHP残量チェック
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("英雄、兵器、建物のHPをチェックする")]
    public class CheckHP : Conditional
    {
        [SerializeField]
        private BattleAIDefine.CompareType compareType;
        [SerializeField]
        private float percent = 0;

        private BattleBasicModel model;

        public override void OnAwake()
        {
            Battle.DisplayObject displayObj = transform.parent.GetComponent<Battle.DisplayObject>();
            // Cached once; a null model or a null parameter model makes every update return
            // Failure rather than throw.
            model = displayObj.ModelAdaptor.BattleDataModel;
        }

        public override TaskStatus OnUpdate()
        {
            // モデルがなかったら続行できない
            if (this.model == null || this.model.ParameterModel == null)
            {
                return TaskStatus.Failure;
            }

            int HP = this.model.ParameterModel.HP;
            int maxHP = this.model.ParameterModel.MaxHP;
            // Cast before dividing, so 30 of 120 HP gives 0.25 instead of the integer result 0.
            float currentPercent = (float)HP / maxHP;

            // Inspectorで受け取った比較タイプで比較
            if( BattleAIUtility.Compare(currentPercent, this.percent, this.compareType) )
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
