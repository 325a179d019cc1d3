// Stand-in for NGUI's UIGrid: lays its children out in cells (rows or columns), at Start and on Reposition.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    public bool repositionNow { set { if (value) enabled = true; } }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        // Unlike NGUI, whose Update repositions only after repositionNow was set, this one
        // repositions on any Update while the grid is enabled, then turns it off.
        Reposition();
        enabled = false;
    }

    private List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        // Names compare ordinally here, whereas NGUI's name sort uses the culture-aware
        // string.Compare.
        if (sorting == Sorting.Alphabetic) Sort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) Sort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) Sort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    private static void Sort(List<Transform> list, System.Comparison<Transform> cmp)
    {
        // stable, so equal keys keep the child order
        for (int i = 1; i < list.Count; i++)
            for (int j = i; j > 0 && cmp(list[j - 1], list[j]) > 0; j--)
            {
                Transform t = list[j];
                list[j] = list[j - 1];
                list[j - 1] = t;
            }
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
