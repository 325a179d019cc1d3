// Stand-in for NGUI's UICenterOnChild: moves the scroll view above so that a child sits at the panel's centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = GetComponentInParent<UIScrollView>();
        if (sv == null || target == null) return;
        Transform pt = sv.transform;
        Vector3 offset = pt.InverseTransformPoint(target.position) - new Vector3(sv.panel.clipOffset.x, sv.panel.clipOffset.y, 0f);
        if (sv.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        else if (sv.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
        offset.z = 0f;
        sv.MoveRelative(-offset);
        centeredObject = target.gameObject;
    }
}
