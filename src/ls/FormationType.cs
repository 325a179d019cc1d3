/*
 * Three formation shapes, numbered from zero in declaration order.
 */
namespace obneto.game.ls
{
    public enum FormationType
    {
        Circle,
        Line,
        Triangle
    }
}
