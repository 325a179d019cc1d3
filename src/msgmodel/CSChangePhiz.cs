/*
 * Client-to-server message that pairs a player guid with a phizUid. protobuf-net writes the two
 * under field tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSChangePhiz : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong phizUid { get; set; }

        public uint p_msgId => 2528104384u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSChangePhiz";
        public System.Type p_type => typeof(CSChangePhiz);
    }
}
