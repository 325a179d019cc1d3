/*
 * Holds one int on a GameObject. Get returns the existing component or adds one, so every caller
 * for that object shares a single value.
 */
using UnityEngine;

namespace obneto.game
{
    // 挂在按钮上缓存一个值
    public class UIDataCachedInt : MonoBehaviour
    {
        public int intvalue;

        public static UIDataCachedInt Get(GameObject go)
        {
            UIDataCachedInt c = go.GetComponent<UIDataCachedInt>();
            if (c == null)
            {
                c = go.AddComponent<UIDataCachedInt>();
            }
            return c;
        }
    }
}
