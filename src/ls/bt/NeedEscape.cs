/*
 * Behavior-tree condition that succeeds when Ai.NeedEscape decides, for this frame, that the group
 * should flee.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class NeedEscape : AiConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ai.NeedEscape())
            {
                return  TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
