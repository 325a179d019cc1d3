// Stand-in for NGUI's UIPanel: draw order (depth, sortingOrder), alpha and clip offset of a UI layer.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;
    public Vector2 clipOffset;
    private float _alpha = 1f;

    public override float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
}
