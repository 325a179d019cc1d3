/*
 * Enum of AI skill categories with fixed values 0 through 2.
 */
namespace obneto.game.model
{
    public enum AiSkillType
    {
        Assist = 0,
        Attack = 1,
        SaveLife = 2
    }
}
