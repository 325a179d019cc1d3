/*
 * Win conditions with fixed values: Score is 0 and Live is 1.
 */
namespace obneto.game.model
{
    public enum WinType
    {
        Score = 0,
        Live = 1
    }
}
