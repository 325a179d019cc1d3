/*
 * Protobuf wrapper for a list of IBuff on field 1. The list is get-only and starts empty;
 * deserialization appends to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IBuffs")]
    public class IBuffs : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IBuff> list { get; } = new List<IBuff>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
