/*
 * Protobuf wrapper for a repeated ICharge on field 1. The get-only list starts empty, so it is
 * never null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ICharges")]
    public class ICharges : IExtensible
    {
        [ProtoMember(1, Name = "list")] public List<ICharge> list { get; } = new List<ICharge>();

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
