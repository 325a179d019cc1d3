/*
 * Behavior-tree condition that succeeds while the group's captain is in fog, as reported by
 * Ai.NeedOutFog.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class NeedOutFog : AiConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ai.NeedOutFog())
            {
                return  TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
