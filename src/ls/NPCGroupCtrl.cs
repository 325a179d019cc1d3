namespace obneto.game.ls
{
    /// <summary>
    /// 会客厅: 没有英雄的中立战斗组, 作为命令的目标
    /// </summary>
    public class NPCGroupCtrl : GroupCtrl
    {
        public NPCGroupCtrl() : base(-1)
        {
            name = string.Empty;
        }
    }
}
