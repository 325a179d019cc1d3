/*
 * Skill kinds: Buff, Region, Feigou, Shanxian and StealSoul.
 */
namespace obneto.game.ls
{
    public enum SkillType
    {
        Buff = 0,
        Region = 1,
        Feigou = 2,
        Shanxian = 3,
        StealSoul = 4
    }
}
