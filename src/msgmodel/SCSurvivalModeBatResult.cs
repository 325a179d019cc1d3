/*
 * Server-to-client survival battle result: response code, rank, kills, chicken score and its gain,
 * one reward given by type, short id and count, and a list of box rewards. TCP pairs this reply
 * with a waiting request by its fixed p_msgId.
 */
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.ls;

namespace msgmodel
{
    [ProtoContract]
    public class SCSurvivalModeBatResult : LSJiangli, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public int nRankIndex { get; set; }
        [ProtoMember(3)] public int killPlayer { get; set; }
        [ProtoMember(4)] public int chickenScore { get; set; }
        [ProtoMember(5)] public int chickenScoreAdd { get; set; }
        [ProtoMember(6)] public RewardType rewardType { get; set; }
        [ProtoMember(7)] public int rewardShortId { get; set; }
        [ProtoMember(8)] public int rewardCount { get; set; }
        /// <summary>
        /// Starts empty, so a result without box rewards reads as an empty list.
        /// </summary>
        [ProtoMember(9)] public List<Reward> boxRewardList { get; set; } = new List<Reward>();

        public uint p_msgId => 3492833828u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCSurvivalModeBatResult";
        public System.Type p_type => typeof(SCSurvivalModeBatResult);
    }
}
