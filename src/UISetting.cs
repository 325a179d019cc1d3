/*
 * Builds the settings screen. It shows how the player is logged in and which language is current,
 * and it wires the screen's buttons and two toggles. MVFinishInit sets the view flags and title
 * and finds the center node, then fills the text and hooks the buttons, both of which depend on
 * center. The gift-code button is shown or hidden from a client parameter and is updated again
 * whenever client parameters change. The language button opens the selection panel with a callback
 * that rewrites the language label. UISwitch is a small on/off control; the sound and music
 * instances write their state into Const and save it.
 */
using Debugger;
using msgmodel;
using System;
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // 设置界面
    public class UISetting : MainView
    {
        GameObject center;

        public override void MVFinishInit()
        {
            base.MVFinishInit();
            isShowUserinfo = false;
            isShowBackbutton = true;
            isGrid = false;
            _title = "设 置";
            // This has to be set before InitText and InitButtons, because both look up everything
            // under this node.
            center = Find("center/anim_center").gameObject;
            InitText();
            InitButtons();
        }

        private void InitText()
        {
            // This label stays for platforms other than the two handled below, and for account
            // types not listed in the switches.
            string loginType = "已游客登录";
            if (SDKDefine.SDK_Type == VerfiyType.Cymevel_Haiwai)
            {
                // Account types 1, 2 and 3 share one label, and a type not listed here keeps the
                // guest label.
                switch (G6SDKManage.LJAccountType)
                {
                    case 0: loginType = "已游客登录"; break;
                    case 1:
                    case 2:
                    case 3:
                        loginType = "已Google登录"; break;
                    case 4: loginType = "已Facebook登录"; break;
                    case 5: loginType = "已Gameconter登录"; break;
                }
            }else if (SDKDefine.SDK_Type == VerfiyType.Cymevel_Guonei)
            {
                // On this platform the default becomes the platform-account label, and only types
                // 6 and 7 override it.
                loginType = "已乐动账号登录";
                switch (G6SDKManage.LJAccountType)
                {
                    case 6: loginType = "已QQ登录"; break;
                    case 7: loginType = "已登录微信"; break;
                }
            }
            //登录类型
            center.transform.Find("logintypetxt").GetComponent<UILabel>().text = LanguageUtil.GetText(loginType);
            // The integer value of the language enum is used as the buttonText index, so it must
            // be 0 or 1.
            center.transform.Find("yuyan/yuyan").GetComponent<UILabel>().text = LanguageUtil.GetText(UILanguageSelectPannel.buttonText[(int)Const.Language]);
        }

        private void InitButtons()
        {
            UIEventListener.Get(center.transform.Find("anniu_tuichu").gameObject).onClick = ButtonQuitClick;
            UIEventListener.Get(center.transform.Find("anniu_help").gameObject).onClick = ButtonNotopenClick;
            UIEventListener.Get(center.transform.Find("anniu_tuandui").gameObject).onClick = ButtonNotopenClick;
            UIEventListener.Get(center.transform.Find("anniu_fuwu").gameObject).onClick = ButtonNotopenClick;

            // The current parameter is applied once now, and the subscription below applies it
            // again whenever parameters change.
            SetGiftcodeOpen();

            // SetGiftcodeOpen tests center with Unity's bool conversion, so a call made after the
            // object is destroyed does nothing.
            DSCGClientParameterMessage.UpdateCallback += SetGiftcodeOpen;

            UIEventListener.Get(center.transform.Find("anniu_duihuanma").gameObject).onClick = ButtonGiftCodeClick;
            UIEventListener.Get(center.transform.Find("yuyan/anniu_yuyan").gameObject).onClick = ButtonSelectLangClick;

            //开关
            UISwitch voiceSwitch = new UISwitch(center.transform.Find("switchyinxiao").gameObject, Const.IsYinxiaoOn, ButtonYinxiaoClick);
            // The switch objects are not stored; each one stays alive through the click handler it
            // registers on its button.
            UISwitch musicSwitch = new UISwitch(center.transform.Find("switchyinyue").gameObject, Const.IsYinyueOn, ButtonYinyueClick);

            // When Const.IsReview is set, the three buttons wired to ButtonNotopenClick are
            // hidden.
            if (Const.IsReview)
            {
                center.transform.Find("anniu_fuwu").gameObject.SetActive(false);
                center.transform.Find("anniu_help").gameObject.SetActive(false);
                center.transform.Find("anniu_tuandui").gameObject.SetActive(false);
            }
        }

        private void SetGiftcodeOpen()
        {
            if (center) center.transform.Find("anniu_duihuanma").gameObject.SetActive(GlobalDefinition.ClientParmeter.isOpenGiftcode);
        }

        void ButtonGiftCodeClick(GameObject go)
        {
            UIGiftCodeUse.Create().Show();
        }

        void ButtonNotopenClick(GameObject go)
        {
            Manager.ShowNewmessage(LanguageUtil.GetText("功能未开放_提示语"));
        }

        void ButtonSelectLangClick(GameObject go)
        {
            UILanguageSelectPannel pan = UILanguageSelectPannel.Create();
            // This runs only after a successful language change and reads the new Const.Language
            // to rewrite the label.
            pan.callback = () =>
            {
                center.transform.Find("yuyan/yuyan").GetComponent<UILabel>().text = LanguageUtil.GetText(UILanguageSelectPannel.buttonText[(int)Const.Language]);
            };
            pan.Show();
        }

        void ButtonYinxiaoClick(UISwitch swit)
        {
            // The switch has already flipped its state before this call, so the new value is
            // stored and then saved.
            Const.IsYinxiaoOn = swit.isOn;
            UsernameUtil.SaveSoundSet();
        }

        void ButtonYinyueClick(UISwitch swit)
        {
            Const.IsYinyueOn = swit.isOn;
            // Music starts or stops right away, in addition to the saved setting.
            if (swit.isOn)
            {
                Pools.SpawnMusic(CoverScene.music);
            }
            else
            {
                Pools.StopMusic();
            }
            UsernameUtil.SaveSoundSet();
        }

        void ButtonQuitClick(GameObject go)
        {
            Manager.QuitGame();
        }

        public void ButtonCloseClick(GameObject go)
        {
            Hide();
        }
    }

    /// <summary>
    /// Two-state toggle that creates its own switch prefab under a parent, shows the on or off
    /// child to match its state, and flips both children on each click before calling back.
    /// </summary>
    public class UISwitch
    {
        private bool _isOn;
        private GameObject _switchGo;

        private Action<UISwitch> switchCallback;

        public UISwitch(GameObject parent, bool isOn)
        {
            this._isOn = isOn;
            this.InitSwitch(parent);
        }

        public UISwitch(GameObject parent, bool isOn, Action<UISwitch> callback) : this(parent, isOn)
        {
            this.switchCallback = callback;
        }

        /// <summary>
        /// The setter changes only the stored flag and does not update the visible on/off children.
        /// </summary>
        public bool isOn
        {
            get
            {
                return _isOn;
            }

            set
            {
                _isOn = value;
            }
        }

        /// <summary>
        /// Both children are hidden first and then only the one matching _isOn is shown, so exactly
        /// one of them starts active.
        /// </summary>
        public GameObject InitSwitch(GameObject parent)
        {
            _switchGo = Pools.InstantiateUINoCloneName("ui/common/ui_switch", parent.transform).gameObject;
            _switchGo.transform.Find("on").gameObject.SetActive(false);
            _switchGo.transform.Find("off").gameObject.SetActive(false);
            UIEventListener.Get(_switchGo.transform.Find("button").gameObject).onClick = ButtonSwitchClick;
            if (_isOn)
            {
                _switchGo.transform.Find("on").gameObject.SetActive(true);
            }
            else
            {
                _switchGo.transform.Find("off").gameObject.SetActive(true);
            }
            return null;
        }

        /// <summary>
        /// The state is flipped before the callback, so the callback reads the new value from isOn.
        /// </summary>
        void ButtonSwitchClick(GameObject go)
        {
            RefreshSwitch();
            switchCallback(this);
        }

        public void RefreshSwitch()
        {
            _isOn = !_isOn;
            // Each child is toggled from its own active state, so the pair stays opposite only
            // because InitSwitch starts them with exactly one active.
            _switchGo.transform.Find("on").gameObject.SetActive(!_switchGo.transform.Find("on").gameObject.activeSelf);
            _switchGo.transform.Find("off").gameObject.SetActive(!_switchGo.transform.Find("off").gameObject.activeSelf);
        }
    }
}
