/*
 * Walks the hero toward its group's captain with pathfinding. The target is re-issued every
 * seventh update so that the path follows a captain who is moving. The task succeeds when movement
 * has stopped, or when the captain is active and within SettingHeroMoveToCaptainFinishDistance.
 * OnEnd always returns the hero to Stay and stops the move.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 移动到队长 par
    /// </summary>
    [TaskCategory("ls")]
    public class MoveToCaptain : HeroAction
    {
        // 每七帧更新一次移动到队长身边的逻辑
        private int _time;
        /// <summary>
        /// The path is refreshed on the update where _time reaches this value, which is every 7
        /// updates.
        /// </summary>
        private const int _updateTime = 7;

        public MoveToCaptain()
        {

        }

        public override void OnStart()
        {
            _time = 0;

            heroAgent.SetMoveState(MoveState.Move);
            move.CanPathfind = true;
            move.StartFormalMove(groupCtrl.captain.Body.Position, null);
        }

        public override TaskStatus OnUpdate()
        {
            _time++;
            if (_time >= _updateTime)
            {
                _time = 0;
                move.CanPathfind = true;
                move.StartFormalMove(groupCtrl.captain.Body.Position, null);
            }

            // Both flags must be clear: a move the group has not processed yet still counts as in
            // progress.
            if (!move.MoveOnGroupProcessed && !move.IsMoving)
            {
                return TaskStatus.Success;
            }

            if (groupCtrl.captain && groupCtrl.captain.IsActive)
            {
                if (heroAgent.Body.Position.FastDistance(groupCtrl.captain.Body.Position) < LSSetting.SettingHeroMoveToCaptainFinishDistance)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            heroAgent.SetMoveState(MoveState.Stay);
            move.StopMove();
        }
    }
}
