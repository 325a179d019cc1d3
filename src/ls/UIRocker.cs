/*
 * Screen joystick. Init records the starting local position, then hides the rocker and recentres
 * it. SetPositionFromScreen moves the rocker's centre to a touch point. SetDirectionFromScreen
 * measures later touches from that centre and clamps the thumb to radius.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 摇杆：拖动时显示，摇杆头跟随手指，半径内归一化方向
    public class UIRocker : MonoBehaviour
    {
        public float radius = 100;
        public Transform thumb;
        public GameObject cancel;

        Vector3 _origin;

        public static UIRocker Create()
        {
            var rocker = Pools.InstantiateUI(BattleLSScene.ui_rocker).GetComponent<UIRocker>();
            rocker.Init();
            return rocker;
        }

        public void Init()
        {
            _origin = transform.localPosition;
            SetCancel(false);
            SetVisible(false);
            ResetPosition();
        }

        public void SetParent(Transform parent)
        {
            XLUITools.ResetParent(transform, parent);
            // Init runs after reparenting so that _origin is captured in the new parent's local
            // space.
            Init();
        }

        public void SetVisible(bool visible)
        {
            gameObject.SetActiveIfNot(visible);
        }

        public void SetCancel(bool value)
        {
            if (cancel)
                cancel.SetActiveIfNot(value);
        }

        public void ResetPosition()
        {
            transform.localPosition = _origin;
            if (thumb)
                thumb.localPosition = Vector3.zero;
        }

        public void SetPositionFromScreen(Vector3 screenPos)
        {
            // The screen point passes through the UI camera into world space and then into the
            // parent's space, so it can be assigned to localPosition. Zeroing z keeps the rocker
            // on the UI plane.
            var local = transform.parent.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint(screenPos));
            local.z = 0;
            transform.localPosition = local;
            if (thumb)
                thumb.localPosition = Vector3.zero;
        }

        // 返回摇杆头偏移/半径（屏幕平面，x 右 y 上，长度 0..1）
        public Vector3 SetDirectionFromScreen(Vector3 screenPos)
        {
            // The point is taken into the rocker's own space, so the offset is measured from its
            // centre in its local units.
            var offset = transform.InverseTransformPoint(UICamera.currentCamera.ScreenToWorldPoint(screenPos));
            offset.z = 0;
            if (offset.magnitude > radius)
                offset = offset.normalized * radius;
            if (thumb)
                thumb.localPosition = offset;
            // radius must be above zero because the result divides by it. Example with radius 100:
            // offset (120,160) has length 200, is clamped to (60,80) and returns (0.6,0.8).
            return offset / radius;
        }
    }
}
