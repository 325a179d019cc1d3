/*
 * Named layer numbers: Block is 0, and Hero, Hun, Skill, Prop are 12 through 15.
 */
namespace obneto.game.ls
{
    public enum LayerEnum
    {
        Block = 0,
        Hero = 12,
        Hun = 13,
        Skill = 14,
        Prop = 15
    }
}
