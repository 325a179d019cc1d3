/*
 * Main screen controller. ViewDidLoad builds the page views once and wires the bottom buttons, and
 * every page switch here goes through UpdateCenterShow. UpdateCenterShow hides the previous page,
 * shows the new one, sets the visibility of the user info, back button and bottom bar from the
 * page's flags, and refreshes the top bar. Other code reaches the live screen through GetUIMain to
 * call UpdateUserInfo, UpdateRedpoint or UpdateFriend, while Update polls two flags.
 */
using System.Collections.Generic;
using UnityEngine;
using obneto.game.model;
using obneto.game.tcp.pro;
using obneto.game.ctrl.main;

namespace obneto.game
{
    // 主界面: 顶部玩家信息, 中间的 MainView 页面, 底部入口
    public class UIMain : UICtrl
    {
        public enum CenterOP
        {
            showClickview,
            back,
        }

        /// <summary>
        /// Key of the default page; the back button always returns here.
        /// </summary>
        public const string HomeView = "fightmode";

        /// <summary>
        /// Public flag that any code can set to request a top bar refresh; Update polls it and
        /// UpdateUserInfo clears it.
        /// </summary>
        public static bool NeedUpdateLadder;

        /// <summary>
        /// Assigned by Create; GetUIMain returns null until then.
        /// </summary>
        static UIMain _instance;

        MainView _curView;
        Transform _top;
        GameObject _back;
        GameObject _bottom;
        UILabel _title;

        public static UIMain GetUIMain()
        {
            return _instance;
        }

        public static UIMain Create()
        {
            // Cleared first so the dictionary holds only the pages that this instance registers in
            // ViewDidLoad.
            MainView.MainViewDic.Clear();
            _instance = Create<UIMain>("ui/main/ui_main");
            return _instance;
        }

        public override void OnCtor(string path)
        {
            base.OnCtor(path);
            swallowTouch = false;
        }

        public override void ViewDidLoad()
        {
            MainView.Create<UIFightMode>(HomeView, "ui/main/ui_fightmode");
            MainView.Create<UITeamBattleReady>("teambattleready", "ui/main/ui_teambattleready");
            MainView.Create<UISoldierInfo>("soldierinfo", "ui/bingzhong/ui_bingzhong");
            MainView.Create<UIStore>("store", "ui/store/ui_store");
            MainView.Create<UISetting>("setting", "ui/setting/ui_setting");
            MainView.Create<UIActivity>("activity", "ui/activity/ui_activity");
            MainView.Create<UIFriend>("friend", "ui/friend/ui_friend");

            _top = Find("top");
            _title = Find<UILabel>("top/title");
            _back = Find("top/an_fanhui").gameObject;
            _bottom = Find("bottom").gameObject;
            // Passing null is fine, because the back op replaces view with the home page.
            UIEventListener.Get(_back).onClick = go => UpdateCenterShow(CenterOP.back, null);
            UIEventListener.Get(Find("top/userinfo/touxiang").gameObject).onClick = go => UISelfInfoEdit.GetInstance().Show();

            // A non-null lockName registers a guide locker on the button; store, friend, activity
            // and setting get none.
            InitViewButton("bottom/anniu_duizhan", HomeView, "对战");
            InitViewButton("bottom/anniu_budui", "soldierinfo", "部队");
            InitViewButton("bottom/anniu_shangcheng", "store", null);
            InitViewButton("bottom/anniu_haoyou", "friend", null);
            InitViewButton("bottom/anniu_huodong", "activity", null);
            InitViewButton("bottom/anniu_shezhi", "setting", null);
            UIEventListener.Get(Find("bottom/anniu_liaotian").gameObject).onClick = go => UIChat.Create().Show();

            // The home page shows first. The red point, the friend page and the guide event are
            // updated after all page views exist.
            UpdateCenterShow(CenterOP.showClickview, MainView.MainViewDic[HomeView]);
            UpdateRedpoint();
            UpdateFriend();
            UIMainGuide.OnEvent(UIMainGuide.Event_EnterMainScenes);
        }

        void InitViewButton(string path, string key, string lockName)
        {
            var go = Find(path).gameObject;
            if (lockName != null)
            {
                IUMainGuideLocker.AddLocker(go, lockName);
            }
            // The key is looked up at click time, so a missing key throws KeyNotFoundException on
            // the click, not here.
            UIEventListener.Get(go).onClick = g => UpdateCenterShow(CenterOP.showClickview, MainView.MainViewDic[key]);
        }

        public void UpdateCenterShow(CenterOP op, MainView view)
        {
            if (op == CenterOP.back)
            {
                view = MainView.MainViewDic[HomeView];
            }
            // Only a different page is hidden, so clicking the current page's button calls MVShow
            // on it again. On the first call _curView is empty and nothing is hidden.
            if (_curView && _curView != view)
            {
                _curView.Hide();
            }
            _curView = view;
            view.MVShow();
            _top.Find("userinfo").gameObject.SetActive(view.isShowUserinfo);
            _back.SetActive(view.isShowBackbutton);
            _bottom.SetActive(view.isGrid);
            // An empty title gives empty text. Otherwise the title is translated, or shown raw
            // when the lookup returns null.
            _title.text = string.IsNullOrEmpty(view._title) ? string.Empty : LanguageUtil.GetText(view._title) ?? view._title;
            UpdateUserInfo();
        }

        public void UpdateUserInfo()
        {
            UserProfile user = UserManager.GetUserProfile();
            Transform info = _top.Find("userinfo");
            info.Find("name").GetComponent<UILabel>().text = user.name;
            info.Find("touxiang").GetComponent<UISprite>().spriteName = user.header;
            info.Find("touxiang/xingbie").GetComponent<UISprite>().spriteName = UISelfInfoEdit.GetSexIcon(user.sex);
            LadderInfoLogic.InitLadderLabel(info.Find("duanwei").gameObject, ProtoItemManager.getIItem<ILadder>(user.ladderId), LadderInfoLogic.Show_Level_Star, user.ladderStar);
            _top.Find("ziyuan/jinbi/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.gold);
            _top.Find("ziyuan/zuan/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.diamond);
            _top.Find("ziyuan/xunzhang/shu").GetComponent<UILabel>().text = NumberUtil.GetNumSWithK(user.cup);
            // Only NeedUpdateLadder is cleared. DSCUserBaseMessage.IsUpdateMoney is left as it is,
            // so Update calls this on every frame while that flag stays set.
            NeedUpdateLadder = false;
        }

        void Update()
        {
            if (NeedUpdateLadder || DSCUserBaseMessage.IsUpdateMoney)
            {
                UpdateUserInfo();
            }
        }

        // 有邮件时活动入口显示红点
        public void UpdateRedpoint()
        {
            UserProfile user = UserManager.GetUserProfile();
            Find("bottom/anniu_huodong/hongdian").gameObject.SetActive(user.mails.Count > 0);
        }

        // 好友变化: 刷新正在显示的好友页
        public void UpdateFriend()
        {
            MainView friend;
            // Refreshes only when the friend page is registered, not destroyed and active itself,
            // so a hidden page waits for its next show.
            if (MainView.MainViewDic.TryGetValue("friend", out friend) && friend && friend.gameObject.activeSelf)
            {
                friend.DoMVShow();
            }
        }
    }
}
