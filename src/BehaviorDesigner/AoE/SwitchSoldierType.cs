/*
 * AoESwitch that opens only when the hero executor's soldier type equals targetSoldierType. Unlike
 * the all case in SwitchSoldierCategory, no value here passes unconditionally.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Sisters;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// Inspectorで指定した兵種であれば、このComposite以下のタスクを処理する。
    /// 指定した兵種でない場合はこのComposite以下のタスクを処理しない。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("Inspectorで指定した兵種であれば、このComposite以下のタスクを処理する。指定した兵種でない場合はこのComposite以下のタスクを処理しない。また、HeroAI以外で使用した場合は実行時にエラーとする。")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class SwitchSoldierType : AoESwitch
    {
        [SerializeField]
        private SoldierType targetSoldierType;
        private BattleHeroModel heroModel;

        public override void OnAwake()
        {
            base.OnAwake();

            // Null for a non-hero executor; the cast does not fail here, but the first
            // CheckExecute then reads HeroParam through a null reference.
            heroModel = (ExecutorModel as BattleHeroModel);
        }

        protected override bool CheckExecute()
        {
            SoldierType current = heroModel.HeroParam.SoldierType;
            return current == targetSoldierType;
        }
    }
}
