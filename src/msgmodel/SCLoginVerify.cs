/*
 * Server-to-client reply with a ResponseCode, a gateway_ip string, an int gateway_port, the player
 * guid and an int last_where, on tags 1 to 5.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCLoginVerify : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public string gateway_ip { get; set; }
        [ProtoMember(3)] public int gateway_port { get; set; }
        [ProtoMember(4)] public ulong player_guid { get; set; }
        [ProtoMember(5)] public int last_where { get; set; }

        public uint p_msgId => 397510941u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCLoginVerify";
        public System.Type p_type => typeof(SCLoginVerify);
    }
}
