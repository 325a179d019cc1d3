/*
 * Server-to-client result message on tags 1 to 12 that also implements LSJiangli. It holds the
 * groups, a high-score flag, a single reward, a box reward, per-player honor lists, and ladder and
 * star values from before and after.
 */
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.ls;

namespace msgmodel
{
    [ProtoContract]
    public class SCBattleResult : IProtoObject, LSJiangli
    {
        /// <summary>
        /// HighScore is an enum rather than a bool, with False as 0 and True as 1 on the wire.
        /// </summary>
        public enum HighScore { False, True }

        [ProtoContract]
        public class HonorReward
        {
            [ProtoMember(1)] public int shortId { get; set; }
            [ProtoMember(2)] public int count { get; set; }
        }

        /// <summary>
        /// Per-player entry keyed by an int uid, with a list of HonorReward entries that starts
        /// empty.
        /// </summary>
        [ProtoContract]
        public class PlayerBatInfo
        {
            [ProtoMember(1)] public int uid { get; set; }
            [ProtoMember(2)] public List<HonorReward> honorRewardData { get; set; } = new List<HonorReward>();
        }

        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public List<CSBattleResult.Group> groups { get; set; } = new List<CSBattleResult.Group>();
        [ProtoMember(3)] public HighScore highScoreCode { get; set; }
        [ProtoMember(4)] public RewardType rewardType { get; set; }
        [ProtoMember(5)] public int rewardShortId { get; set; }
        [ProtoMember(6)] public int rewardCount { get; set; }
        [ProtoMember(7)] public BatBoxReward boxReward { get; set; }
        [ProtoMember(8)] public List<PlayerBatInfo> sBatInfo { get; set; } = new List<PlayerBatInfo>();
        [ProtoMember(9)] public int lastLadderShortId { get; set; }
        [ProtoMember(10)] public int curLadderShortId { get; set; }
        [ProtoMember(11)] public int lastStar { get; set; }
        [ProtoMember(12)] public int curStar { get; set; }

        /// <summary>
        /// This property is not a ProtoMember, so it is never serialized. It returns
        /// boxReward.boxRewardList, or a new empty list when boxReward is null, in which case
        /// anything added is lost on the next read.
        /// </summary>
        public List<Reward> boxRewardList => boxReward != null ? boxReward.boxRewardList : new List<Reward>();

        public uint p_msgId => 367385136u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCBattleResult";
        public System.Type p_type => typeof(SCBattleResult);
    }
}
