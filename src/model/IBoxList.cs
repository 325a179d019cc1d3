/*
 * Protobuf contract for one box entry: id, short id, name, color, diamond, coin and chip counts on
 * tags 1-3 and 5-8. Each is required, so it is written even when it holds a default value.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IBoxList")]
    public class IBoxList : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "color")] public int color { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "diamond")] public int diamond { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "coinNum")] public int coinNum { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "chipNum")] public int chipNum { get; set; }

        /// <summary>
        /// Holds wire fields this contract does not declare; protobuf-net creates it only when
        /// asked.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
