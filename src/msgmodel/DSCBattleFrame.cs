/*
 * DSC-typed message whose single field is a list of Frame entries on tag 1. The list starts empty
 * rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCBattleFrame : IProtoObject
    {
        [ProtoMember(1)] public List<Frame> frames { get; set; } = new List<Frame>();

        public uint p_msgId => 2025946656u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCBattleFrame";
        public System.Type p_type => typeof(DSCBattleFrame);
    }
}
