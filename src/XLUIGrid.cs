/*
 * Stacks active children downward from y = 0 and keeps each child's x and z.
 */
using UnityEngine;

namespace obneto.game
{
    // 竖排网格: 按每个子节点 UIWidget 的高度依次往下排 (没有 UIWidget 用 cellHeight)
    public class XLUIGrid : MonoBehaviour
    {
        public float cellHeight = 100f;

        public void Reposition()
        {
            float y = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                if (!t.gameObject.activeSelf)
                {
                    continue;
                }
                t.localPosition = new Vector3(t.localPosition.x, -y, t.localPosition.z);
                UIWidget w = t.GetComponent<UIWidget>();
                // Inactive children are skipped and take no space. With heights 80 and 120, the
                // first three active children land at 0, -80 and -200.
                y += w != null ? w.height : cellHeight;
            }
        }

        public void RepositionEnable()
        {
            enabled = true;
            Reposition();
        }
    }
}
