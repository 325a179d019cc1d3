/*
 * Keeps its group attacking ai.GetFightEnemy for a random number of frames. On a separate interval
 * it rolls whether to lock onto the enemy captain, and once locked it stays locked until the task
 * restarts. Each refresh either converges on the enemy captain or moves the group to the enemy's
 * position.
 */
using Lockstep;
using BehaviorDesigner.Runtime.Tasks;
namespace obneto.game.ls.bt
{
[TaskCategory("ai")]
public class PlayFight : AiAction
{
    int _tickFrame;
    int _tickFrameMax;

    bool _needLockCaptain;

    //聚焦王
    int _lockFrame;
    int _lockFrameMax;

    int _time;

    public override void OnStart()
    {
        _tickFrameMax = iAi.fightRefreshTime.ToFrame();
        _tickFrame = _tickFrameMax;

        _lockFrameMax = iAi.focusKingInterval.ToFrame();
        _lockFrame = _lockFrameMax;
        _needLockCaptain = false;

        _time = LSUtility.RandomRange(iAi.fightTimeMin, iAi.fightTimeMax).ToFrame();
    }

    public override TaskStatus OnUpdate()
    {
        // The time limit is checked first, so it ends the task with Success even when there is no
        // enemy, and ResetFightTime runs only on this exit.
        if (_time-- <= 0)
        {
            ai.ResetFightTime();
            return TaskStatus.Success;
        }

		if (!_needLockCaptain) {
			if (_lockFrame++ >= _lockFrameMax) {
				// GetRandomOne is compared with focusKingRate. A true result stops any further
				// rolls.
				_needLockCaptain = LSUtility.GetRandomOne () < iAi.focusKingRate;
				_lockFrame = 0;
			}
		}

        if (_tickFrame++ >= _tickFrameMax)
        {
            //一组聚焦
            var enemy = ai.GetFightEnemy();
            // No enemy ends the task with Failure, which skips ResetFightTime.
            if (!enemy)
            {
                return TaskStatus.Failure;
            }

            ai.OnGroupFighting();

            //锁王
            if (_needLockCaptain) {
                manager.SendConverge(groupCtrl, enemy.groupCtrl.captain);
            }
            else {
                manager.SendCommandPos(groupCtrl, enemy.Body.Position);
            }

            _tickFrame = 0;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
}
