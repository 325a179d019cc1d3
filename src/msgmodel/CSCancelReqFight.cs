/*
 * Client-to-server request carrying a player guid and a CSReqFight.Type fight type, with a fixed
 * message id and CS direction.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSCancelReqFight : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public CSReqFight.Type fight_type { get; set; }

        public uint p_msgId => 1849180627u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSCancelReqFight";
        public System.Type p_type => typeof(CSCancelReqFight);
    }
}
