// Stand-in home of the game message msgmodel.Frame (it lives beside the Lockstep stand-in): the commands of one tick.
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Frame
    {
        [ProtoMember(1)] public int index { get; set; }
        [ProtoMember(2)] public List<Command> commands { get; set; } = new List<Command>();
    }
}
