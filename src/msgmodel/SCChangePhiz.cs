/*
 * Server-to-client reply whose only field is a ResponseCode on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCChangePhiz : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 3957071616u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCChangePhiz";
        public System.Type p_type => typeof(SCChangePhiz);
    }
}
