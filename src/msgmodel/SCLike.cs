/*
 * Server-to-client reply with one ResponseCode; as an Extensible it retains unknown fields.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCLike : Extensible, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 2885716224u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCLike";
        public System.Type p_type => typeof(SCLike);
    }
}
