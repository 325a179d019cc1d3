/*
 * Thin static wrapper over the channel SDK. Session, account type and device id are read straight
 * from ChannelLogin. Login passes only the login type and the callbacks to ChannelLogin.Login.
 * PayLJ pays by the charge id through ChannelPay, logs the result and hands it on.
 */
namespace obneto.game
{
    using System;
    using msgmodel;
    using obneto.game.model;
    using UnityEngine;

    // 渠道 SDK (乐动): 登录, 支付
    public static class G6SDKManage
    {
        public static int LJChannelid;

        public static string LJSession
        {
            get { return ChannelLogin.session; }
        }

        public static int LJAccountType
        {
            get { return ChannelLogin.accountType; }
        }

        public static string GetDeviceUniqueId()
        {
            return ChannelLogin.deviceId;
        }

        public static void Login(VerfiyType verfiyType, int loginType, Action<string, string> onSuccess, Action<string> onFail)
        {
            ChannelLogin.Login(loginType, onSuccess, onFail);
        }

        public static void PayLJ(ICharge charge, Action<bool> callback)
        {
            ChannelPay.Pay(charge.id, paid =>
            {
                Debug.Log("pay " + charge.id + ": " + (paid ? "paid" : "not paid"));
                // The callback is optional; the payment result is logged even when no callback is
                // given.
                if (callback != null)
                {
                    callback(paid);
                }
            });
        }
    }
}
