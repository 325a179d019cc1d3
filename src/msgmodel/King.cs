/*
 * Record with a ulong uid, an int itemId and an int level on tags 1 to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class King
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int itemId { get; set; }
        [ProtoMember(3)] public int level { get; set; }
    }
}
