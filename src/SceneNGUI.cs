/*
 * Binds sceneInfo by searching the scene object's own hierarchy for a TInfo first, then the map's
 * hierarchy only when none was found there.
 */
using UnityEngine;

namespace obneto.game
{
    // TInfo 组件在场景界面或地图里的场景
    public class SceneNGUI<TInfo> : Scene where TInfo : MonoBehaviour
    {
        public TInfo sceneInfo;

        public override void BindInfo()
        {
            sceneInfo = GetComponentInChildren<TInfo>();
            if (!sceneInfo && map)
            {
                sceneInfo = map.GetComponentInChildren<TInfo>();
            }
        }
    }
}
