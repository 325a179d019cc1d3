/*
 * Client-to-server message whose only field is the player guid on tag 1, with no other payload.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSShareReward : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }

        public uint p_msgId => 3164226293u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSShareReward";
        public System.Type p_type => typeof(CSShareReward);
    }
}
