/*
 * Difficulty levels Easy, Normal and Hard with fixed values 0 to 2.
 */
namespace obneto.game.model
{
    public enum AiType
    {
        Easy = 0,
        Normal = 1,
        Hard = 2
    }
}
