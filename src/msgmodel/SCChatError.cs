/*
 * Server-to-client reply with a single ResponseCode on tag 1 and no other chat data.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCChatError : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }

        public uint p_msgId => 3413690745u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCChatError";
        public System.Type p_type => typeof(SCChatError);
    }
}
