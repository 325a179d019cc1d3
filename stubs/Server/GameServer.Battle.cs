// Stand-in for the game server: the lineups a player keeps for battle.
using msgmodel;

namespace Server
{
    public partial class GameServer
    {
        private void AddBattleHandlers()
        {
            On<CSChangeBatConfig>((s, m) =>
            {
                User user = s.account.user;
                int index = (int) m.batConfigUid;
                if (index < 0 || index >= user.config.Count)
                {
                    return;
                }
                user.curBatConfigIndex = index;
                BatConfig config = user.config[index];
                King king = user.kings.Find(k => k.uid == m.king_uid);
                if (king != null) config.kingid = king.itemId;
                Soldier soldier = user.soldiers.Find(k => k.uid == m.soldier_1_uid);
                if (soldier != null) config.soldier_1_id = soldier.itemId;
                soldier = user.soldiers.Find(k => k.uid == m.soldier_2_uid);
                if (soldier != null) config.soldier_2_id = soldier.itemId;
                soldier = user.soldiers.Find(k => k.uid == m.soldier_3_uid);
                if (soldier != null) config.soldier_3_id = soldier.itemId;
            });
        }
    }
}
