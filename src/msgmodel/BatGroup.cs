/*
 * Proto message pairing a king id with a list of soldier ids that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class BatGroup
    {
        [ProtoMember(1)] public int kingId { get; set; }
        [ProtoMember(2)] public List<int> soldierId { get; set; } = new List<int>();
    }
}
