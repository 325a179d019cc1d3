/*
 * Protobuf wrapper holding IEmoji entries on field 1. The list is get-only, starts empty and is
 * filled by deserialization.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IEmojis")]
    public class IEmojis : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IEmoji> list { get; } = new List<IEmoji>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
