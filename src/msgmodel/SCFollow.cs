/*
 * Server-to-client reply with one ResponseCode; as an Extensible it keeps any unknown fields it
 * reads.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCFollow : Extensible, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 2561128294u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCFollow";
        public System.Type p_type => typeof(SCFollow);
    }
}
