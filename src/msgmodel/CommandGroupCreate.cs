/*
 * Group setup record holding a name, a skinId, four int lists, a BatGroup list, and curGroupIndex,
 * aiId and teamId, on tags 1 to 10. Each list starts empty instead of null, so code can read or
 * append to a new instance without a null check.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CommandGroupCreate
    {
        [ProtoMember(1)] public string name { get; set; }
        [ProtoMember(2)] public int skinId { get; set; }
        [ProtoMember(3)] public List<int> kingList { get; set; } = new List<int>();
        [ProtoMember(4)] public List<int> kingListLv { get; set; } = new List<int>();
        [ProtoMember(5)] public List<int> soldierList { get; set; } = new List<int>();
        [ProtoMember(6)] public List<int> soldierListLv { get; set; } = new List<int>();
        [ProtoMember(7)] public List<BatGroup> bat_group { get; set; } = new List<BatGroup>();
        [ProtoMember(8)] public int curGroupIndex { get; set; }
        [ProtoMember(9)] public int aiId { get; set; }
        [ProtoMember(10)] public int teamId { get; set; }
    }
}
