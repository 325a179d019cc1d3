/*
 * Turns touch input on the battle UI into commands for the player's group through LSBattleManager.
 * Taps become click moves or converge-on-enemy orders, drags become a steering offset, and
 * formation buttons send formation commands. Each entry point does nothing when the controlled
 * group is missing or inactive, and manager must be set before any call.
 */
using Lockstep;
using msgmodel;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 把战斗场景的触摸变成命令
    /// </summary>
    public class LSBattleTouch
    {
        public LSBattleManager manager;
        /// <summary>
        /// 拖动时, 向拖动方向前进的距离
        /// </summary>
        const long dragDistance = 3 * FixedMath.One;
        /// <summary>
        /// The last drag offset sent. Zero means no drag is in progress, so the next drag always
        /// sends.
        /// </summary>
        Vector2d _lastDrag;
        /// <summary>
        /// True once a formation drag has been announced, so repeated drag events send one command
        /// until the type changes or the drag ends.
        /// </summary>
        bool _zhenxingOpen;

        GroupCtrl group
        {
            get
            {
                var g = manager.groupCtrlInCtrl;
                return g != null && g.isActive ? g : null;
            }
        }

        public void UIPanelClick(Vector3 pos)
        {
            var g = group;
            if (g != null)
                manager.SendCommandPos(g, new Vector2d(pos), CommandPos.Type.Click);
        }

        public void UIPanelClick(HeroAgent enemy)
        {
            var g = group;
            if (g != null)
                manager.SendConverge(g, enemy);
        }

        public void UIPanelDrag(Vector3 dir, bool finish)
        {
            var g = group;
            if (g == null)
                return;
            if (finish)
            {
                _lastDrag = Vector2d.zero;
                manager.SendCommandPos(g, Vector2d.zero, CommandPos.Type.DragCancel);
                return;
            }
            var d = new Vector2d(dir);
            // After normalizing, only the drag direction matters; the offset is always
            // dragDistance, 3 units, long.
            d.Normalize();
            d = d * dragDistance;
            // 方向变化明显才发送
            if (_lastDrag == Vector2d.zero || _lastDrag.FastDistance(d) > FixedMath.One / 16 * FixedMath.One)
            {
                _lastDrag = d;
                manager.SendCommandPos(g, d, CommandPos.Type.Drag);
            }
        }

        public void OnZhenxingClick(FormationType type)
        {
            var g = group;
            if (g != null)
                manager.SendFomationCommand(g, type, true);
        }

        public void OnZhenxingDrag(FormationType type, bool finish)
        {
            var g = group;
            if (g == null)
                return;
            if (finish)
            {
                _zhenxingOpen = false;
                manager.SendFormationCommandCancel(g, type);
            }
            else if (!_zhenxingOpen || g.formationType != type)
            {
                _zhenxingOpen = true;
                manager.SendFomationCommand(g, type, false);
            }
        }
    }
}
