/*
 * DSC-typed message whose only field is a player guid on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCLeaderKickMember : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }

        public uint p_msgId => 814552624u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCLeaderKickMember";
        public System.Type p_type => typeof(DSCLeaderKickMember);
    }
}
