/*
 * Client-to-server message with no fields, so its body is empty and only its type and p_msgId
 * identify it.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSPing : IProtoObject
    {
        public uint p_msgId => 348718663u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSPing";
        public System.Type p_type => typeof(CSPing);
    }
}
