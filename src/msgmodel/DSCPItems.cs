/*
 * DSC-typed message with a uint type, a clear flag and a list of PItem entries on tags 1 to 3. The
 * list starts empty, and clear defaults to false.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCPItems : IProtoObject
    {
        [ProtoMember(1)] public uint type { get; set; }
        [ProtoMember(2)] public bool clear { get; set; }
        [ProtoMember(3)] public List<PItem> items { get; set; } = new List<PItem>();

        public uint p_msgId => 3842956749u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCPItems";
        public System.Type p_type => typeof(DSCPItems);
    }
}
