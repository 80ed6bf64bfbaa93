/*
 * Conditional tied to the current win condition. It can only succeed when that condition is to
 * destroy an enemy squad and the hero with the condition's target id is found in the enemy
 * battalion. Awake resolves the condition and the hero once. Each update reads the min, max, sum
 * or average damage over the last sec seconds from that hero's log. It divides this by max HP and
 * compares the ratio with percent using compareType.
 */
using UnityEngine;


using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using BattleModel;
using Battle.AI;

namespace BehaviorDesigner.AoE
{
    /// <summary>
    /// 敵部隊を殲滅しろの勝敗条件で、自身が討伐対象になっているかチェックする。
    /// 討伐対象になっていれば、指定した時間内で受けたダメージをCompareTypeに応じて判定する。ダメージを受けていればSuccessを返す。
    /// </summary>
    [TaskCategory("AoE")]
    [TaskDescription("自身が勝利条件で討伐対象になっているか判定する。討伐対象の場合Successを返す。")]
    public class CheckDamageConditionHero : Conditional
    {
        [SerializeField]
        private BattleAIDefine.NumberType numberType;

        [SerializeField]
        private float sec = 0;

        [SerializeField]
        private BattleAIDefine.CompareType compareType;

        [SerializeField]
        private float percent;

        private BattleHeroModel heroModel;

        private bool isTargetCondition;

        public override void OnAwake()
        {
            // Read once at awake, so a win condition that changes later in the battle is not
            // picked up by this task.
            var cond = BattleWinLoseConditionModel.GetCurrentWinCondition();

            isTargetCondition = cond.ActionType == Sisters.CampaignActionType.destroy
                                && cond.TargetType == Sisters.CampaignTargetType.enemy_squad;

            heroModel = null;

            // Heroes are always taken from the EnemyArmy battalion, whichever group runs this
            // tree.
            var enemyBattalion = BattleBattalionModel.Get(DataModel.BattleCondition.EnemyArmy.GroupID);
            var heroList = enemyBattalion.GetHeroes(true);

            for(int i=0, count = heroList.Count; i<count ;i++){
                BattleHeroModel hero = heroList[i];
                if(hero == null)
                {
                    continue;
                }

                // The first hero whose HeroId equals the condition's TargetId is kept; with no
                // match heroModel stays null and every update returns Failure.
                if(hero.HeroId == cond.TargetId)
                {
                    heroModel = hero;
                    break;
                }
            }
            
        }

        public override TaskStatus OnUpdate()
        {

            if (!isTargetCondition)
            {
                return TaskStatus.Failure;
            }

            if (heroModel == null)
            {
                return TaskStatus.Failure;
            }

            int maxHP = heroModel.ParameterModel.MaxHP;
            // Starts at int.MinValue, so a numberType outside the four cases reaches the negative
            // check below and fails.
            int damage = int.MinValue;

            switch (numberType)
            {
                case BattleAIDefine.NumberType.min:
                    damage = heroModel.GetMinDamageLog(sec);
                    break;
                case BattleAIDefine.NumberType.max:
                    damage = heroModel.GetMaxDamageLog(sec);
                    break;
                case BattleAIDefine.NumberType.sum:
                    damage = heroModel.GetSumDamageLog(sec);
                    break;
                case BattleAIDefine.NumberType.average:
                    damage = heroModel.GetAverageDamageLog(sec);
                    break;
            }

            if (damage < 0)    
            {
                return TaskStatus.Failure;
            }

            // For example, 150 damage on a hero with 600 max HP gives 0.25, which is then compared
            // with percent on that same scale.
            float damagePercent = (float)damage / maxHP;

            if (BattleAIUtility.Compare(damagePercent, this.percent, this.compareType))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
