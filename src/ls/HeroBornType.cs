/*
 * Marks whether a hero was created as Born or, after eating a hun, as Summon.
 */
namespace obneto.game.ls
{
    public enum HeroBornType
    {
        Born,
        Summon
    }
}
