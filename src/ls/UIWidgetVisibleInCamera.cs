/*
 * Switches the enabled flag of child UIWidgets as the object's position enters or leaves the
 * camera view. The check runs each LateUpdate and changes widgets only on a transition.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 只在相机范围内显示其下的 UIWidget
    public class UIWidgetVisibleInCamera : MonoBehaviour
    {
        UIWidget[] _widgets;
        bool _visible = true;

        public void ResetBounds()
        {
            // The old widget set is re-enabled before rescanning so none stay disabled, and the
            // scan includes inactive children.
            SetWidgetsEnabled(true);
            _widgets = GetComponentsInChildren<UIWidget>(true);
        }

        void LateUpdate()
        {
            if (_widgets == null)
                ResetBounds();
            bool visible = Pools.InCamera11(transform.position);
            if (visible != _visible)
                SetWidgetsEnabled(visible);
        }

        void SetWidgetsEnabled(bool value)
        {
            _visible = value;
            if (_widgets == null)
                return;
            for (int i = 0; i < _widgets.Length; i++)
            {
                if (_widgets[i])
                    _widgets[i].enabled = value;
            }
        }
    }
}
