/*
 * Lets AI move a group by sending a Click position command through the four-argument
 * SendCommandPos.
 */
using Lockstep;
using msgmodel;

namespace obneto.game.ls
{
    public partial class LSBattleManager
    {
        /// <summary>
        /// AI 的移动命令: 本地执行的点击
        /// </summary>
        public void SendCommandPos(GroupCtrl groupCtrl, Vector2d pos)
        {
            SendCommandPos(groupCtrl, pos, CommandPos.Type.Click, true);
        }
    }
}
