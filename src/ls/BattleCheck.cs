/*
 * Writes one Debug.Log line with the request's scene, uid and group count, the supplied hash, the
 * player's current score, and the result's reward and star change.
 */
using UnityEngine;

namespace obneto.game.ls
{
    // 结算校验的调试数据：写进日志，便于对照服务器结果
    public static class BattleCheck
    {
        public static void PushDebugData(CSBattleResult request, SCBattleResult result, int hash, GroupCtrl player)
        {
            Debug.Log(string.Format("BattleCheck scene {0} uid {1} hash {2} groups {3} score {4} reward {5}:{6}x{7} star {8}->{9}",
                request.scene_id, request.uid, hash, request.groups.Count, player.scoreCur,
                result.rewardType, result.rewardShortId, result.rewardCount, result.lastStar, result.curStar));
        }
    }
}
