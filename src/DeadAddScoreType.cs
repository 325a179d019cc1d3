/*
 * Three death score modes with explicit values 0, 1 and 2.
 */
namespace obneto.game
{
    public enum DeadAddScoreType
    {
        ToHalf = 0,
        AddAll = 1,
        KillScore = 2
    }
}
