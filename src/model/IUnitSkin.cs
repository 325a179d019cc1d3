/*
 * Describes one skin for a unit as a protobuf-net contract and adapts it to the IShop base type.
 * The numbered properties carry the raw data. The IShop overrides map that data onto shop queries,
 * resolving the chip item through ProtoItemManager and choosing the price field and currency icon
 * from type. GetBundleName derives the bundle that IUnit.GetPrefabPath loads skin assets from.
 */
using System;
using obneto.game.tcp.pro;
using ProtoBuf;

namespace obneto.game.model {
    [Serializable, ProtoContract(Name = @"IUnitSkin")]
    public class IUnitSkin : IShop, IExtensible {
        private string _id;
        private int _shortId;
        private string _name;
        private string _icon;
        private string _headIcon;
        private int _type;
        private int _coin;
        private int _diamond;
        private int _medal;
        private string _chipItem;
        private int _chipNum;
        private string _prefab;
        private int _upType;
        private long _upValue;
        private string _description;

        /// <summary>
        /// Tags 6, 13, 15 and 18 are unused here; each tag is the wire identity of its field, so
        /// they must stay as they are for existing data to load.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.Default)]
        public string id {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = @"shortId", DataFormat = DataFormat.TwosComplement)]
        public int shortId {
            get { return _shortId; }
            set { _shortId = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = @"icon", DataFormat = DataFormat.Default)]
        public string icon {
            get { return _icon; }
            set { _icon = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = @"headIcon", DataFormat = DataFormat.Default)]
        public string headIcon {
            get { return _headIcon; }
            set { _headIcon = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type {
            get { return _type; }
            set { _type = value; }
        }

        [ProtoMember(8, IsRequired = true, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        public int coin {
            get { return _coin; }
            set { _coin = value; }
        }

        [ProtoMember(9, IsRequired = true, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
        public int diamond {
            get { return _diamond; }
            set { _diamond = value; }
        }

        [ProtoMember(10, IsRequired = true, Name = @"medal", DataFormat = DataFormat.TwosComplement)]
        public int medal {
            get { return _medal; }
            set { _medal = value; }
        }

        [ProtoMember(11, IsRequired = true, Name = @"chipItem", DataFormat = DataFormat.Default)]
        public string chipItem {
            get { return _chipItem; }
            set { _chipItem = value; }
        }

        [ProtoMember(12, IsRequired = true, Name = @"chipNum", DataFormat = DataFormat.TwosComplement)]
        public int chipNum {
            get { return _chipNum; }
            set { _chipNum = value; }
        }

        [ProtoMember(14, IsRequired = true, Name = @"prefab", DataFormat = DataFormat.Default)]
        public string prefab {
            get { return _prefab; }
            set { _prefab = value; }
        }

        [ProtoMember(16, IsRequired = true, Name = @"upType", DataFormat = DataFormat.TwosComplement)]
        public int upType {
            get { return _upType; }
            set { _upType = value; }
        }

        [ProtoMember(17, IsRequired = true, Name = @"upValue", DataFormat = DataFormat.TwosComplement)]
        public long upValue {
            get { return _upValue; }
            set { _upValue = value; }
        }

        [ProtoMember(19, IsRequired = true, Name = @"description", DataFormat = DataFormat.Default)]
        public string description {
            get { return _description; }
            set { _description = value; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        private string _bundleName;

        /// <summary>
        /// Null or empty prefab maps to "pifu/bing"; otherwise prefab is appended, e.g. "_2" gives
        /// "pifu/bing_2". The value is cached on first call and not rebuilt if prefab changes.
        /// </summary>
        public string GetBundleName() {
            if (_bundleName == null) {
                if (string.IsNullOrEmpty(prefab)) {
                    _bundleName = "pifu/bing";
                }
                else {
                    _bundleName = $"pifu/bing{prefab}";
                }
            }

            return _bundleName;
        }

        /// <summary>
        /// These overrides forward stored fields so shop code can read a skin through IShop;
        /// GetRewardtype returns type, the same value that chooses the currency below.
        /// </summary>
        public override int GetShortId() {
            return shortId;
        }

        public override int GetRewardtype() {
            return type;
        }

        public override string GetId() {
            return id;
        }

        public override string GetIcon() {
            return icon;
        }

        /// <summary>
        /// Looks up the item named by chipItem and returns its shortId.
        /// </summary>
        public override int GetChipid() {
            return ProtoItemManager.getIItem<IItem>(chipItem).shortId;
        }

        /// <summary>
        /// Returns the localized text for the name key rather than name itself.
        /// </summary>
        public override string GetName() {
            return LanguageUtil.GetText(name);
        }

        /// <summary>
        /// Returns the price in the currency chosen by type and sets icon to that currency's icon:
        /// Coin uses coin, Diamond uses diamond, Medal uses medal, Chip uses chipNum. A type
        /// matching none of these returns 0 with icon null.
        /// </summary>
        public override int GetShopgoodsNumIcon(out string icon) {
            int costNum = 0;
            icon = null;
            switch (type) {
                case (int) ShoppingType.Coin:
                    costNum = coin;
                    icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardGold);
                    break;
                case (int) ShoppingType.Diamond:
                    costNum = diamond;
                    icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardDiamond);
                    break;
                case (int) ShoppingType.Medal:
                    costNum = medal;
                    icon = TopResoures.GetIconStr(msgmodel.RewardType.RewardCup);
                    break;
                // The chip icon takes two lookups: chipItem to its shortId through GetChipid, then
                // that shortId back to an item for its icon.
                case (int) ShoppingType.Chip:
                    costNum = chipNum;
                    icon = ProtoItemManager.getIItem<IItem>(GetChipid()).icon;
                    break;
            }

            return costNum;
        }
    }
}
