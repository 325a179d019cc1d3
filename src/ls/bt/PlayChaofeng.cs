/*
 * Moves a taunted hero toward its taunter with pathfinding. The target is re-issued every third
 * update so the path follows the taunter. The task succeeds when the taunt ends, or when the hero
 * comes within SettingHeroMoveToChaofengDistance. EndMove is guarded by _startMove, so the stop
 * happens only once even though both OnUpdate and OnEnd call it.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class PlayChaofeng : HeroAction
    {
        // 每三帧更新一次移动到嘲讽者身边的逻辑
        private int _time;
        private const int _updateTime = 3;
        /// <summary>
        /// Marks an active move so that EndMove stops it only once.
        /// </summary>
        private bool _startMove;

        public PlayChaofeng()
        {
            
        }

        public override void OnStart()
        {
            _time = 0;
            _startMove = false;
            StartMove();
        }

        private void StartMove()
        {
            heroAgent.SetMoveState(MoveState.Move);
            move.CanPathfind = true;
            move.StartFormalMove(heroData.buff_chaofengAgent.heroAgent.Body.Position, null);
            _startMove = true;
        }

        private void EndMove()
        {
            if (_startMove)
            {
                heroAgent.SetMoveState(MoveState.Stay);
                move.StopMove();
                _startMove = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Checked before buff_chaofengAgent is read below.
            if (!heroAgent.buff_chaofeng)
            {
                return TaskStatus.Success;
            }

            _time++;
            // Example: moves are re-issued on updates 3, 6 and 9 after OnStart's first one.
            if (_time >= _updateTime)
            {
                _time = 0;
                StartMove();
            }

            // Proximity uses FastDistance against the taunter's body position.
            if (heroAgent.Body.Position.FastDistance(heroData.buff_chaofengAgent.heroAgent.Body.Position) < LSSetting.SettingHeroMoveToChaofengDistance)
            {
                EndMove();
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            EndMove();
        }
    }

}
