/*
 * Two kinds numbered explicitly, Ground = 1 and Air = 2, with no zero member.
 */
namespace obneto.game.ls
{
    public enum AmType
    {
        Ground = 1,
        Air = 2
    }
}
