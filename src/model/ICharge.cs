/*
 * Protobuf contract for one charge entry: id, short id, name, icon, charge type, diamond, gift,
 * button and payment on tags 1-9. Every field is required and so is written even at its default
 * value.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ICharge")]
    public class ICharge : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "icon")] public string icon { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "chargeType")] public int chargeType { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "diamond")] public int diamond { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "gift")] public int gift { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "button")] public string button { get; set; }
        [ProtoMember(9, IsRequired = true, Name = "payment")] public int payment { get; set; }

        /// <summary>
        /// Stores unknown wire fields for IExtensible, created on demand through protobuf-net's
        /// Extensible helper.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
