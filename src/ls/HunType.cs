/*
 * Enumerates the two HunType kinds, World and Hero, in that order.
 */
namespace obneto.game.ls
{
    public enum HunType
    {
        World,
        Hero
    }
}
