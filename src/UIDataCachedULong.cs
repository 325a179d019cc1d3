/*
 * Holds one ulong on a GameObject. Get finds or adds the component, so repeated calls for one
 * object read and write the same field.
 */
using UnityEngine;

namespace obneto.game
{
    // 挂在按钮上缓存一个值
    public class UIDataCachedULong : MonoBehaviour
    {
        public ulong ulongvalue;

        public static UIDataCachedULong Get(GameObject go)
        {
            UIDataCachedULong c = go.GetComponent<UIDataCachedULong>();
            if (c == null)
            {
                c = go.AddComponent<UIDataCachedULong>();
            }
            return c;
        }
    }
}
