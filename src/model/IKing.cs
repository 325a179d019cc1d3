/*
 * Protobuf contract for a king config: display data, shop price, level cap, skill and prefab id,
 * and per-level upgrade costs. The skill and prefab path are resolved on first read and cached.
 * The IShop overrides expose price and identity. ShopCost is an internal helper that IEmoji also
 * calls to turn a price type into an amount and its icon.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.tcp.pro;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "IKing")]
    public class IKing : IShop, IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "nickName")] public string nickName { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "description")] public string description { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "icon")] public string icon { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "smallIcon")] public string smallIcon { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "viewSort")] public int viewSort { get; set; }
        [ProtoMember(9, IsRequired = true, Name = "type")] public int type { get; set; }
        [ProtoMember(10, IsRequired = true, Name = "coin")] public int coin { get; set; }
        [ProtoMember(11, IsRequired = true, Name = "diamond")] public int diamond { get; set; }
        [ProtoMember(12, IsRequired = true, Name = "medal")] public int medal { get; set; }
        [ProtoMember(13, IsRequired = true, Name = "chipItem")] public string chipItem { get; set; }
        [ProtoMember(14, IsRequired = true, Name = "chipNum")] public int chipNum { get; set; }
        [ProtoMember(15, IsRequired = true, Name = "levelMax")] public int levelMax { get; set; }
        [ProtoMember(16, IsRequired = true, Name = "skill")] public string skill { get; set; }
        [ProtoMember(17, IsRequired = true, Name = "prefab")] public string prefab { get; set; }
        /// <summary>
        /// Starts as an empty list, so it is non-null even when a message omits the repeated field.
        /// upgradeCoin starts the same way.
        /// </summary>
        [ProtoMember(18, Name = "upgradeChip")] public List<int> upgradeChip { get; set; } = new List<int>();
        [ProtoMember(19, Name = "upgradeCoin")] public List<int> upgradeCoin { get; set; } = new List<int>();

        private ISkill _iSkill;
        /// <summary>
        /// Cached only once the lookup returns non-null, so a failed lookup runs again on the next
        /// read.
        /// </summary>
        public ISkill iSkill => _iSkill ?? (_iSkill = ProtoItemManager.getIItem<ISkill>(skill));
        private AssetName _prefabPath;
        /// <summary>
        /// Built once from the fixed "pifu/guowang" folder and the prefab name, then reused.
        /// </summary>
        public AssetName prefabPath => _prefabPath ?? (_prefabPath = new AssetName("pifu/guowang", prefab));

        public override int GetShortId() { return shortId; }
        public override int GetRewardtype() { return type; }
        public override string GetId() { return id; }
        public override string GetIcon() { return icon; }
        public override string GetName() { return LanguageUtil.GetText(name); }
        public override int GetChipid() { return ProtoItemManager.getIItem<IItem>(chipItem).shortId; }

        public override int GetShopgoodsNumIcon(out string icon) {
            return ShopCost(type, coin, diamond, medal, chipNum, type == (int) ShoppingType.Chip ? GetChipid() : 0, out icon);
        }

        // type: 0 金币, 1 钻石, 2 奖章, 3 碎片 (同 IUnitSkin)
        internal static int ShopCost(int type, int coin, int diamond, int medal, int chipNum, int chipId, out string icon) {
            // Any type outside the four cases leaves icon null and costs 0.
            icon = null;
            switch (type) {
                // Example: type Diamond returns the diamond amount with the diamond reward icon.
                // Coin and Medal work the same way with their own icons.
                case (int) ShoppingType.Coin: icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardGold); return coin;
                case (int) ShoppingType.Diamond: icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardDiamond); return diamond;
                case (int) ShoppingType.Medal: icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardCup); return medal;
                // The chip icon comes from the item found by chipId, and the cost is chipNum.
                case (int) ShoppingType.Chip: icon = ProtoItemManager.getIItem<IItem>(chipId).icon; return chipNum;
            }
            return 0;
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
