/*
 * Condition task that returns Success when heroAgent.isDead is true and Failure otherwise; it only
 * reads the flag.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 英雄已死亡
    /// </summary>
    [TaskCategory("ls")]
    public class IsDead : HeroConditional
    {
        public override TaskStatus OnUpdate()
        {
            return heroAgent.isDead ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
