/*
 * Succeeds while the group has an active converge hero that this hero has not yet reached. The
 * captain measures against SettingCaptainConvergeDistance, and other heroes use their own attack
 * range, the same tests MoveToConvergeHero uses to stop. It fails when there is no active converge
 * hero or the hero is already close enough.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class HasConvergeHero : HeroConditional
    {
        public HasConvergeHero()
        {
            
        }

        public override TaskStatus OnUpdate()
        {
            if (groupCtrl.convergeHero && groupCtrl.convergeHero.IsActive)
            {
                if (heroAgent.isCaptain)
                {
                    if (!heroAgent.IsInRange(groupCtrl.convergeHero, LSSetting.SettingCaptainConvergeDistance))
                    {
                        return TaskStatus.Success;
                    }
                }
                else
                {
                    long distance;
                    if (!heroAgent.IsInAttackRange(groupCtrl.convergeHero, out distance))
                    {
                        return TaskStatus.Success;
                    }
                }
                
            }

            return TaskStatus.Failure;
        }
    }
}
