/*
 * Four animation identifiers, numbered from zero in declaration order.
 */
namespace obneto.game.ls
{
    public enum Anim
    {
        Stand,
        Run,
        Attack,
        Attack1
    }
}
