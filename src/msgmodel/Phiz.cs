/*
 * Record with a ulong uid and an int itemId on tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Phiz
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int itemId { get; set; }
    }
}
