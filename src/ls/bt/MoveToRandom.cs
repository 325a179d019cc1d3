/*
 * Sends its group once to a random point near the captain, then waits a random number of frames
 * before succeeding.
 */
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{
[TaskCategory("ai")]
public class MoveToRandom : AiAction
{
    long _radius;

    int _tickFrame;
    int _tickFrameMax;

    public override void OnStart()
    {
        _radius = iAi.moveRandomRange;
        _tickFrameMax = LSUtility.RandomRange(iAi.moveRandomRefreshTimeMin, iAi.moveRandomRefreshTimeMax).ToFrame();
        _tickFrame = 0;
    }

    public override TaskStatus OnUpdate()
    {
        // Only the first update sends a command, since _tickFrame is 0 only before its first
        // increment.
        if (_tickFrame == 0)
        {
            Vector2d pos = captain.Body.Position;
            // Each axis is offset independently, so the target lies in a square of half-size
            // _radius around the captain, not in a circle.
            pos.x += LSUtility.RandomRange(-_radius, _radius);
            pos.y += LSUtility.RandomRange(-_radius, _radius);
            manager.SendCommandPos(groupCtrl, pos);
        }

        // Succeeds once the counter reaches _tickFrameMax, which happens on update _tickFrameMax +
        // 1.
        if (_tickFrame++ >= _tickFrameMax)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
}
