/*
 * Client-to-server message with a player guid, the name, header and description strings, and an
 * int sex, on tags 1 to 5. protobuf-net leaves any null string out when it writes the message.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSUpdatePlayerInfo : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public string name { get; set; }
        [ProtoMember(3)] public string header { get; set; }
        [ProtoMember(4)] public int sex { get; set; }
        [ProtoMember(5)] public string description { get; set; }

        public uint p_msgId => 3809088655u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSUpdatePlayerInfo";
        public System.Type p_type => typeof(CSUpdatePlayerInfo);
    }
}
