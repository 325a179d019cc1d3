/*
 * Scene kinds; NONE is the zero value and so the default.
 */
namespace obneto.game
{
    public enum SceneType
    {
        NONE,
        COVER,
        MAIN,
        BATTLELS,
    }
}
