/*
 * Targeting choice: None (0) or AttackCaptainFirst (1).
 */
namespace obneto.game
{
    public enum LockCaptainType
    {
        None = 0,
        AttackCaptainFirst = 1
    }
}
