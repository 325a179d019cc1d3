/*
 * Runs the cover screen. Setup starts the music, wires a background tap and a debug-only gateway
 * button, connects to the account server and creates the login logic. Outside debug, login starts
 * at once, and a later tap retries unless a loading screen is still up.
 */
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // 封面: 加载界面, 用保存的账号登录 (第一次启动用新账号); 失败后点击重试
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
            if (!App.isDebug) // 调试版等点封面再登录, 先可选服
            {
                StartLogin(uitrans.Find("fengmian"));
            }
        }

        void StartLogin(Transform coverNode)
        {
            _login.CreateLoading(coverNode);
            string name = UsernameUtil.username;
            string password = UsernameUtil.password;
            // With no saved username, CreateAccount supplies a new name and password, which this
            // login then uses.
            if (string.IsNullOrEmpty(name))
            {
                UsernameUtil.CreateAccount(out name, out password);
            }
            _login.Start(name, password);
        }

        bool isLogining
        {
            // Any UIRootLoading in the scene counts as a login in progress, which blocks retries
            // and the gateway dialog.
            get { return FindObjectsOfType<UIRootLoading>().Length > 0; }
        }

        void OnBgClick(GameObject go)
        {
            if (_login != null && !isLogining)
            {
                // A retry passes a null cover node to CreateLoading.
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
