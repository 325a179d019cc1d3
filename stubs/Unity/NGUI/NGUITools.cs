// Stand-in for NGUI's NGUITools: layer and child helpers.
using UnityEngine;

public static class NGUITools
{
    // NGUI: the children (and below) take the layer; the node itself keeps its own
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        SetChildLayer(go.transform, layer);
    }

    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            GameObject child = t.GetChild(0).gameObject;
            child.transform.parent = null;
            Object.Destroy(child);
        }
    }
}
