/*
 * Read-only view of one battle reward: its type, short id, count and a list of box rewards.
 */
using System.Collections.Generic;
using msgmodel;

namespace obneto.game.ls
{
    // 战斗结算奖励（SCBattleResult、SCSurvivalModeBatResult）
    public interface LSJiangli
    {
        RewardType rewardType { get; }
        int rewardShortId { get; }
        int rewardCount { get; }
        List<Reward> boxRewardList { get; }
    }
}
