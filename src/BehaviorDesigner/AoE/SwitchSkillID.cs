/*
 * AoESwitch for hero executors that opens only when the hero's SkillID is positive and, if a
 * skillId list is set, appears in that list. The hero parameter model is cached once, right after
 * base.OnAwake, and reused on every check.
 */
using UnityEngine;

using System.Collections.Generic;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// Inspectorで指定したスキルのIDと英雄のスキルIDが一致すれば、このComposite以下のタスクを処理する。
    /// 指定したスキルのIDと英雄のスキルIDが一致してない場合はこのComposite以下のタスクを処理しない。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("Inspectorで指定したスキルのIDと英雄のスキルIDが一致すれば、このComposite以下のタスクを処理する。指定したスキルのIDと英雄のスキルIDが一致してない場合はこのComposite以下のタスクを処理しない。")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    public class SwitchSkillID : AoESwitch
    {
        [SerializeField]
        private List<int> skillId;

        private BattleHeroParameterModel heroParam;

        public override void OnAwake()
        {
            base.OnAwake();
            // Unlike SwitchSoldierCategory, this reads HeroParam at once. A non-hero executor leaves
            // heroModel null, and reading HeroParam then throws in OnAwake.
            var heroModel = ExecutorModel as BattleHeroModel;
            heroParam = heroModel.HeroParam;
        }

        protected override bool CheckExecute()
        {
            // A SkillID of 0 or less closes the gate, whatever the list holds.
            if (heroParam.SkillID <= 0)
            {
                return false;
            }

            var isExec = true;

            // A null list accepts any positive SkillID; an empty list rejects every SkillID, since
            // Contains finds nothing in it.
            if (skillId != null)
            {
                if (!skillId.Contains(heroParam.SkillID))
                {
                    isExec = false;
                }
            }

            return isExec;
        }
    }
}
