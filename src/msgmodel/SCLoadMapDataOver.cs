/*
 * Server-to-client reply that carries only a ResponseCode on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCLoadMapDataOver : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 458944761u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCLoadMapDataOver";
        public System.Type p_type => typeof(SCLoadMapDataOver);
    }
}
