/*
 * Names the two receivers of a hit buff: Target or Self.
 */
namespace obneto.game.ls
{
    public enum HitBuffTarget
    {
        Target,
        Self
    }
}
