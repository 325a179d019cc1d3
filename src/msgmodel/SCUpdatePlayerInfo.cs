/*
 * Server reply to a player info update, carrying only a ResponseCode. TCP pairs it with its
 * request by p_msgId.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCUpdatePlayerInfo : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 2619873999u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCUpdatePlayerInfo";
        public System.Type p_type => typeof(SCUpdatePlayerInfo);
    }
}
