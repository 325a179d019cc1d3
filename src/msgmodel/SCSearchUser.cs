/*
 * Server-to-client reply with a ResponseCode, a User sub-message and a like flag on tags 1 to 3.
 * As an Extensible, it keeps unknown fields.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCSearchUser : Extensible, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public User seatchuser { get; set; }
        [ProtoMember(3)] public bool like { get; set; }

        public uint p_msgId => 3731323496u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCSearchUser";
        public System.Type p_type => typeof(SCSearchUser);
    }
}
