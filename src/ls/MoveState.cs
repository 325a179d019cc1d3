/*
 * Two movement states for an entity: Stay or Move.
 */
namespace obneto.game.ls
{
    public enum MoveState
    {
        Stay,
        Move
    }
}
