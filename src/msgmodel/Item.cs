/*
 * Item record with a ulong uid, an int itemId and an int num on tags 1 to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Item
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int itemId { get; set; }
        [ProtoMember(3)] public int num { get; set; }
    }
}
