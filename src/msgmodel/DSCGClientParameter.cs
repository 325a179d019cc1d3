/*
 * DSC-typed message that wraps a single GClientParameter sub-message on tag 1. The sub-message is
 * null until it is assigned or deserialized.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCGClientParameter : IProtoObject
    {
        [ProtoMember(1)] public GClientParameter param { get; set; }

        public uint p_msgId => 440479804u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCGClientParameter";
        public System.Type p_type => typeof(DSCGClientParameter);
    }
}
