/*
 * Client-to-server request to change a battle config. It carries the player guid and config uid on
 * fields 1-2, then uids for one king and three soldiers on fields 3-6, with a fixed message id and
 * CS direction.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSChangeBatConfig : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong batConfigUid { get; set; }
        [ProtoMember(3)] public ulong king_uid { get; set; }
        [ProtoMember(4)] public ulong soldier_1_uid { get; set; }
        [ProtoMember(5)] public ulong soldier_2_uid { get; set; }
        [ProtoMember(6)] public ulong soldier_3_uid { get; set; }

        public uint p_msgId => 1974699764u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSChangeBatConfig";
        public System.Type p_type => typeof(CSChangeBatConfig);
    }
}
