/*
 * Client-to-server message with a player guid and an int param2. protobuf-net keys the fields by
 * tags 1 and 2, not by name.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSEnterGame : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public int param2 { get; set; }

        public uint p_msgId => 2840678637u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSEnterGame";
        public System.Type p_type => typeof(CSEnterGame);
    }
}
