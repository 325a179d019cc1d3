/*
 * Reward kind enum whose eight members take the values 0 to 7 in declared order.
 */
namespace msgmodel
{
    public enum RewardType
    {
        RewardGold,
        RewardDiamond,
        RewardCup,
        RewardItem,
        RewardBox,
        RewardFullBox,
        RewardFullGold,
        RewardEmpty
    }
}
