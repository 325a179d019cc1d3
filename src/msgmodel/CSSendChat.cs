/*
 * Client-to-server message with the sender's guid, the chat text and a ChatChannel on tags 1 to 3.
 * The channel goes out as its integer value.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSSendChat : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public string chat_content { get; set; }
        [ProtoMember(3)] public ChatChannel channel_id { get; set; }

        public uint p_msgId => 2095856459u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSSendChat";
        public System.Type p_type => typeof(CSSendChat);
    }
}
