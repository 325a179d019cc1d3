/*
 * Five obstacle kinds numbered from zero, with Wall as zero.
 */
namespace obneto.game.ls
{
    public enum BlockType
    {
        Wall,
        Shucong,
        Fengkou,
        Prop,
        Trap
    }
}
