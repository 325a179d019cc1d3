/*
 * Server reply to a language update. It carries only a ResultCode, not the ResponseCode used by
 * sibling replies.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCUpdateLanguage : IProtoObject
    {
        [ProtoMember(1)] public ResultCode code { get; set; }

        public uint p_msgId => 2378419104u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCUpdateLanguage";
        public System.Type p_type => typeof(SCUpdateLanguage);
    }
}
