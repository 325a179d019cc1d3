/*
 * Holds one string on a GameObject. Get reuses an existing component or adds a new one, so callers
 * on the same object share it.
 */
using UnityEngine;

namespace obneto.game
{
    // 挂在按钮上缓存一个值
    public class UIDataCachedStr : MonoBehaviour
    {
        public string cacheS;

        public static UIDataCachedStr Get(GameObject go)
        {
            UIDataCachedStr c = go.GetComponent<UIDataCachedStr>();
            if (c == null)
            {
                c = go.AddComponent<UIDataCachedStr>();
            }
            return c;
        }
    }
}
