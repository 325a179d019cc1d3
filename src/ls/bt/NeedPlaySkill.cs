/*
 * Returns Success when heroAgent.needPlaySkill is set. Unlike NeedFormation, it does not exclude
 * the captain.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 队长需要释放技能
    /// </summary>
    [TaskCategory("ls")]
    public class NeedPlaySkill : HeroConditional
    {
        public override TaskStatus OnUpdate()
        {
            return heroAgent.needPlaySkill ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
