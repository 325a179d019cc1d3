/*
 * Builds a list by cloning a hidden template under a grid, filling each clone by its index and
 * laying the grid out once at the end.
 */
using System;
using UnityEngine;

namespace obneto.game
{
    // 列表: 按数量克隆 item 到 grid 下, 每个用 initItem(go, index) 填内容
    public class ListManager : MonoBehaviour
    {
        public void InitComps(UIPanel panel, UIGrid grid, GameObject item, int h, int w, int count, Action<GameObject, int> initItem)
        {
            // Hiding the template keeps it out of the layout. Existing children are not removed,
            // so a second call adds to them.
            item.SetActive(false);
            grid.cellHeight = h;
            grid.cellWidth = w;
            for (int i = 0; i < count; i++)
            {
                Transform t = Pools.InstantiateUI(item.transform, grid.transform);
                t.gameObject.SetActive(true);
                initItem(t.gameObject, i);
            }
            grid.Reposition();
        }
    }
}
