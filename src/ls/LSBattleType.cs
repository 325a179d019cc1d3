/*
 * Battle modes; the LSBattleParam factories set Network, Local, Train, Guide and Replay.
 */
namespace obneto.game.ls
{
    public enum LSBattleType
    {
        Normal,
        Network,
        Local,
        Single,
        Train,
        Guide,
        Replay
    }
}
