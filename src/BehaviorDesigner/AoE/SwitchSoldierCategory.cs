/*
 * AoESwitch that opens when the hero executor's soldier category equals targetSoldierCategory, or
 * always when the target is all.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Sisters;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// Inspectorで指定した兵カテゴリーであれば、このComposite以下のタスクを処理する。
    /// 指定した兵カテゴリーでない場合はこのComposite以下のタスクを処理しない。
    /// また、HeroAI以外で使用した場合は実行時にエラーとする。allを指定した場合は無条件でtrueになるため気をつけて下さい。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("Inspectorで指定した兵カテゴリーであれば、このComposite以下のタスクを処理する。指定した兵カテゴリーでない場合はこのComposite以下のタスクを処理しない。また、HeroAI以外で使用した場合は実行時にエラーとする。allを指定した場合は無条件でtrueになるため気をつけて下さい。")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class SwitchSoldierCategory : AoESwitch
    {
        [SerializeField]
        private SoldierCategory targetSoldierCategory;
        private BattleHeroModel heroModel;

        public override void OnAwake()
        {
            base.OnAwake();

            // The as cast yields null for a non-hero executor. The all setting still works then,
            // because it returns before heroModel is read; any other setting throws on the check.
            this.heroModel = (this.ExecutorModel as BattleHeroModel);
        }

        protected override bool CheckExecute()
        {
            if (this.targetSoldierCategory == SoldierCategory.all)
            {
                return true;
            }

            SoldierCategory current = this.heroModel.HeroParam.SoldierCategory;
            return current == this.targetSoldierCategory;
        }
    }
}
