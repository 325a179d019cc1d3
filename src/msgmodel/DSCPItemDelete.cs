/*
 * DSC-typed message that names an entry by a uint type and a ulong key on tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCPItemDelete : IProtoObject
    {
        [ProtoMember(1)] public uint type { get; set; }
        [ProtoMember(2)] public ulong key { get; set; }

        public uint p_msgId => 558745959u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCPItemDelete";
        public System.Type p_type => typeof(DSCPItemDelete);
    }
}
