/*
 * Mail record with a ulong uid plus title and content strings on tags 1 to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Mail
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public string title { get; set; }
        [ProtoMember(3)] public string content { get; set; }
    }
}
