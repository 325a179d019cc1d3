/*
 * Record with a ulong key and a raw byte array on tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class PItem
    {
        [ProtoMember(1)] public ulong key { get; set; }
        [ProtoMember(2)] public byte[] bytes { get; set; }
    }
}
