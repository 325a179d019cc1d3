/*
 * Names four scene layers, with hero between two animated background layers.
 */
namespace obneto.game.ls
{
    public enum SceneLayer
    {
        bg_noanim,
        bg_anim1,
        hero,
        bg_anim2
    }
}
