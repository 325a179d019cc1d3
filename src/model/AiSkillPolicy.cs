/*
 * Skill-use policy enum with fixed values 0, 1 and 2.
 */
namespace obneto.game.model
{
    public enum AiSkillPolicy
    {
        Cd = 0,
        EnemyInRange = 1,
        LessHp = 2
    }
}
