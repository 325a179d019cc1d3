/*
 * Two-value limit type; False is zero and thus the default.
 */
namespace obneto.game
{
    // 战斗中可选择的皮肤限制类型
    public enum SelectHeroType
    {
        False,
        True,
    }
}
