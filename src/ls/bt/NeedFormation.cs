/*
 * Succeeds only for a non-captain hero whose needFormation flag is set. A captain fails even when
 * the flag is set.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 需要移动到阵形位置
    /// </summary>
    [TaskCategory("ls")]
    public class NeedFormation : HeroConditional
    {
        public override TaskStatus OnUpdate()
        {
            return (!heroAgent.isCaptain && heroAgent.needFormation) ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
