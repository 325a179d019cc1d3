/*
 * Protobuf contract for an emoji shop entry, with eleven required fields numbered 1 to 11. The
 * IShop overrides hand these fields to shop code. The name goes through LanguageUtil. The price
 * and its icon come from the shared IKing.ShopCost helper.
 */
using System;
using ProtoBuf;
using obneto.game.tcp.pro;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IEmoji")]
    public class IEmoji : IShop, IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "icon")] public string icon { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "type")] public int type { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "coin")] public int coin { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "diamond")] public int diamond { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "medal")] public int medal { get; set; }
        [ProtoMember(9, IsRequired = true, Name = "chipItem")] public string chipItem { get; set; }
        [ProtoMember(10, IsRequired = true, Name = "chipNum")] public int chipNum { get; set; }
        [ProtoMember(11, IsRequired = true, Name = "prefab")] public string prefab { get; set; }

        public override int GetShortId() { return shortId; }
        public override int GetRewardtype() { return type; }
        public override string GetId() { return id; }
        public override string GetIcon() { return icon; }
        public override string GetName() { return LanguageUtil.GetText(name); }
        /// <summary>
        /// Looks up the chip item by its string id on every call and returns that item's shortId.
        /// </summary>
        public override int GetChipid() { return ProtoItemManager.getIItem<IItem>(chipItem).shortId; }

        public override int GetShopgoodsNumIcon(out string icon) {
            // The chip id is looked up only for Chip pricing. Every other type passes 0, which
            // ShopCost then ignores.
            return IKing.ShopCost(type, coin, diamond, medal, chipNum, type == (int) ShoppingType.Chip ? GetChipid() : 0, out icon);
        }

        private IExtension extensionObject;
        /// <summary>
        /// Protobuf-net keeps unknown fields in this lazily created extension object.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
