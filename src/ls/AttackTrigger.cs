/*
 * Three attack trigger modes, numbered from zero in declaration order.
 */
namespace obneto.game.ls
{
    public enum AttackTrigger
    {
        Async,
        AfterStand,
        PrecedeMove
    }
}
