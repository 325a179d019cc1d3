/*
 * Base class for pages inside the main UI. Pages register by key in a static map, and each show
 * refreshes the user and runs per-show logic. One-time init runs on the first show only, and
 * hiding deactivates the page without destroying it.
 */
using System.Collections.Generic;

namespace obneto.game
{
    // UIMain 中间的页面: UIMain 只创建一次, 由 UIMain.UpdateCenterShow 显示, 离开时只隐藏
    public class MainView : UICtrl
    {
        public static Dictionary<string, MainView> MainViewDic = new Dictionary<string, MainView>();

        public bool isShowUserinfo = true;
        public bool isShowBackbutton;
        public bool isGrid = true;
        public string _title;
        protected UserProfile user;

        bool _inited;

        public static T Create<T>(string key, string path) where T : MainView
        {
            var view = Create<T>(path);
            if (view)
            {
                // Registers only when creation succeeds; a repeated key replaces the earlier view.
                MainViewDic[key] = view;
            }
            return view;
        }

        public override void OnCtor(string path)
        {
            base.OnCtor(path);
            swallowTouch = false;
        }

        // ViewDidLoad (第一次), MVFinishInit (第一次), DoMVShow (每次)
        public void MVShow()
        {
            // Refreshed on each show so that subclasses read the current profile.
            user = UserManager.GetUserProfile();
            Show();
            if (!_inited)
            {
                _inited = true;
                MVFinishInit();
            }
            DoMVShow();
        }

        public virtual void MVFinishInit()
        {
        }

        public virtual void DoMVShow()
        {
        }

        public override void Hide()
        {
            // Skips destroyed or already hidden views, so Closed runs once per visible period.
            if (!this || !gameObject.activeSelf)
            {
                return;
            }
            gameObject.SetActive(false);
            Closed();
        }
    }
}
