/*
 * Steers its group toward the hun chosen by ai.GetNeedEatHun, re-picking the target and re-sending
 * the command on a refresh interval. It fails as soon as a refresh finds no hun and otherwise
 * keeps running.
 */
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{
[TaskCategory("ai")]
public class MoveToHun : AiAction
{
    long _radius;

    int _tickFrame;
    int _tickFrameMax;

    public override void OnStart()
    {
        _radius = iAi.findHunRadius;

        _tickFrameMax = iAi.findHunRefreshTime.ToFrame();
        // Starting at the maximum makes the first update search immediately. Later searches run
        // once every findHunRefreshTime-in-frames plus one updates.
        _tickFrame = _tickFrameMax;
    }

    public override TaskStatus OnUpdate()
    {
        if (_tickFrame++ >= _tickFrameMax)
        {
            //检查是否有魂
            var hun = ai.GetNeedEatHun();
            if (!hun)
            {
                return TaskStatus.Failure;
            }

            manager.SendCommandPos(groupCtrl, hun.Body.Position);

            _tickFrame = 0;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
}
