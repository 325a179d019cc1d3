/*
 * Transform helpers that attach a node under a parent and reset its local position, rotation and
 * scale.
 */
using UnityEngine;

namespace obneto.game
{
    public static class XLUITools
    {
        // 挂到 parent 下并把局部坐标/旋转/缩放归零
        public static void ResetParent(this Transform t, Transform parent)
        {
            // Passing false keeps the local values rather than the world pose, and ResetLocal
            // overwrites them next.
            t.SetParent(parent, false);
            ResetLocal(t);
        }

        public static void ResetLocal(Transform t)
        {
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
    }
}
