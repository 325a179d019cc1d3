/*
 * Behavior-tree condition that succeeds when Ai.NeedSeek picks a seek target for this frame.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class NeedSeek : AiConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ai.NeedSeek())
            {
                return  TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
