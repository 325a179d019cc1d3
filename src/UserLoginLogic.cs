/*
 * Drives the login sequence as a chain of request callbacks. Login sends the version check, and
 * its success calls LoginVerify, which records credentials and the game-server endpoint, connects
 * to that server and then calls EnterGame. EnterGame's success calls LoadPlayerData, which stores
 * the user and hands off to UserManager.EnterGame. Each step advances the optional loading screen
 * through SetProgress. Any failure hides that screen, shows a message and reconnects to the
 * account server.
 */
namespace obneto.game
{
    using obneto.game.ls;
    using obneto.game.model;
    using obneto.game.tcp.pro;
    using msgmodel;
    using System.Collections;
    using UnityEngine;

    public class UserLoginLogic
    {
        private UIRootLoading _loading;

        /// <summary>
        /// The loading screen is created at most once per instance. When a parent node is given,
        /// the screen is reparented under it and set not to fade.
        /// </summary>
        public void CreateLoading(Transform loadingNode)
        {
            if (_loading == null)
            {
                _loading = UIRootLoading.Create("uiroot_loading_fengmian");
                if (loadingNode)
                {
                    _loading.noNeedFade = true;
                    XLUITools.ResetParent(loadingNode.transform, _loading.transform);
                    NGUITools.SetChildLayer(loadingNode, 11);
                }
            }
        }

        /// <summary>
        /// The numeric code only reaches the log; the player always sees the same localized
        /// network-failure text. The codes mark which step failed: 1 version check, 2 verification,
        /// 3 enter game, 4 empty player data, 5 player-data request.
        /// </summary>
        private void _loginFail(int errorCode)
        {
            Debug.Log("loginFail. errorCode = " + errorCode);
            this._loginFail(LSData.Local("网络连接失败提示"));
        }

        private void _loginFail(string msg)
        {
            if (_loading)
            {
                _loading.Hide();
            }
            Manager.ShowMessage(msg);
            TCP.ConnectAccountServer(true);
        }

        private void _loginSuccess()
        {
            UserManager.EnterGame(_loading);
        }

        private void EnterGame(ulong player_guid, int last_where)
        {
            this.SetProgress(0.2f, 0.3f, 0.2f);
            GTCPMessage.CreatMsg(new CSEnterGame {
                player_guid = player_guid,
                param2 = last_where
            }, new SCEnterGame(), false, delegate (GTCPMessage scMsg) {
                SCEnterGame sc = (SCEnterGame) scMsg.GetSCProtoB();
                string msg;
                if (scMsg.ResponseCodeMes(sc.code, out msg))
                {
                    this.LoadPlayerData(sc.player_guid);
                }
                else
                {
                    // Stored credentials are cleared when enter-game is rejected, whereas a
                    // rejected verification leaves them as they were.
                    UsernameUtil.SetUsername(null, null);
                    this._loginFail(msg);
                }
            }, delegate {
                this._loginFail(3);
            }).SendMessage();
        }

        private void LoadPlayerData(ulong player_guid)
        {
            this.SetProgress(0.5f, 0.5f, 0.4f);
            GTCPMessage.CreatMsg(new CSLoadPlayerData {
                player_guid = player_guid,
                load_type = 1,
                lang = Const.Language
            }, new SCLoadPlayerData(), false, delegate (GTCPMessage scMsg) {
                SCLoadPlayerData sc = (SCLoadPlayerData) scMsg.GetSCProtoB();
                // A missing user_data counts as failure code 4, even though the request itself got
                // an answer.
                if (sc.user_data != null)
                {
                    User user_data = sc.user_data;
                    UserManager.SetUser(user_data);
                    LanguageUtil.UpdateLocallangdata();
                    Debug.Log("LoadPlayerData success. name: " + user_data.name + ", lang: " + Const.Language);
                    if ((SDKDefine.SDK_Type == VerfiyType.Cymevel_Guonei) || (SDKDefine.SDK_Type == VerfiyType.Cymevel_Guonei_WXQQ))
                    {
                        // The role-creation stat is sent only on a first login. The enter-game
                        // stat follows on every login under these two SDK types.
                        if (sc.type == LoginAllType.first_login)
                        {
                            SDKScript.createRoleStat(user_data.player_guid + string.Empty, user_data.name, "1", Const.ServerId + string.Empty, Const.ServerId + string.Empty, TimeUtil.GetCurrentServerTimeMillis() + string.Empty);
                        }
                        SDKScript.enterGameStat(user_data.player_guid + string.Empty, user_data.name, "1", Const.ServerId + string.Empty, Const.ServerId + string.Empty, TimeUtil.GetCurrentServerTimeMillis() + string.Empty);
                    }
                    _loginSuccess();
                }
                else
                {
                    UsernameUtil.SetUsername(null, null);
                    _loginFail(4);
                }
            }, delegate {
                this._loginFail(5);
            }).SendMessage();
        }

        private void LoginVerify(string name, string password)
        {
            this.SetProgress(0f, 0.2f, 0.1f);
            OSType os = OSType.Android;
            Debug.Log("os type =" + os);
            CSLoginVerify cs = new CSLoginVerify {
                account = name,
                password = password,
                verfiy_type = SDKDefine.SDK_Type,
                osType = os
            };
            // Standalone sends only account and password; other SDK types add the session, device
            // id and channel from the SDK manager.
            if (SDKDefine.SDK_Type != VerfiyType.Standalone)
            {
                cs.session = G6SDKManage.LJSession;
                cs.deviceId = G6SDKManage.GetDeviceUniqueId();
                cs.channelNum = G6SDKManage.LJChannelid;
            }
            GTCPMessage.CreatMsg(cs, new SCLoginVerify(), false, delegate (GTCPMessage scMsg) {
                SCLoginVerify sc = (SCLoginVerify) scMsg.GetSCProtoB();
                string msg;
                if (scMsg.ResponseCodeMes(sc.code, out msg))
                {
                    // Credentials are stored only after the server accepts them.
                    UsernameUtil.SetUsername(name, password);
                    GatewayUtil.SetGameway(sc.gateway_ip, sc.gateway_port);
                    // EnterGame and the ping loop run from the callback passed to
                    // ConnectGameServer, after the endpoint just recorded has been set.
                    TCP.ConnectGameServer(false, delegate {
                        this.EnterGame(sc.player_guid, sc.last_where);
                        PingLogic.Start();
                    });
                }
                else
                {
                    this._loginFail(msg);
                }
            }, delegate {
                this._loginFail(2);
            }).SendMessage();
        }

        private void LoginVerifySuc(GTCPMessage scMsg)
        {
        }

        public void Start(string name, string password)
        {
            Scheduler.StartCoroutin(Login(name, password));
        }

        public void StartLJ_Login(int loginType, VerfiyType verfiyType)
        {
            // The SDK login supplies the credentials for the same Login coroutine, and an SDK
            // failure message goes straight to the failure path.
            G6SDKManage.Login(verfiyType, loginType, delegate (string nameS, string passwordS) {
                Scheduler.StartCoroutin(Login(nameS, passwordS));
            }, msg => this._loginFail(msg));
        }

        private void SetProgress(float value, float add, float time)
        {
            if (_loading)
            {
                // Progress is the mean of value and add. The four steps set 0, 0.1, 0.25 and 0.5
                // in order; for example, EnterGame passes 0.2 and 0.3, giving 0.25 with time 0.2.
                _loading.SetProgress(0.5f * (value + add), time);
            }
        }

        private IEnumerator Login(string name, string password)
        {
            if (_loading)
            {
                // Waits for the loading screen's show coroutine to finish before the first request
                // is sent.
                yield return Scheduler.StartCoroutin(_loading.ShowCo());
            }
            SetProgress(0f, 0f, 0f);
            GTCPMessage.CreatMsg(new CSLogin {
                version = "1.1.0.0"
            }, new SCLogin(), false, delegate (GTCPMessage scMsg) {
                SCLogin sc = (SCLogin) scMsg.GetSCProtoB();
                string msg;
                if (scMsg.ResponseCodeMes(sc.code, out msg))
                {
                    LoginVerify(name, password);
                }
                else
                {
                    _loginFail(msg);
                }
            }, () => this._loginFail(1)).SendMessage();
        }
    }
}
