/*
 * Steers the hero while a touch drag lasts. Each update without formation, the target is the
 * hero's current position plus touchDragPoint, moved to with turning and without pathfinding.
 * Formation followers instead head for their slot, facing the captain. The task succeeds as soon
 * as touchDrag clears. OnEnd releases any formation slot and restores turning.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class MoveToDrag : HeroAction
    {
        private bool _moveFormation;

        public MoveToDrag()
        {
            
        }

        public override void OnStart()
        {
            heroAgent.SetMoveState(MoveState.Move);
            _moveFormation = false;
        }

        public override TaskStatus OnUpdate()
        {
            // Releasing the drag stops the hero and ends the task on the same update.
            if (!heroAgent.touchDrag)
            {
                move.StopMove(false);
                return TaskStatus.Success;
            }

            if (groupCtrl.formationOpen && !heroAgent.isCaptain)
            {
                if (!_moveFormation)
                {
                    _moveFormation = true;
                    heroAgent.StartMoveFormation();
                }

                // The slot is recomputed every update; turning is disabled so that facing comes
                // from the captain's rotation instead.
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

                Vector2d point = heroAgent.touchDragPoint;
                Vector2d curPos = agent.Body.Position;
                // The target is recomputed every update from the current position, so the hero
                // keeps moving along the drag vector. Example: at (2,3) with drag point (1,0), it
                // aims at (3,3).
                Vector2d targetPos = curPos + point;

                move.CanPathfind = false;
                move.CanTurn = true;
                move.StartMove(targetPos);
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
            move.StopMove(false);
            heroAgent.SetMoveState(MoveState.Stay);
        }
    }
}
