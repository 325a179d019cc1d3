/*
 * A server-to-client reply holding one ResponseCode. TCPPacket turns its p_msgId in a received
 * frame back into this class.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCLogin : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 4175957600u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCLogin";
        public System.Type p_type => typeof(SCLogin);
    }
}
