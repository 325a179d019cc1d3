/*
 * Proto message for one battle configuration: a uid, a king id and three soldier ids on fields
 * 1-5.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class BatConfig
    {
        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public int kingid { get; set; }
        [ProtoMember(3)] public int soldier_1_id { get; set; }
        [ProtoMember(4)] public int soldier_2_id { get; set; }
        [ProtoMember(5)] public int soldier_3_id { get; set; }
    }
}
