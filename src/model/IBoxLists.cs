/*
 * Protobuf wrapper for a repeated IBoxList on field 1. The get-only list starts empty, so readers
 * never see null and deserialization adds into it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IBoxLists")]
    public class IBoxLists : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IBoxList> list { get; } = new List<IBoxList>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
