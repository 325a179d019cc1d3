/*
 * DSC-typed message that wraps one User sub-message on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCUserBase : IProtoObject
    {
        [ProtoMember(1)] public User user { get; set; }

        public uint p_msgId => 2242566763u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCUserBase";
        public System.Type p_type => typeof(DSCUserBase);
    }
}
