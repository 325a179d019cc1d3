/*
 * Protobuf contract for one task: id, short id, name, icon, level and a requireTask string on tags
 * 1-6. Each is required, so it is written even when it holds a default value.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ITask")]
    public class ITask : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "icon")] public string icon { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "level")] public int level { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "requireTask")] public string requireTask { get; set; }

        /// <summary>
        /// Stores unrecognized wire fields for IExtensible, allocated only when protobuf-net asks
        /// for it.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
