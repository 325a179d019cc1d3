/*
 * Protobuf wrapper holding ITask entries on field 1. The list is get-only, starts empty and is
 * filled on deserialization.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ITasks")]
    public class ITasks : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<ITask> list { get; } = new List<ITask>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
