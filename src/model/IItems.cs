/*
 * Protobuf wrapper for a repeated IItem on field 1. The get-only list starts empty and receives
 * entries when deserialized.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IItems")]
    public class IItems : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IItem> list { get; } = new List<IItem>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
