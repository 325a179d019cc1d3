/*
 * Keeps a hero at its formation slot until the group leaves combat or the hero no longer needs
 * formation; those are its only exits. The first update starts a pathfinding move to the slot. On
 * each arrival the slot is re-read, and a changed slot starts a new move. Once an unchanged slot
 * is confirmed, the next arrived update stops movement, and later ones keep turning to the
 * captain's rotation. A change of formation type stops and restarts the whole sequence. OnEnd
 * stops movement if it is still running and resets formationCount.
 */
using BehaviorDesigner.Runtime.Tasks;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class MoveToFormation : HeroAction
    {
        private bool _start;
        private bool _end;
        private bool _equalPos; // 一开始阵形坐标不变则不移动 解决集体阵形移动 所有怪找位置之间出现的差异问题 
        private Vector2d _pos;
        private FormationType _type;

        public MoveToFormation()
        {
            
        }

        public override void OnStart()
        {
            // 只开始一次
            _start = false;
            _end = false;
        }

        public override TaskStatus OnUpdate()
        {
            // 不在战斗不移动
            if (!groupCtrl.isActive)
            {
                return TaskStatus.Success;
            }

            // 刚刚死亡也不移动了 
            if (!heroAgent.needFormation)
            {
                return TaskStatus.Success;
            }

            // A new formation type clears both flags, so the block below immediately reissues a
            // move to the new slot.
            if (_type != groupCtrl.formationType)
            {
                _type = groupCtrl.formationType;
                _start = false;
                _end = false;

                StopMove();
            }

            if (!_start)
            {
                _start = true;
                _pos = groupCtrl.GetFormationPos(heroAgent);
                _type = groupCtrl.formationType;
                StartMove();
            }

            // 开始过了
            if (_start && move.Arrived)
            {
                // 永远也不会取消阵形
                // 又取回了阵形
                // 阵形变了
                // 阵形位置变了
                if (!_equalPos)
                {
                    Vector2d pos = groupCtrl.GetFormationPos(heroAgent);
                    _type = groupCtrl.formationType;

                    // 不同位置
                    if (pos != _pos)
                    {
                        _pos = pos;
                        StartMove();
                    }
                    // 阵形位置没变
                    else
                    {
                        _equalPos = true;
                    }
                }
                else if (!_end)
                {
                    _end = true;
                    StopMove();
                }
                // 持续旋转到指定的方向
                else
                {
                    heroAgent.StartTurnRotation(groupCtrl.captain.Body.Rotation);
                }
            }

            return TaskStatus.Running;
        }


        private void StartMove()
        {
            // Every new move re-arms the slot-unchanged check.
            _equalPos = false;
            heroAgent.StartMoveFormation();
            heroAgent.SetMoveState(MoveState.Move);
            move.CanPathfind = true;
            move.StartFormalMove(_pos, null); // 战斗移动
        }

        private void StopMove()
        {
            heroAgent.SetMoveState(MoveState.Stay);
            heroAgent.EndMoveFormation();
            move.StopMove();
            // The slot is released on every stop, including a formation-type change.
            groupCtrl.ClearFormationPos(heroAgent);
        }

        public override void OnEnd()
        {
            if (_start && !_end)
            {
                _end = true;
                StopMove();
            }

            // Reset on every exit, whether or not a move was stopped here.
            heroAgent.formationCount = 0;
        }
    }
}
