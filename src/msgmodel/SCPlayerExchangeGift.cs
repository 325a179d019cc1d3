/*
 * Server-to-client reply with a ResponseCode and one Reward sub-message, which stays null unless
 * it is sent.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCPlayerExchangeGift : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public Reward reward { get; set; }

        public uint p_msgId => 92317981u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCPlayerExchangeGift";
        public System.Type p_type => typeof(SCPlayerExchangeGift);
    }
}
