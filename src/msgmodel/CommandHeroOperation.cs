/*
 * Hero command with a Type, whose only value Converge is 0, plus a groupId and a heroId on tags 1
 * to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CommandHeroOperation
    {
        [ProtoMember(1)] public Type type { get; set; }
        [ProtoMember(2)] public int groupId { get; set; }
        [ProtoMember(3)] public int heroId { get; set; }
        public enum Type { Converge }
    }
}
