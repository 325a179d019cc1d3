/*
 * DSC-typed message that pairs a ChatChannel with one ChatContent sub-message. content stays null
 * unless it is set or read from the wire.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCChat : IProtoObject
    {
        [ProtoMember(1)] public ChatChannel channel_id { get; set; }
        [ProtoMember(2)] public ChatContent content { get; set; }

        public uint p_msgId => 3124298823u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCChat";
        public System.Type p_type => typeof(DSCChat);
    }
}
