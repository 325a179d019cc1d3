/*
 * Server-to-client reply with a ResponseCode and the player guid on tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCEnterGame : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public ulong player_guid { get; set; }

        public uint p_msgId => 539041581u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCEnterGame";
        public System.Type p_type => typeof(SCEnterGame);
    }
}
