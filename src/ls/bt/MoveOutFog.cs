/*
 * Sends its group toward the origin repeatedly for a random number of frames and then succeeds.
 */
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{
[TaskCategory("ai")]
public class MoveOutFog : AiAction
{
    int _tickFrame;
    int _tickFrameMax;
    int _timeMax;
    int _time;

    public override void OnStart()
    {
        _tickFrameMax = 15;
        // The tick starts at its maximum, so the first update sends a command at once. After that
        // a command goes out every 16 updates.
        _tickFrame = _tickFrameMax;

        _timeMax = LSUtility.RandomRange(iAi.escapeFogTimeMin, iAi.escapeFogTimeMax).ToFrame();
        _time = 0;
    }

    public override TaskStatus OnUpdate()
    {
        if (_tickFrame++ >= _tickFrameMax)
        {
            manager.SendCommandPos(groupCtrl, Vector2d.zero);
            _tickFrame = 0;
        }

        // Succeeds on the update where the previous count exceeds _timeMax, which is update
        // _timeMax + 2.
        if (_time++ > _timeMax)
        {
            _time = 0;
            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
}
