/*
 * Server-to-client reply that carries just a ResponseCode on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCChangeSkin : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 3068566622u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCChangeSkin";
        public System.Type p_type => typeof(SCChangeSkin);
    }
}
