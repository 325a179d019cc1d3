using System.Collections.Generic;

namespace obneto.game
{
    // a page in the centre of UIMain: made once by UIMain, shown by UIMain.UpdateCenterShow, only hidden when left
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
                MainViewDic[key] = view;
            }
            return view;
        }

        public override void OnCtor(string path)
        {
            base.OnCtor(path);
            swallowTouch = false;
        }

        // ViewDidLoad (first time), MVFinishInit (first time), DoMVShow (each time)
        public void MVShow()
        {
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
            if (!this || !gameObject.activeSelf)
            {
                return;
            }
            gameObject.SetActive(false);
            Closed();
        }
    }
}
