/*
 * Protobuf contract for a buff definition with eight required wire fields, plus derived accessors.
 * effectPointEnum reinterprets the int attach point. The two path properties build AssetName
 * values under battle/particle on first read and return the same instance afterwards.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IBuff")]
    public class IBuff : IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "buffType")] public int buffType { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "effect")] public string effect { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "triggerEffect")] public string triggerEffect { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "isRot")] public bool isRot { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "effectPoint")] public int effectPoint { get; set; }

        /// <summary>
        /// A plain cast with no range check, so an int outside 0-2 yields an unnamed
        /// BuffEffectPoint value.
        /// </summary>
        public BuffEffectPoint effectPointEnum => (BuffEffectPoint)effectPoint;

        private AssetName _effectPath;
        /// <summary>
        /// Cached on first read, so assigning effect or triggerEffect later does not change the
        /// returned paths.
        /// </summary>
        public AssetName effectPath => _effectPath ?? (_effectPath = new AssetName("battle/particle", effect));
        private AssetName _triggerEffectPath;
        public AssetName triggerEffectPath => _triggerEffectPath ?? (_triggerEffectPath = new AssetName("battle/particle", triggerEffect));

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
