// Stand-in for NGUI's UIRect: the base of widgets and panels, holding an alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // NGUI moves a rect after its anchor targets; no view here sets anchors, so nothing moves.
    public void UpdateAnchors() { }
}
