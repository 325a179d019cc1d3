/*
 * Chat entry with the sender's guid, display fields, a long send_time and the text on tags 1 to 7.
 * It does not implement IProtoObject; DSCChat embeds it as a sub-message.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class ChatContent
    {
        [ProtoMember(1)] public ulong from_guid { get; set; }
        [ProtoMember(2)] public string name { get; set; }
        [ProtoMember(3)] public string header { get; set; }
        [ProtoMember(4)] public int sex { get; set; }
        [ProtoMember(5)] public int ladder_id { get; set; }
        [ProtoMember(6)] public long send_time { get; set; }
        [ProtoMember(7)] public string chat_content { get; set; }
    }
}
