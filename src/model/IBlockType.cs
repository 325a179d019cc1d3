/*
 * Implicit values 0 to 4 follow declaration order, so reordering renumbers them.
 */
namespace obneto.game.model
{
    public enum IBlockType
    {
        Wall,
        Shucong,
        Fengkou,
        Prop,
        Trap
    }
}
