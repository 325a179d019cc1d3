/*
 * Season record with a ulong uid and int ladderId and ladderStar values on tags 1 to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class HistorySeason
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int ladderId { get; set; }
        [ProtoMember(3)] public int ladderStar { get; set; }
    }
}
