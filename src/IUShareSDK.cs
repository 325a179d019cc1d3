/*
 * Builds a share link from the gateway host, Const.ServerId, the player guid and the escaped name.
 * It shares the link through a lazily created single instance and logs whether the share finished.
 */
namespace obneto.game
{
    using System;
    using obneto.game.tcp.pro;
    using UnityEngine;

    // 分享
    public class IUShareSDK
    {
        private static IUShareSDK _instance;

        public static IUShareSDK GetInstace
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IUShareSDK();
                }
                return _instance;
            }
        }

        public static string GetWXShareURL(string name, ulong player_guid)
        {
            // The name is escaped and null becomes empty, so "a b" appears as "a%20b".
            return "http://" + TCPConfig.host + "/share?server=" + Const.ServerId + "&guid=" + player_guid + "&name=" + Uri.EscapeDataString(name ?? string.Empty);
        }

        public void ShowShareMenuOnWebpage(int serverId, string name, ulong player_guid, string text, string title)
        {
            ShareSDK.Share(title, text, GetWXShareURL(name, player_guid), done => Debug.Log("share " + (done ? "done" : "cancelled")));
        }
    }
}
