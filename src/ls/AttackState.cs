/*
 * Three attack states, numbered from zero in declaration order.
 */
namespace obneto.game.ls
{
    public enum AttackState
    {
        Stay,
        Wait,
        Attack
    }
}
