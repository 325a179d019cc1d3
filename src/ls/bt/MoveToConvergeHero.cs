/*
 * Walks the hero toward the group's converge hero. The target is re-issued every seventh update so
 * the path follows that hero. The task succeeds when the converge hero is gone or inactive, when
 * movement has stopped, or when the hero is close enough. The captain uses
 * SettingCaptainConvergeDistance, and others use their attack range, mirroring HasConvergeHero.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace obneto.game.ls.bt
{
    /// <summary>
    /// 移动到集结英雄 par
    /// </summary>
    [TaskCategory("ls")]
    public class MoveToConvergeHero : HeroAction
    {
        // 每七帧更新一次移动到集结英雄身边的逻辑
        private int _time;
        private const int _updateTime = 7;

        public MoveToConvergeHero()
        {
            
        }

        public override void OnStart()
        {
            _time = 0;

            heroAgent.SetMoveState(MoveState.Move);
            move.CanPathfind = true;
            // OnStart reads convergeHero without a check; OnUpdate checks it before every use.
            move.StartFormalMove(groupCtrl.convergeHero.Body.Position, groupCtrl);
        }

        public override TaskStatus OnUpdate()
        {
            if (!groupCtrl.convergeHero || !groupCtrl.convergeHero.IsActive)
            {
                return TaskStatus.Success;
            }

            _time++;
            // Example: the first refresh happens on update 7, then on updates 14, 21 and so on.
            if (_time >= _updateTime)
            {
                _time = 0;
                move.CanPathfind = true;
                move.StartFormalMove(groupCtrl.convergeHero.Body.Position, groupCtrl);
            }

            if (!move.MoveOnGroupProcessed && !move.IsMoving)
            {
                return TaskStatus.Success;
            }

            // The captain stops at a fixed distance; other heroes stop once the converge hero is
            // within their own attack range.
            if (heroAgent.isCaptain)
            {
                if (heroAgent.IsInRange(groupCtrl.convergeHero, LSSetting.SettingCaptainConvergeDistance))
                {
                    return TaskStatus.Success;
                }
            }
            else
            {
                long distance;
                if (heroAgent.IsInAttackRange(groupCtrl.convergeHero, out distance))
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
