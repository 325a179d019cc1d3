/*
 * Behavior-tree action that chases the seek target for a random number of updates, sending a click
 * move command at the target's position every seekRefreshTime. It succeeds when the time is used
 * up and fails once no target is found.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ai")]
    public class PlaySeek : AiAction
    {
        private int _tickFrame;

        private int _tickFrameMax;

        private int _timeMax;

        private int _time;

        public override void OnStart()
        {
            _tickFrameMax = iAi.seekRefreshTime.ToFrame();
            // Starting the tick at its maximum makes the first update send a command right away.
            _tickFrame = _tickFrameMax;
            _time = 0;
            _timeMax = LSUtility.RandomRange(iAi.seekIntervalMin,iAi.seekIntervalMax).ToFrame();
        }

        /// <summary>
        /// Each update counts one frame. The task succeeds on the update after _timeMax updates
        /// have run, and fails if a refresh finds no seek enemy.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            if (_time++>=_timeMax)
            {
                return TaskStatus.Success;
            }
            if (_tickFrame++>= _tickFrameMax)
            {
                var target =  ai.GetSeekEnemy();
                if (target==null)
                {
                    return TaskStatus.Failure;
                }
                manager.SendCommandPos(groupCtrl,target.Body.Position, msgmodel.CommandPos.Type.Click, true);
                // Restarting the tick spaces the next command by the refresh interval.
                _tickFrame = 0;
            }
            return TaskStatus.Running;

        }

        public override void OnEnd()
        {
        }
    }
}
