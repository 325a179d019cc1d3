/*
 * Protobuf wrapper for a repeated IText on field 1. The get-only list starts empty, so readers
 * never get null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ITexts")]
    public class ITexts : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IText> list { get; } = new List<IText>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
