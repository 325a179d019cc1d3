/*
 * Protobuf wrapper for a repeated ISkill on field 1. The get-only list starts empty and
 * deserialization appends to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ISkills")]
    public class ISkills : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<ISkill> list { get; } = new List<ISkill>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
