/*
 * Command record with a Type, an optional id, an int list, long x and y, and param1 on tags 1 to
 * 6.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CommandGroupOperation
    {
        public enum Type { Revive, Leave, Skill, End, Emoji, FormationClick, FormationOpen, FormationClose, Propaganda }

        /// <summary>
        /// A null here marks id as unset: id then reads 0, idSpecified is false, and
        /// ShouldSerializeid stops protobuf-net from writing it. Setting idSpecified to true
        /// changes nothing.
        /// </summary>
        private int? _id;
        [ProtoMember(1)] public Type type { get; set; }
        [ProtoMember(2)] public int id { get => _id ?? 0; set => _id = value; }
        public bool idSpecified { get => _id != null; set { if (!value) _id = null; } }
        private bool ShouldSerializeid() => _id != null;
        [ProtoMember(3)] public List<int> listInt { get; set; } = new List<int>();
        [ProtoMember(4)] public long x { get; set; }
        [ProtoMember(5)] public long y { get; set; }
        [ProtoMember(6)] public int param1 { get; set; }
    }
}
