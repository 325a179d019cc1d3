/*
 * Chooses heroAgent.target for the attack tasks. The unit's attackTrigger must match the
 * subclass's _trigger, guide mode must allow attacking, and the hero must be able to attack with a
 * positive range. A taunt then overrides everything else. Otherwise the search follows targetType:
 * the most-hurt ally, a teammate chosen by the count filter, or the best enemy. The static
 * FindEnemy and FindEnemys are also called by AttackToEnemy.
 */
using BehaviorDesigner.Runtime.Tasks;
using obneto.game.model;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class EnemyInRange : HeroConditional
    {
        protected AttackTrigger _trigger;

        public EnemyInRange()
        {
            
        }

        // 根据优先级列表找到一个最优的攻击对象
        // 优先级是 仇恨< 优先级类型<距离(射击和近战的差距)
        // 一定是正在攻击中
        public override TaskStatus OnUpdate()
        {
            // 先看是否满足了这个 AttackTrigger
            if (heroData.iUnit.attackTrigger != _trigger)
            {
                // The two subclasses set _trigger in their constructors, which splits units by
                // attackTrigger.
                return TaskStatus.Failure;
            }

            // 如果是新手引导，看是否能够攻击
            if (LSBattleManager.curType == LSBattleType.Guide && !LSBattleManager.instance.guideCanAttack)
            {
                return TaskStatus.Failure;
            }

            if (!heroAgent.CanAttack())
            {
                return TaskStatus.Failure;
            }


            if (heroData.attackRange <= 0)
            {
                return TaskStatus.Failure;
            }

            if (heroAgent.buff_chaofeng)
            {
                long distance;
                // Under taunt only the taunter is considered; if it is out of range the condition
                // fails rather than looking for another target.
                HeroAgent target = heroData.buff_chaofengAgent.heroAgent;
                // 在这个怪攻击范围内
                if (heroAgent.IsInAttackRange(target, out distance))
                {
                    heroAgent.target = target;
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.Failure;
                }
            }

            // 为我方回血
            if (heroData.targetType == TargetType.OurLessBlood)
            {
                // The ally branches do not fall back to enemies: an empty scan ends in Failure.
                HeroAgent target = LSInfluenceManager.ScanHeal(heroAgent, heroAgent);

                if (target)
                {
                    heroAgent.target = target;
                    return TaskStatus.Success;
                }
            }
            else if (heroData.targetType == TargetType.Our)
            {
                HeroAgent target = LSInfluenceManager.ScanTeammate<HeroAgent>(heroAgent, heroAgent, _chixujiagongFilter, _getChixujiagongValueCount, heroAgent);
                if (target)
                {
                    heroAgent.target = target;
                    return TaskStatus.Success;
                }
            }
            else
            {
                HeroAgent target = FindEnemy(groupCtrl, heroAgent);

                if (target)
                {
                    heroAgent.target = target;
                    return TaskStatus.Success;
                }
            }


            return TaskStatus.Failure;
        }

        /// <summary>
        /// The method groups are kept in static fields so that each scan reuses the same delegate
        /// instead of allocating a new one.
        /// </summary>
        private static HeroFilter<HeroAgent> _chixujiagongFilter = ChixujiagongFilter;
        private static HeroMinValue<HeroAgent> _getChixujiagongValueCount = GetChixujiagongValueCount;

        /// <summary>
        /// Rejects singer units and any hero whose count has already reached
        /// LSData.skillYinyouzheChixujiagongCount.
        /// </summary>
        private static bool ChixujiagongFilter(HeroAgent hero, GroupCtrl group, HeroAgent param)
        {
            if (hero.iUnit.isSinger)
            {
                return false;
            }
            return hero.heroData.buff_chixujiagongCount < LSData.skillYinyouzheChixujiagongCount;
        }

        private static long GetChixujiagongValueCount(HeroAgent hero, GroupCtrl group, HeroAgent param)
        {
            // The hero's current count is the value handed to the scan for ranking.
            return hero.heroData.buff_chixujiagongCount;
        }


        public static HeroAgent FindEnemy(GroupCtrl groupCtrl, HeroAgent heroAgent)
        {
            HeroAgent enemy;

            // The group's converge hero wins when it is active and within attack range; otherwise
            // the influence scan picks an enemy.
            enemy = groupCtrl.convergeHero;
            if (enemy && enemy.IsActive)
            {
                long distance;
                if (heroAgent.IsInAttackRange(enemy, out distance))
                {
                    return enemy;
                }
            }

            enemy = LSInfluenceManager.ScanEnemy(heroAgent);
            if (enemy)
            {
                return enemy;
            }

            return null;
        }

        public static FastList<HeroAgent> FindEnemys(GroupCtrl groupCtrl, ValidTarget validTarget, Vector2d pos, long distance)
        {
            // Returns every enemy that ScanEnemys finds within the distance of pos and accepts
            // under validTarget; the final argument is passed as null.
            return LSInfluenceManager.ScanEnemys(groupCtrl, validTarget, pos, distance, null);
        }
    }

    [TaskCategory("ls")]
    public class EnemyInRangeAfterStand : EnemyInRange
    {
        public EnemyInRangeAfterStand()
        {
            _trigger = AttackTrigger.AfterStand;
        }

        
    }

    [TaskCategory("ls")]
    public class EnemyInRangePrecedeMove : EnemyInRange
    {
        public EnemyInRangePrecedeMove()
        {
            _trigger = AttackTrigger.PrecedeMove;
        }

        
    }
}
