using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // the cover: loading screen and login with the saved account (a new one on the first start); a tap retries after a failure
    public class CoverScene : Scene
    {
        public const string music = "music/bg_fengmian";

        UserLoginLogic _login;

        public override void OnSteup()
        {
            Pools.SpawnMusic(music);
            UIEventListener.Get(uitrans.Find("bg").gameObject).onClick = OnBgClick;
            var gateway = uitrans.Find("gateway").gameObject;
            gateway.SetActive(App.isDebug);
            UIEventListener.Get(gateway).onClick = OnGatewayClick;

            TCP.ConnectAccountServer(false);
            _login = new UserLoginLogic();
            StartLogin(uitrans.Find("fengmian"));
        }

        void StartLogin(Transform coverNode)
        {
            _login.CreateLoading(coverNode);
            string name = UsernameUtil.username;
            string password = UsernameUtil.password;
            if (string.IsNullOrEmpty(name))
            {
                UsernameUtil.CreateAccount(out name, out password);
            }
            _login.Start(name, password);
        }

        bool isLogining
        {
            get { return FindObjectsOfType<UIRootLoading>().Length > 0; }
        }

        void OnBgClick(GameObject go)
        {
            if (_login != null && !isLogining)
            {
                StartLogin(null);
            }
        }

        void OnGatewayClick(GameObject go)
        {
            if (!isLogining)
            {
                UIGateway.Create().Show();
            }
        }
    }
}
