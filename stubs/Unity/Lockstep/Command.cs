// Stand-in home of the game message msgmodel.Command (it lives beside the Lockstep stand-in, whose hooks take it):
// one player or AI order, its payload message kept protobuf-serialized.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Command
    {
        private static readonly Dictionary<System.Type, FieldInfo[]> _fields = new Dictionary<System.Type, FieldInfo[]>();

        [ProtoMember(1)] public Type code { get; set; }
        [ProtoMember(2)] public int uid { get; set; }
        [ProtoMember(3)] public bool local { get; set; }
        [ProtoMember(4)] public byte[] data { get; set; }

        public enum Type { Create, Pos, GroupOper, HeroOper }

        // Stores the payload and sets code from its message type.
        public void SetCommand(object payload)
        {
            switch (payload.GetType().Name)
            {
                case "CommandGroupCreate": code = Type.Create; break;
                case "CommandPos": code = Type.Pos; break;
                case "CommandGroupOperation": code = Type.GroupOper; break;
                case "CommandHeroOperation": code = Type.HeroOper; break;
                default: throw new ArgumentException("not a command payload: " + payload.GetType().Name);
            }
            using (var ms = new MemoryStream())
            {
                Serializer.NonGeneric.Serialize(ms, payload);
                data = ms.ToArray();
            }
        }

        // Reads the payload into reuse (every field replaced) and returns it; a new T when reuse is null.
        public T GetCommand<T>(T reuse) where T : class
        {
            T value;
            using (var ms = new MemoryStream(data ?? Array.Empty<byte>()))
                value = Serializer.Deserialize<T>(ms);
            if (reuse == null)
                return value;
            foreach (var f in FieldsOf(typeof(T)))
                f.SetValue(reuse, f.GetValue(value));
            return reuse;
        }

        private static FieldInfo[] FieldsOf(System.Type t)
        {
            if (!_fields.TryGetValue(t, out var fields))
            {
                var list = new List<FieldInfo>();
                for (var c = t; c != null && c != typeof(object); c = c.BaseType)
                    list.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                _fields[t] = fields = list.ToArray();
            }
            return fields;
        }
    }
}
