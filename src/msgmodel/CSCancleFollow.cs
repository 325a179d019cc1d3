/*
 * Client-to-server message naming a player guid and a target guid, with a fixed message id and CS
 * direction metadata.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSCancleFollow : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong target_guid { get; set; }

        public uint p_msgId => 1098883986u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSCancleFollow";
        public System.Type p_type => typeof(CSCancleFollow);
    }
}
