/*
 * Protobuf record pairing a ulong uid with an item id.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class UnitSkin
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int itemId { get; set; }
    }
}
