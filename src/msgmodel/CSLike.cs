/*
 * Client-to-server message that carries the sender's guid and a target guid on protobuf tags 1 and
 * 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLike : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong target_guid { get; set; }

        public uint p_msgId => 117491392u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLike";
        public System.Type p_type => typeof(CSLike);
    }
}
