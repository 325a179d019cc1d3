/*
 * Client-to-server message that pairs a player guid with a skinUid. protobuf-net serializes them
 * under tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSChangeSkin : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong skinUid { get; set; }

        public uint p_msgId => 1215038750u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSChangeSkin";
        public System.Type p_type => typeof(CSChangeSkin);
    }
}
