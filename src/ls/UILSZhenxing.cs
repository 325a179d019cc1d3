/*
 * Turns press events on the formation button into two callbacks. A short press and release passes
 * the next formation to onUIPanelClick. Holding past _holdTime of real time, or starting a drag,
 * fires onUIPanelDrag once with false, and a later release or disable fires it with true. SetType
 * only records and shows the type and raises no callback.
 */
using System;
using UnityEngine;

namespace obneto.game.ls
{
    // 阵型按钮触摸：点击=换下一个阵型；按住(或拖动)=保持阵型，松开结束
    public class UILSZhenxing : MonoBehaviour
    {
        public Action<FormationType> onUIPanelClick;
        public Action<FormationType, bool> onUIPanelDrag;

        const float _holdTime = 0.3f;

        UILSZhenxingInfo _info;
        FormationType _type;
        bool _pressed;
        bool _holding;
        float _pressTime;

        public void Init(UILSZhandou ui, UILSZhenxingInfo info)
        {
            _info = info;
            // Re-applies the current type now that the icons are available.
            SetType(_type);
        }

        public void SetType(FormationType type)
        {
            _type = type;
            var icons = _info.icons;
            if (icons == null)
                return;
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].SetActiveIfNot(i == (int)type);
            }
        }

        void OnPress(bool isPressed)
        {
            if (isPressed)
            {
                _pressed = true;
                _holding = false;
                _pressTime = Time.realtimeSinceStartup;
            }
            else if (_pressed)
            {
                _pressed = false;
                if (_holding)
                {
                    _holding = false;
                    if (onUIPanelDrag != null)
                        onUIPanelDrag(_type, true);
                }
                else if (onUIPanelClick != null)
                {
                    // Steps through the enum values and wraps Triangle back to Circle, relying on
                    // that enum order.
                    onUIPanelClick(_type == FormationType.Triangle ? FormationType.Circle : _type + 1);
                }
            }
        }

        void OnDragStart()
        {
            if (_pressed)
                BeginHold();
        }

        void Update()
        {
            // Real time is used, so the hold threshold ignores the time scale.
            if (_pressed && Time.realtimeSinceStartup - _pressTime >= _holdTime)
                BeginHold();
        }

        void BeginHold()
        {
            // BeginHold is reached from both Update and OnDragStart, so repeat calls are ignored.
            if (_holding)
                return;
            _holding = true;
            if (onUIPanelDrag != null)
                onUIPanelDrag(_type, false);
        }

        void OnDisable()
        {
            // Ends an active hold so that listeners receive a release.
            if (_holding && onUIPanelDrag != null)
                onUIPanelDrag(_type, true);
            _pressed = false;
            _holding = false;
        }
    }
}
