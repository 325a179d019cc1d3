/*
 * Moves the hero to clicked points, or to its formation slot. When the group formation is open and
 * the hero is not the captain, it steers every update straight to its slot without pathfinding and
 * turns to the captain's rotation. Otherwise it pops queued clicks and starts a pathfinding move
 * for each one. Leaving formation mode at any point releases the slot. OnEnd restores turning and
 * stops.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    using UnityEngine = UnityEngine;

    [TaskCategory("ls")]
    public class MoveToClick : HeroAction
    {

        private Vector2d _pos;
        /// <summary>
        /// Tracks whether StartMoveFormation has been called, so that the end and slot release
        /// happen exactly once.
        /// </summary>
        private bool _moveFormation; // 默认没有移动到阵形中

        public MoveToClick()
        {
            
        }

        public override void OnStart()
        {
            heroAgent.SetMoveState(MoveState.Move);
            _moveFormation = false;
        }

        public override TaskStatus OnUpdate()
        {
            // 开启阵形且不是队长 移动到阵形移动
            if (groupCtrl.formationOpen && !heroAgent.isCaptain)
            {
                if (!_moveFormation)
                {
                    _moveFormation = true;
                    heroAgent.StartMoveFormation();
                }

                // The slot is re-read every update, so it follows the captain's movement.
                Vector2d targetPos = groupCtrl.GetFormationPos(heroAgent);
                move.CanPathfind = false;
                move.CanTurn = false;
                move.StopMultiplier = 8192;
                move.StartMove(targetPos);
                
                heroAgent.StartTurnRotation(groupCtrl.captain.Body.Rotation);
            }
            else
            {
                if (_moveFormation)
                {
                    _moveFormation = false;
                    groupCtrl.ClearFormationPos(heroAgent);
                    heroAgent.EndMoveFormation();
                }

                // Each successful pop starts a new pathfinding move that is registered with the
                // group.
                if (heroAgent.TouchClickPop(ref _pos))
                {
                    move.CanPathfind = true;
                    move.CanTurn = true;
                    move.StartFormalMove(_pos, groupCtrl);
                }
                else if (!move.IsMoving || groupCtrl.convergeHero != null)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            if (_moveFormation)
            {
                _moveFormation = false;
                groupCtrl.ClearFormationPos(heroAgent);
                heroAgent.EndMoveFormation();
            }
            move.CanTurn = true;
            heroAgent.SetMoveState(MoveState.Stay);
            move.StopMove();
        }
    }
}
