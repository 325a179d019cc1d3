/*
 * Drives a world-space NGUI tip that follows one HeroAgent and shows its blood bar, level, name
 * and short animations. Active must run first. It records whether the agent is a Captain or a
 * Solider and whether its group is in control, then fills in and shows either the king or the
 * soldier sub-tree. Later calls such as SetBlood, UpdateColor and PlayBiaoqing pick the matching
 * widgets through the GetBlood-style helpers keyed on _type. Update runs every frame to clean up
 * finished animations and blink tweens, and to hide a soldier's blood bar after its one-second
 * timer runs out.
 */
using System;
using UnityEngine;
using Lockstep;

namespace obneto.game.ls {
    public class HeroTip : MonoBehaviour {
        [SerializeField]
        AgentFollow _follow;
        [SerializeField]
        UIWidgetVisibleInCamera _widgetVisible;
        [SerializeField]
        TweenScalePro _scaleTween;
        [SerializeField]
        Transform _kingTrans;
        [SerializeField]
        UISlider _kingBlood;
        [SerializeField]
        UILabel _kingLevelLabel;
        [SerializeField]
        TweenAlphaPro _kingBloodGuang;
        [SerializeField]
        UISlider _kingBloodGuangSlider;
        [SerializeField]
        UILabel _kingName;
        [SerializeField]
        UIRect[] _kingUpdateAnchors;
        [SerializeField]
        Transform _soldierTrans;
        [SerializeField]
        UISlider _soldierBlood;
        [SerializeField]
        UISlider _soldierBloodGuangSlider;
        [SerializeField]
        TweenAlphaPro _soldierBloodGuang;
        [SerializeField]
        Transform _soldierLevelTrans;
        [SerializeField]
        UILabel _soldierLevelLabel;
        [SerializeField]
        Transform _soldierTransLevelSub;
        [SerializeField]
        Transform _soldierTransXuetiao;
        [SerializeField]
        UIRect[] _soldierUpdateAnchors;
        [SerializeField]
        Transform _biaoqingTrans;
        [SerializeField]
        Animation[] _biaoqingAnims;
        [SerializeField]
        Transform _biaoqingOffsetTrans;
        [SerializeField]
        GameObject chixujiagong;
        [SerializeField]
        UILabel chixujiagongLabel;
        [SerializeField]
        TweenScalePro chixujiagongScale;
        [SerializeField]
        HeroPropTip _heroPropTip;

        /// <summary>
        /// Local position for the soldier level marker while the blood bar shows, so the marker
        /// sits left of the bar. It is worked out from the bar width in Active.
        /// </summary>
        Vector3 _soliderLevelOffsetPos;

        bool _isActive;
        /// <summary>
        /// Copied from the agent's group in Active. HideSoldierBlood reads it to decide whether the
        /// level marker is hidden or only moved back.
        /// </summary>
        bool _inControl;
        /// <summary>
        /// Picks between the king and soldier widget sets. Active sets it before any GetBlood-style
        /// call, because those helpers depend on it.
        /// </summary>
        Type _type;

        /// <summary>
        /// Real-time deadline for hiding the soldier blood bar. Update sets it to float.MaxValue
        /// once the bar is hidden, so the hide runs once per ShowSoldierBlood.
        /// </summary>
        float _hideBloodTime;

        /// <summary>
        /// The biaoqing animation now shown, or null. Update clears it once it stops playing.
        /// </summary>
        Animation _lastBiaoqing;

        public void Init() {
        }

        /// <summary>
        /// Resets the tip for a newly followed agent, so a reused tip shows no state from its last
        /// agent.
        /// </summary>
        public void Active(HeroAgent agent) {
            // This must be set before HideSoldierBlood runs further down.
            _inControl = agent.groupCtrl.inControl;

            if (agent.isCaptain) {
                _type = Type.Captain;
            } else {
                _type = Type.Solider;
            }
            var iUnit = agent.iUnit;
            _scaleTween.enabled = false;
            _scaleTween.value = Vector3.one;
            _follow.Follow(agent, null);
            // GetBlood and UpdateColor are only valid once _type is set just above.
            GetBlood().value = 1;
            UpdateColor(agent.groupCtrl);
            GetBlood().foregroundWidget.width = iUnit.uiHpLenth;
            if (_type == Type.Captain) {
                _kingTrans.gameObject.SetActiveIfNot(true);
                _soldierTrans.gameObject.SetActiveIfNot(false);
                _biaoqingTrans.gameObject.SetActiveIfNot(true);
                _kingBloodGuang.gameObject.SetActiveIfNot(false);
                _kingBloodGuang.enabled = false;
                for (int i = 0; i < _biaoqingAnims.Length; i++) {
                    _biaoqingAnims[i].gameObject.SetActiveIfNot(false);
                }

                _kingTrans.localPosition = new Vector3(0, iUnit.uiHpY);
                _kingName.text = agent.groupCtrl.name;
                _kingLevelLabel.text = agent.level.ToString();
            } else if (_type == Type.Solider) {
                _kingTrans.gameObject.SetActiveIfNot(false);
                _soldierTrans.gameObject.SetActiveIfNot(true);
                _biaoqingTrans.gameObject.SetActiveIfNot(false);

                _soldierBloodGuang.gameObject.SetActiveIfNot(false);
                _soldierBloodGuang.enabled = false;
                _soldierLevelTrans.gameObject.SetActiveIfNot(true);

                // The marker is offset left by half of the bar width beyond 80, plus 42. For a
                // width of 120: -((120 - 80) * 0.5 + 42) = -62.
                _soliderLevelOffsetPos = new Vector3(-((_soldierBlood.foregroundWidget.width - 80) * 0.5f + 42), 0);

                _soldierTrans.localPosition = new Vector3(0, iUnit.uiHpY);
                _soldierLevelLabel.text = agent.level.ToString();
                // A soldier starts with its blood bar hidden until a blinking SetBlood shows it.
                HideSoldierBlood();
            }

            // Anchors are refreshed after the positions and sub-tree activation above, so they use
            // the new layout.
            UpdateAnchors();

            _isActive = true;
            gameObject.SetActiveIfNot(true);
        }

        public void DeActive() {
            _isActive = false;
            gameObject.SetActiveIfNot(false);
        }

        void UpdateAnchors() {
            UIRect[] uiRects;
            if (_type == Type.Captain) {
                uiRects = _kingUpdateAnchors;
            } else {
                uiRects = _soldierUpdateAnchors;
            }
            for (int i = 0, imax = uiRects.Length; i < imax; i++) {
                var uiRect = uiRects[i];
                uiRect.UpdateAnchors();
            }
        }

        /// <summary>
        /// Has no effect while the tip is deactivated, so a visibility change cannot bring back a
        /// tip that DeActive hid.
        /// </summary>
        public void SetVisible(bool visible) {
            if (_isActive) {
                gameObject.SetActiveIfNot(visible);
            }
        }

        public Vector3 kingNamePosition {
            get { return _kingName.transform.position; }
        }

        UISlider GetBlood() {
            if (_type == Type.Captain) {
                return _kingBlood;
            }
            return _soldierBlood;
        }

        TweenAlphaPro GetBloodGuang() {
            if (_type == Type.Captain) {
                return _kingBloodGuang;
            }
            return _soldierBloodGuang;
        }

        UISlider GetBloodGuangSlider() {
            if (_type == Type.Captain) {
                return _kingBloodGuangSlider;
            }
            return _soldierBloodGuangSlider;
        }

        /// <summary>
        /// The main slider and the blink slider both get the same value. When blink is true, the
        /// blink overlay also plays.
        /// </summary>
        public void SetBlood(float value, bool blink) {
            GetBlood().value = value;
            GetBloodGuangSlider().value = value;
            if (blink) {
                BlinkBlood(value);
            }
        }

        /// <summary>
        /// Starts the blink tween. For soldiers it also shows the hidden bar and restarts its
        /// one-second hide timer. Update hides the blink object again once the tween is no longer
        /// enabled.
        /// </summary>
        void BlinkBlood(float value) {
            var bloodGuang = GetBloodGuang();
            bloodGuang.gameObject.SetActiveIfNot(true);
            bloodGuang.Begin();
            if (_type == Type.Solider) {
                ShowSoldierBlood();
            }
        }

        void ShowSoldierBlood() {
            _soldierTransXuetiao.gameObject.SetActiveIfNot(true);
            _soldierLevelTrans.gameObject.SetActiveIfNot(true);
            _soldierLevelTrans.localPosition = _soliderLevelOffsetPos;
            // Calling this again while the bar is shown pushes the hide one second later.
            _hideBloodTime = Time.realtimeSinceStartup + 1f;
        }

        /// <summary>
        /// For an in-control group, the level marker is hidden along with the bar. For other
        /// groups, the marker stays visible and moves back to the origin.
        /// </summary>
        void HideSoldierBlood() {
            if (_inControl) {
                _soldierTransXuetiao.gameObject.SetActiveIfNot(false);
                _soldierLevelTrans.gameObject.SetActiveIfNot(false);
            } else {
                _soldierTransXuetiao.gameObject.SetActiveIfNot(false);
                _soldierLevelTrans.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Own or same-team groups get one bar color and all others get another. Same-team only
        /// counts when a controlled group exists.
        /// </summary>
        public void UpdateColor(GroupCtrl groupCtrl) {
            GroupCtrl groupInCtrl = LSBattleManager.instance.groupCtrlInCtrl;
            if (groupCtrl.inControl || (groupInCtrl != null && groupInCtrl.teamId == groupCtrl.teamId)) {
                GetBlood().foregroundWidget.color = new Color32(34, 255, 34, 255);
            } else {
                GetBlood().foregroundWidget.color = new Color32(255, 34, 34, 255);
            }
        }

        public void BeginScale(float time, Vector3 scale) {
            _scaleTween.Begin(time, scale);
        }

        /// <summary>
        /// Hides the previous animation first, then restarts the one at index id from its start. If
        /// id matches no index, no new animation starts.
        /// </summary>
        public void PlayBiaoqing(bool offset, int id) {
            SetBiaoqingOffset(offset);

            if (_lastBiaoqing) {
                _lastBiaoqing.gameObject.SetActiveIfNot(false);
            }
            for (int i = 0; i < _biaoqingAnims.Length; i++) {
                var anim = _biaoqingAnims[i];
                if (id == i) {
                    _lastBiaoqing = anim;
                    anim.gameObject.SetActiveIfNot(true);
                    anim.Stop();
                    anim.Play();
                    break;
                }
            }
        }

        /// <summary>
        /// _hideBloodTime starts at 0, so for a soldier the first Update hides the bar once and
        /// then sets the deadline to MaxValue.
        /// </summary>
        void Update() {
            if (_lastBiaoqing && !_lastBiaoqing.isPlaying) {
                _lastBiaoqing.gameObject.SetActiveIfNot(false);
                _lastBiaoqing = null;
            }
            // Once the blink tween is no longer enabled, its object is hidden, so the overlay
            // never stays on screen after a blink.
            var bloodGuang = GetBloodGuang();
            if (!bloodGuang.enabled) {
                bloodGuang.gameObject.SetActiveIfNot(false);
            }
            if (_type == Type.Solider && Time.realtimeSinceStartup > _hideBloodTime) {
                HideSoldierBlood();
                _hideBloodTime = float.MaxValue;
            }
        }

        /// <summary>
        /// Moves the biaoqing anchor up by 100 units when offset is requested, and otherwise back
        /// to zero.
        /// </summary>
        void SetBiaoqingOffset(bool value) {
            if (value) {
                _biaoqingOffsetTrans.localPosition = new Vector3(0, 100);
            } else {
                _biaoqingOffsetTrans.localPosition = Vector3.zero;
            }
        }
        /// <summary>
        /// Places the chixujiagong marker at the unit's buff height and starts it hidden, since a
        /// value of 0 hides it.
        /// </summary>
        public void InitChixujiagong(IUnit iUnit) {
            chixujiagong.transform.localPosition = new Vector3(0, iUnit.uiBuffY);
            SetChixujiagong(0);
        }
        public void SetChixujiagong(int value) {
            if (value > 0) {
                // The scale tween starts only on the change from hidden to shown. Updates while
                // already visible change just the text, for example "x3".
                if (!chixujiagong.activeSelf) {
                    chixujiagong.SetActive(true);
                    chixujiagongScale.Begin();
                }
                chixujiagongLabel.text = "x" + value;
            } else {
                chixujiagong.SetActiveIfNot(false);
                chixujiagongScale.enabled = false;
            }
        }

        public enum Type {
            Captain,
            Solider
        }

        public bool isActive {
            get {
                return _isActive;
            }
        }

        public HeroPropTip heroPropTip {
            get {
                return _heroPropTip;
            }
        }
    }
}
