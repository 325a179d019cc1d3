/*
 * Edit view for the player's own name, icon, sex and description. Icon and sex are held in fields
 * seeded once from the user when the singleton is created, and the text inputs are filled from the
 * user on load. Save sends everything and copies it into the local user only after a successful
 * reply.
 */
using msgmodel;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game
{
    // 编辑自己的信息: 头像 (UIEditHeader), 名字, 性别, 介绍; 保存发给服务器
    public class UISelfInfoEdit : UICtrl
    {
        /// <summary>
        /// Created on the first GetInstance call; _header and _sex are seeded only at creation, not
        /// on later calls.
        /// </summary>
        static UISelfInfoEdit _instance;
        string _header;
        int _sex;

        public static UISelfInfoEdit GetInstance()
        {
            if (_instance == null)
            {
                _instance = UICtrl.Create<UISelfInfoEdit>("ui/playerinfo/ui_xiugaixinxi");
                _instance.touchSideRemoveSelf = true;
                User user = UserManager.GetUserProfile().user;
                _instance._header = user.header;
                _instance._sex = user.sex;
            }
            return _instance;
        }

        public static string GetSexIcon(int sex)
        {
            // Sex 2 maps to "tb_nv"; every other value, 0 included, maps to "tb_nan".
            return sex == 2 ? "tb_nv" : "tb_nan";
        }

        public string header
        {
            get { return _header; }
            set
            {
                _header = value;
                UpdateHeader();
                // Runs the full Save, so an empty name field keeps the icon change from being
                // sent, while the field and sprite already show the new icon.
                Save(false);
            }
        }

        public override void ViewDidLoad()
        {
            User user = UserManager.GetUserProfile().user;
            Find("anim/ban/name").GetComponent<UIInput>().value = user.name;
            Find("anim/ban/jieshao").GetComponent<UIInput>().value = user.description;
            UpdateHeader();
            UIEventListener.Get(Find("anim/ban/touxiang").gameObject).onClick = go => UIEditHeader.Create().Show();
            UIEventListener.Get(Find("anim/ban/xingbie").gameObject).onClick = go =>
            {
                // Toggles between 1 and 2, and any other value becomes 2; the change stays local
                // until Save.
                _sex = _sex == 2 ? 1 : 2;
                UpdateHeader();
            };
            UIEventListener.Get(Find("anim/ban/an_baocun").gameObject).onClick = go => Save(true);
            UIEventListener.Get(Find("anim/ban/an_quxiao").gameObject).onClick = go => Hide();
        }

        void UpdateHeader()
        {
            Transform touxiang = Find("anim/ban/touxiang");
            touxiang.GetComponent<UISprite>().spriteName = _header;
            Find("anim/ban/xingbie").GetComponent<UISprite>().spriteName = GetSexIcon(_sex);
        }

        // 保存到服务器; 选头像时不关闭界面, 头像立即生效
        void Save(bool close)
        {
            // The name is trimmed, so an all-space name counts as empty and nothing is sent; the
            // description is sent as typed.
            string name = Find("anim/ban/name").GetComponent<UIInput>().value.Trim();
            string description = Find("anim/ban/jieshao").GetComponent<UIInput>().value;
            if (string.IsNullOrEmpty(name))
            {
                Manager.ShowNewmessage(LanguageUtil.GetText("内容不能为空"));
                return;
            }
            UserProfile profile = UserManager.GetUserProfile();
            CSUpdatePlayerInfo cs = new CSUpdatePlayerInfo
            {
                player_guid = profile.player_guid,
                name = name,
                header = _header,
                sex = _sex,
                description = description,
            };
            GTCPMessage.CreatMsg(cs, new SCUpdatePlayerInfo(), true, scMsg =>
            {
                string mes;
                SCUpdatePlayerInfo sc = (SCUpdatePlayerInfo)scMsg.GetSCProtoB();
                // The local user is updated only when the response code reports success; mes is
                // shown either way.
                if (scMsg.ResponseCodeMes(sc.code, out mes))
                {
                    // Copies from cs, the values actually sent, not from the inputs, which may
                    // have changed while the request was pending.
                    profile.user.name = cs.name;
                    profile.user.header = cs.header;
                    profile.user.sex = cs.sex;
                    profile.user.description = cs.description;
                    // The main screen may not exist yet, hence the check before refreshing its top
                    // bar.
                    if (UIMain.GetUIMain() != null)
                    {
                        UIMain.GetUIMain().UpdateUserInfo();
                    }
                    if (close)
                    {
                        Hide();
                    }
                }
                Manager.ShowNewmessage(mes);
            }).SendMessage();
        }
    }
}
