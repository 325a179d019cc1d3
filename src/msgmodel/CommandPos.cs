/*
 * Position command with long x and y and a Type that is Click (0), Drag (1) or DragCancel (2).
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CommandPos
    {
        [ProtoMember(1)] public long x { get; set; }
        [ProtoMember(2)] public long y { get; set; }
        [ProtoMember(3)] public Type type { get; set; }
        public enum Type { Click, Drag, DragCancel }
    }
}
