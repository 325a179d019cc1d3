/*
 * Both stat calls only write a debug log line; roleLevel and serverName are accepted but not
 * printed.
 */
namespace obneto.game
{
    using UnityEngine;

    // 渠道统计
    public static class SDKScript
    {
        public static void createRoleStat(string roleId, string roleName, string roleLevel, string serverId, string serverName, string time)
        {
            // The logged fields are space-separated: role id, name, server id, time.
            Debug.Log("createRoleStat " + roleId + " " + roleName + " " + serverId + " " + time);
        }

        public static void enterGameStat(string roleId, string roleName, string roleLevel, string serverId, string serverName, string time)
        {
            Debug.Log("enterGameStat " + roleId + " " + roleName + " " + serverId + " " + time);
        }
    }
}
