/*
 * Behavior-tree condition that succeeds when Ai.NeedFight finds a suitable enemy to fight within
 * meetRange.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class NeedFight : AiConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ai.NeedFight())
            {
                return  TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
