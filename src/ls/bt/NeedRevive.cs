/*
 * Behavior-tree condition that succeeds when the group is inactive or has no hero agents left, and
 * fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class NeedRevive : AiConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (groupCtrl.isActive && groupCtrl.heroAgents._Count >0)
            {
                return  TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }
    }
}
