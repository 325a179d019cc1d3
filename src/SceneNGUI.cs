using UnityEngine;

namespace obneto.game
{
    // a scene whose TInfo component is in the scene view or in its map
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
