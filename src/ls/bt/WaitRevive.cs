/*
 * Behavior-tree action that waits a random span between reviveTimeMin and reviveTimeMax, converted
 * to frames, and then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class WaitRevive : AiAction
    {
        private int _frame;

        public override void OnStart()
        {
            _frame = LSUtility.RandomRange(iAi.reviveTimeMin,iAi.reviveTimeMax).ToFrame();
        }

        public override TaskStatus OnUpdate()
        {
            // Post-decrement: with _frame at 3, the task returns Running on three updates and
            // Success on the fourth.
            if (_frame--<=0)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {}
    }
}
