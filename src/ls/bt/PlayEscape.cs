/*
 * Makes its group flee from the enemy returned by ai.GetEscapeEnemy. On each refresh it fails if
 * there is no such enemy or the group is out of escape range. Otherwise it reports escaping and
 * sends the group to a random point away from the enemy. It never succeeds by itself.
 */
using System;
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{

[TaskCategory("ai")]
public class PlayEscape : AiAction
{
    int _tickFrame;
    int _tickFrameMax;

    public override void OnStart()
    {
        _tickFrameMax = iAi.escapeRefreshTime.ToFrame();
        _tickFrame = _tickFrameMax;
    }

    public override TaskStatus OnUpdate()
    {
        if (_tickFrame++ >= _tickFrameMax)
        {
            var enemy = ai.GetEscapeEnemy();
            if (!enemy)
            {
                return TaskStatus.Failure;
            }

            if (!ai.InEscapeRange())
            {
                return TaskStatus.Failure;
            }

            ai.OnGroupEscaping();

            //目标方向
            var dir = ai.captainPos - enemy.Body.Position;
            dir.Normalize();

            //角度旋转
            var angleHalf = FixedMath.Div(FixedMath.Mul(FixedMath.Div(iAi.escapeAngle, 2), 205887L), 180);
            var angle = LSUtility.RandomRange(-angleHalf, angleHalf);
            dir.Rotate(FixedMath.Trig.Cos(angle), FixedMath.Trig.Sin(angle));

            //距离
            var distance = LSUtility.RandomRange(iAi.escapeDistanceMin, iAi.escapeDistanceMax);

            // The target is the captain position plus the rotated unit direction times a random
            // distance between escapeDistanceMin and escapeDistanceMax.
            manager.SendCommandPos(groupCtrl, ai.captainPos + dir * distance);
            _tickFrame = 0;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
}
