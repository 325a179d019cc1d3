/*
 * Protobuf contract for a text entry: id and short id plus text_cn and text_en strings with
 * size_cn and size_en ints. All six fields are required on tags 1-6.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IText")]
    public class IText : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "text_cn")] public string text_cn { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "text_en")] public string text_en { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "size_cn")] public int size_cn { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "size_en")] public int size_en { get; set; }

        /// <summary>
        /// Holds unknown wire fields for IExtensible, created lazily by the Extensible helper.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
