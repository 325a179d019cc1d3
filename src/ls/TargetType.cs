/*
 * Target choices for skills: Enemy, Our, and OurLessBlood.
 */
namespace obneto.game.ls
{
    public enum TargetType
    {
        Enemy,
        Our,
        OurLessBlood
    }
}
