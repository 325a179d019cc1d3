/*
 * Succeeds exactly when the hero's touchDrag flag is set.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class HasTouchDrag : HeroConditional
    {
        public HasTouchDrag()
        {

        }

        public override TaskStatus OnUpdate()
        {
            return heroAgent.touchDrag ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
