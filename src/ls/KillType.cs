/*
 * Kind of kill broadcast, Guowang or Kill, stored in KillMsgShow.type.
 */
namespace obneto.game.ls
{
    public enum KillType
    {
        Guowang,
        Kill
    }
}
