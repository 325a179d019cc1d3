/*
 * Explicit values 0 to 3, with Silver as the default zero value.
 */
namespace obneto.game
{
    // 宝箱颜色 (IBox.color / IBoxList.color)
    public enum BoxColor
    {
        Silver = 0,
        Gold = 1,
        Purple = 2,
        Red = 3,
    }
}
