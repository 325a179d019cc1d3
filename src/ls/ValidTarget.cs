/*
 * Bit flags where ToGroudAndAir is 3, the union of Ground 1 and Air 2.
 */
namespace obneto.game.ls
{
    [System.Flags]
    public enum ValidTarget
    {
        Ground = 1,
        Air = 2,
        ToGroudAndAir = 3
    }
}
