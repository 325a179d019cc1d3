/*
 * Server-to-client message with no fields, identified only by its type and p_msgId.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCPing : IProtoObject
    {
        public uint p_msgId => 3158520199u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCPing";
        public System.Type p_type => typeof(SCPing);
    }
}
