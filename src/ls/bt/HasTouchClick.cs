/*
 * Succeeds exactly when the hero's touchClick flag is set.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class HasTouchClick : HeroConditional
    {
        public HasTouchClick()
        {
            
        }

        public override TaskStatus OnUpdate()
        {
            return heroAgent.touchClick ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
