namespace msgmodel
{
    // IUnitSkin.type 的数值: 0 金币, 1 钻石, 2 奖章, 3 碎片
    public enum ShoppingType
    {
        Coin = 0,
        Diamond = 1,
        Medal = 2,
        Chip = 3,
        ShoppingAssemble = 4
    }
}
