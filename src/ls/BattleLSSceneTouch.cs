/*
 * Turns NGUI press and drag events on the battle touch panel into game input. A short press
 * becomes a click, while a press held for _dragMaxTime, or an NGUI drag start, becomes a joystick
 * drag. Only one finger is tracked at a time through _lastTouchId; in Normal mode, a second
 * finger's press is handled at once as a hero tap. Screen points are raycast onto the y=0 ground
 * plane and reach the game through the onUIPanel* callbacks that BattleLSScene sets.
 */
using System;
using UnityEngine;
using Lockstep;

namespace obneto.game.ls
{
    public class BattleLSSceneTouch : MonoBehaviour {
        public BattleLSScene scene;
        public UILSZhandou uiZhandou;

        /// <summary>
        /// OnlyClick suppresses drag output and the rocker, OnlyDrag suppresses click output, and
        /// Normal allows both.
        /// </summary>
        public enum PressType {
            Normal = 0,
            OnlyClick = 1,
            OnlyDrag = 2,
        }
        public PressType pressType;

        bool _dragStart;
        Vector2 _dragStartPos;
        const float _dragMaxTime = 0.3f; // 按下到拖动时间限制

        bool _hasClick;
        float _lastClickTime;
        Vector3 _lastClickPosition;
        const float _doubleClickMaxTime = 0.3f; //最大Click
        const float _doubleClickMaxLength = 10.0f; //最大Click

        /// <summary>
        /// Horizontal plane through the origin; every screen point is projected onto y=0.
        /// </summary>
        Plane _touchPlane = new Plane(Vector3.up, Vector3.zero);
        //* 触摸点

        // firstTouch
        const int TouchNone = 65535;
        /// <summary>
        /// Both IDs use TouchNone as the no-finger value; _dragTouchID is set on press and cleared
        /// when a drag ends.
        /// </summary>
        int _dragTouchID = TouchNone; // 拖动手指ID
        int _lastTouchId = TouchNone; // 点击手指ID
        /// <summary>
        /// While a drag is active, each frame sends a non-final drag direction and moves the rocker
        /// to the tracked finger's current position.
        /// </summary>
        private void Update ()
        {
            if (pressType != PressType.OnlyClick && (_dragStart && _dragTouchID != TouchNone)) {
                OnPanelDrag(false);

                var touch = UICamera.GetTouch (_lastTouchId, false);
                GetRocker ().SetDirectionFromScreen ((Vector3)touch.pos);
            }
        }

        /// <summary>
        /// Ignored unless no finger is tracked or it is the tracked finger; any pending delayed
        /// drag start is cancelled first, so a release within _dragMaxTime becomes a click and a
        /// new press restarts the timer.
        /// </summary>
        private void OnPress(bool isPressed) {
            int touchId = UICamera.currentTouchID;
            if (_lastTouchId == TouchNone || _lastTouchId == touchId) {
                CancelInvoke ("OnPanelDragStartFromDelayTime");
                if (isPressed) {
                    Invoke ("OnPanelDragStartFromDelayTime", _dragMaxTime);
                    _dragStartPos = UICamera.lastEventPosition;
                    _dragTouchID = touchId;
                } else {
                    // A release ends an active drag with a final direction and hides and resets
                    // the rocker; otherwise the release counts as a click.
                    if (_dragStart) {
                        if (pressType != PressType.OnlyClick) {
                            OnPanelDrag(true);
                        }
                        _dragStart = false;
                        _dragTouchID = TouchNone;
                        if (pressType != PressType.OnlyClick) {
                            GetRocker ().SetVisible(false);
                            GetRocker ().ResetPosition();
                        }

                    } else {
                        // onclick
                        if (pressType != PressType.OnlyDrag) {
                            OnPanelClick();
                        }

                        _hasClick = true;
                        _lastClickTime = RealTime.time;
                        _lastClickPosition = UICamera.lastEventPosition;
                    }
                }

                // _lastTouchId is cleared only after the release handling above, because
                // OnPanelDrag reads the finger position through it.
                if (isPressed) {
                    _lastTouchId = UICamera.currentTouchID;
                } else {
                    _lastTouchId = TouchNone;
                }
            } else {
                // Another finger pressing while one is tracked only tries layer 256, the enemy
                // hero tap, at the latest event position.
                if (_lastTouchId != TouchNone && pressType == PressType.Normal && isPressed) {
                    // 第二个手指触摸点击。优先处理这个点击.
                    ExecuteLastTouchHit(256);
                }
            }
        }

        /// <summary>
        /// Lets NGUI's own drag detection start the drag before the timer; touches other than the
        /// tracked one are ignored, and the rocker is placed only on the first transition.
        /// </summary>
        private void OnDragStart()  {
            if (_lastTouchId != UICamera.currentTouchID) {
                // 拖拽的时候UICamera中的touch可能是index=2的触摸
                return;
            }

            if (!_dragStart) {
                _dragStartPos = UICamera.GetTouch(_lastTouchId, false).pos;
                if (pressType != PressType.OnlyClick) {
                    GetRocker().SetVisible(true);
                    GetRocker().SetPositionFromScreen ((Vector3)_dragStartPos);
                }
            }
            _dragStart = true;
        }

        /// <summary>
        /// Ends any active drag the way a release does and records click time and position, but
        /// fires no click and leaves _lastTouchId unchanged.
        /// </summary>
        void CancelTouchForce() {
            CancelInvoke("OnPanelDragStartFromDelayTime");
            if (_dragStart) {
                if (pressType != PressType.OnlyClick) {
                    OnPanelDrag(true);
                }
                _dragStart = false;
                _dragTouchID = TouchNone;
                if (pressType != PressType.OnlyClick) {
                    GetRocker().SetVisible(false);
                    GetRocker().ResetPosition();
                }
            }
            _hasClick = true;
            _lastClickTime = RealTime.time;
            _lastClickPosition = UICamera.lastEventPosition;
        }
        /// <summary>
        /// Called by name through Invoke from OnPress after _dragMaxTime, so the string there must
        /// match this name; it does the same as OnDragStart without the touch ID check.
        /// </summary>
        public void OnPanelDragStartFromDelayTime() {
            if (!_dragStart) {
                _dragStartPos = UICamera.GetTouch(_lastTouchId, false).pos;
                if (pressType != PressType.OnlyClick) {
                    GetRocker().SetVisible(true);
                    GetRocker().SetPositionFromScreen ((Vector3)_dragStartPos);
                }
            }
            _dragStart = true;
        }
        /// <summary>
        /// Tries the enemy hero tap first, then falls back to a ground click.
        /// </summary>
        public bool OnPanelClick()
        {
            return ExecuteLastTouchHit (256 | 512);
        }

        /// <summary>
        /// Bit 256 looks for an active enemy hero near the cursor, only when no captain lock is set
        /// and a group is controlled; bit 512 sends the ground point when scene is set. It returns
        /// false when the ray misses the plane.
        /// </summary>
        protected bool ExecuteLastTouchHit (int layer) {
            var cursorScreen = UICamera.lastEventPosition;
            var cursorRay = Scene.cameraMain.ScreenPointToRay((Vector3)cursorScreen);
            float distToPlane;
            if (_touchPlane.Raycast(cursorRay, out distToPlane))
            {
                Vector3 pos = cursorRay.GetPoint(distToPlane);
                bool used = false;
                //// 尝试点击英雄进行操作
                if (LSSetting.SettingLockCaptainType == LockCaptainType.None && !used && (layer & 256)!=0)
                {
                    Lockstep.Vector2d posFixed = new Lockstep.Vector2d(pos);
                    if (!used && (layer & 256) != 0)
                    {
                        var mainCtrl = LSBattleManager.instance.groupCtrlInCtrl;
                        if (mainCtrl != null) {
                            // Candidates are gathered within FixedMath.One of the point, then each
                            // must pass a check of FastDistance against its radius squared.
                            var findedEnemys = obneto.game.ls.bt.EnemyInRange.FindEnemys (mainCtrl, ValidTarget.ToGroudAndAir, posFixed, FixedMath.One);
                            for (int i = 0; i < findedEnemys.Count; ++i) {
                                var enemy = findedEnemys [i];
                                if (enemy.IsActive) {
                                    var needRadius = enemy.radius;
                                    if (posFixed.FastDistance (enemy.Body.Position) < needRadius * needRadius) {
                                        OnUIPanelClickCtrl (enemy);
                                        used = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }    
                }
                if (!used && (layer & 512)!=0 && scene) {
                    OnUIPanelClick (pos);
                    used = true;
                }

                return used;
            }

            return false;
        }

        /// <summary>
        /// The finger's offset from the drag start is applied to the screen position of the world
        /// origin and projected to the ground, giving a normalized direction; offsets of 5 pixels
        /// or less send nothing, even for the final call.
        /// </summary>
        public void OnPanelDrag(bool finish)
        {
            Vector2 ptPos = UICamera.lastEventPosition;
            if (_lastTouchId != TouchNone) {
                var touch = UICamera.GetTouch(_lastTouchId, false);
                ptPos = touch.pos;
            }
            Vector3 delta = (Vector3)(ptPos - _dragStartPos);
            if (delta.magnitude > 5) {
                var cam = Scene.cameraMain;
                Vector3 screenPosCenter = cam.WorldToScreenPoint(Vector3.zero);
                Ray ray = cam.ScreenPointToRay(screenPosCenter + delta);

                float dist3;
                if (_touchPlane.Raycast(ray, out dist3))
                {
                    Vector3 point3 = ray.GetPoint(dist3);
                    OnUIPanelDrag(point3.normalized, finish);
                }
            }
        }

        protected UIRocker _rocker;
        /// <summary>
        /// Created on first use under uiZhandou, so uiZhandou must be set before any drag or
        /// release.
        /// </summary>
        public UIRocker GetRocker() {
            if (_rocker == null) {
                _rocker = UIRocker.Create();
                _rocker.SetParent(uiZhandou.transform);
            }
            return _rocker;
        }

        /// <summary>
        /// Set by BattleLSScene.OnConnected; each wrapper below does nothing while its callback is
        /// null.
        /// </summary>
        public System.Action<Vector3> onUIPanelClick;
        public System.Action<Vector3,bool> onUIPanelDrag;
        public System.Action<HeroAgent> onUIPanelClickCtrl;

        public void OnUIPanelClick (Vector3 pos) {
            if (onUIPanelClick != null)
                onUIPanelClick.Invoke (pos);
        }
        /// <summary>
        /// The position is normalized again before it is passed on, so receivers always get a
        /// direction.
        /// </summary>
        public void OnUIPanelDrag(Vector3 pos, bool finish) {
            if (onUIPanelDrag != null)
                onUIPanelDrag.Invoke (pos.normalized, finish);
        }
        public void OnUIPanelClickCtrl (HeroAgent ctrl) {
            if (onUIPanelClickCtrl != null)
                onUIPanelClickCtrl.Invoke (ctrl);
        }
    }
}
