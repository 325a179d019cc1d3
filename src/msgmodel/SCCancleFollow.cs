/*
 * Server-to-client reply holding one ResponseCode. Because it extends Extensible, it keeps any
 * unknown fields it reads from the wire.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCCancleFollow : Extensible, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 1827597266u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCCancleFollow";
        public System.Type p_type => typeof(SCCancleFollow);
    }
}
