/*
 * Serialized references for the formation button: a touch object and the icon objects.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 阵型按钮（bottomRight/zhenxing）
    public class UILSZhenxingInfo : MonoBehaviour
    {
        public GameObject touch;
        public GameObject[] icons; // 按 FormationType 下标
    }
}
