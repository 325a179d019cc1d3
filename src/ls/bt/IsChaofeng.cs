/*
 * Condition task that returns Success while heroAgent.buff_chaofeng is true and Failure otherwise,
 * without changing any state.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 被嘲讽
    /// </summary>
    [TaskCategory("ls")]
    public class IsChaofeng : HeroConditional
    {
        public override TaskStatus OnUpdate()
        {
            return heroAgent.buff_chaofeng ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
