namespace obneto.game
{
    // UISoldierAnim: 合成 / 升级
    public enum UnityAnimType
    {
        Composite,
        LevelUp,
    }
}
