/*
 * Client-to-server message that holds the searching player's guid and the target guid on protobuf
 * tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSSearchUser : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public ulong target_guid { get; set; }

        public uint p_msgId => 1865555752u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSSearchUser";
        public System.Type p_type => typeof(CSSearchUser);
    }
}
