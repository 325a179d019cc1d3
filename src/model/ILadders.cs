/*
 * Protobuf wrapper for a repeated ILadder on field 1. The get-only list starts empty;
 * deserialization adds into it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ILadders")]
    public class ILadders : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<ILadder> list { get; } = new List<ILadder>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
