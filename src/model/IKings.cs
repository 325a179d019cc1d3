/*
 * Protobuf wrapper holding IKing entries on field 1. The list is get-only and created empty, so
 * callers can iterate without null checks.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IKings")]
    public class IKings : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<IKing> list { get; } = new List<IKing>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
