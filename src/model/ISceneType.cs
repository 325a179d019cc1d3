/*
 * Scene modes with fixed values 0 to 3.
 */
namespace obneto.game.model
{
    public enum ISceneType
    {
        Normal = 0,
        MyGroup = 1,
        Survival = 2,
        Team = 3
    }
}
