/*
 * Client-to-server battle result. It carries per-group stats, network type, room, player, scene,
 * user, a hash and optional unit additions, with fixed message metadata. GetGroupsHashCode folds
 * selected group stats into one int.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSBattleResult : IProtoObject
    {
        [ProtoContract]
        public class Group
        {
            /// <summary>
            /// Serialized as enum values 0 and 1 rather than as a bool.
            /// </summary>
            public enum FirstBlood { False, True }

            [ProtoMember(1)] public int uid { get; set; }
            [ProtoMember(2)] public int index { get; set; }
            [ProtoMember(3)] public int scoreCur { get; set; }
            [ProtoMember(4)] public int scoreMax { get; set; }
            [ProtoMember(5)] public int beKillCount { get; set; }
            [ProtoMember(6)] public int killCount { get; set; }
            [ProtoMember(7)] public string name { get; set; }
            [ProtoMember(8)] public int killHeroCount { get; set; }
            [ProtoMember(9)] public int wushaCount { get; set; }
            [ProtoMember(10)] public int chaoshenCount { get; set; }
            [ProtoMember(11)] public int damageValue { get; set; }
            [ProtoMember(12)] public int beDamagedValue { get; set; }
            [ProtoMember(13)] public int eatHunCount { get; set; }
            [ProtoMember(14)] public FirstBlood isFirstBlood { get; set; }
            [ProtoMember(15)] public int teamIndex { get; set; }
        }

        [ProtoContract]
        public class UnitAdd
        {
            [ProtoMember(1)] public int shortId { get; set; }
            [ProtoMember(2)] public int count { get; set; }
        }

        /// <summary>
        /// Wraps the list in its own message so that unitAdds can be absent as a whole.
        /// </summary>
        [ProtoContract]
        public class UnitAddArray
        {
            [ProtoMember(1)] public List<UnitAdd> array { get; set; } = new List<UnitAdd>();
        }

        [ProtoMember(1)] public List<Group> groups { get; set; } = new List<Group>();
        [ProtoMember(2)] public NetworkType networkType { get; set; }
        [ProtoMember(3)] public uint roomId { get; set; }
        [ProtoMember(4)] public ulong player_guid { get; set; }
        [ProtoMember(5)] public int scene_id { get; set; }
        [ProtoMember(6)] public int uid { get; set; }
        [ProtoMember(7)] public int hash { get; set; }
        /// <summary>
        /// Has no initializer, so unitAdds stays null unless it is set or received, unlike groups.
        /// </summary>
        [ProtoMember(8)] public UnitAddArray unitAdds { get; set; }

        // 校验用: 各组战绩按顺序折算成一个数, 服务器按同样方法复算
        public int GetGroupsHashCode()
        {
            // Starts at 17, then for each group in list order multiplies by 31 and adds each of
            // eight stats. name, wusha, chaoshen, damage, first blood and team index are left out.
            // Empty groups give 17; uid 1 then index 0 gives 528, then 16368. Overflow wraps in
            // the default unchecked context.
            int h = 17;
            foreach (var g in groups)
            {
                h = h * 31 + g.uid;
                h = h * 31 + g.index;
                h = h * 31 + g.scoreCur;
                h = h * 31 + g.scoreMax;
                h = h * 31 + g.killCount;
                h = h * 31 + g.beKillCount;
                h = h * 31 + g.killHeroCount;
                h = h * 31 + g.eatHunCount;
            }
            return h;
        }

        public uint p_msgId => 586277872u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSBattleResult";
        public System.Type p_type => typeof(CSBattleResult);
    }
}
