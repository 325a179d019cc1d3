/*
 * Describes one unit as a protobuf-net contract: each public property maps a private field to a
 * numbered wire tag, and list properties expose read-only collections that deserialization fills
 * in place. On top of the raw data it derives values on demand. These include the attack trigger
 * chosen from num, sprite and asset names built from num and an IUnitSkin, frame counts converted
 * from attack timings, and hp or attack scaled by level. Most derived members cache their result
 * in a private field on first read, and no setter clears that cache. All data must therefore be
 * loaded before any derived member is read.
 */
using System;
using System.Collections.Generic;
using obneto.game.ls;
using Lockstep;
using ProtoBuf;
using UnityEngine;

namespace obneto.game.model {
    [Serializable, ProtoContract(Name = @"IUnit")]
    public class IUnit : IExtensible {
        /// <summary>
        /// Values that isCaptain, isBomber and isSinger compare num against. num is stored as a
        /// plain int, so the numbers matter, not the member names, and here these members are used
        /// only cast to int.
        /// </summary>
        public enum NumEnum {
            /// <summary> 队长 </summary>
            Captain = 0,

            /// <summary> 爆破手 </summary>
            Baoposhou = 10,

            /// <summary> 吟游者 </summary>
            Yinyouzhe = 11,
        }

        /// <summary>
        /// Read back through unitTypeEnum, which casts the stored int without checking it. By
        /// declaration order the values are Bing=0, Jiguan=1, Yeguai=2 and Duizhang=3, so
        /// reordering these members changes how existing data is read.
        /// </summary>
        public enum UnitType {
            Bing,
            Jiguan,
            Yeguai,
            Duizhang,
        }

        private string _id;
        private int _shortId;
        private string _name;
        private string _icon;
        private string _smallIcon;
        private int _color;
        private int _viewSort;
        private int _unitType;
        private int _type;
        private bool _isInit;
        private int _coin;
        private int _diamond;
        private int _medal;
        private string _chipItem;
        private int _chipNum;
        /// <summary>
        /// Readonly and created here, so the list properties never return null; deserialization
        /// adds into these same instances rather than replacing them.
        /// </summary>
        private readonly List<int> _upgradeChip = new List<int>();
        private readonly List<int> _upgradeCoin = new List<int>();
        private int _levelMax;
        private int _phyType;
        private bool _isFly;
        private int _amType;
        private bool _isMelee;
        private int _num;
        private string _target;
        private string _prefab;
        private int _layer;
        private long _baseEffectScale;
        private long _scaleGrow;
        private readonly List<int> _collideRect = new List<int>();
        private long _radius;
        private int _weight;
        private long _kingY;
        private long _buffY;
        private int _uiBuffY;
        private int _uiHpY;
        private int _uiHpLenth;
        private int _space;
        private int _killScore;
        private int _hp;
        private long _hpGrow;
        private long _hpUpgrade;
        private long _hpRecovery;
        private long _moveSpeed;
        private long _moveSpeedGrow;
        private int _attack;
        private long _attackGrow;
        private long _attackUpgrade;
        private long _attackRangeMin;
        private long _attackRange;
        private long _attackSpeed;
        private long _attackLength;
        private long _dps;
        private long _attackKeyFrame;
        /// <summary>
        /// -1 marks the frame count as not yet computed; attackLengthFrame and attackKeyFrameFrame
        /// replace it with the converted value on first read.
        /// </summary>
        private int _attackLengthFrame = -1;
        private int _attackKeyFrameFrame = -1;
        private long _bulletPointX;
        private long _bulletPointY;

        private string _attackSkill;
        private int _weaponType;
        private int _armorType;
        private long _crit;
        private long _critDamage;
        private string _critEffect;
        private long _hitrate;
        private long _miss;

        /// <summary>
        /// 描述
        /// </summary>
        private string _description;

        /// <summary>
        /// The ProtoMember number is the wire tag, and tags 8, 26, 31 and 67 are not used in this
        /// class. Changing or reusing a tag makes previously serialized data read into the wrong
        /// property. IsRequired makes the field be written even when it holds its default value.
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

        [ProtoMember(5, IsRequired = true, Name = @"smallIcon", DataFormat = DataFormat.Default)]
        public string smallIcon {
            get { return _smallIcon; }
            set { _smallIcon = value; }
        }

        [ProtoMember(6, IsRequired = true, Name = @"color", DataFormat = DataFormat.TwosComplement)]
        public int color {
            get { return _color; }
            set { _color = value; }
        }

        [ProtoMember(7, IsRequired = true, Name = @"viewSort", DataFormat = DataFormat.TwosComplement)]
        public int viewSort {
            get { return _viewSort; }
            set { _viewSort = value; }
        }

        [ProtoMember(9, IsRequired = true, Name = @"unitType", DataFormat = DataFormat.TwosComplement)]
        public int unitType {
            get { return _unitType; }
            set { _unitType = value; }
        }

        [ProtoMember(10, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
        public int type {
            get { return _type; }
            set { _type = value; }
        }

        [ProtoMember(11, IsRequired = true, Name = @"isInit", DataFormat = DataFormat.Default)]
        public bool isInit {
            get { return _isInit; }
            set { _isInit = value; }
        }

        [ProtoMember(12, IsRequired = true, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        public int coin {
            get { return _coin; }
            set { _coin = value; }
        }

        [ProtoMember(13, IsRequired = true, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
        public int diamond {
            get { return _diamond; }
            set { _diamond = value; }
        }

        [ProtoMember(14, IsRequired = true, Name = @"medal", DataFormat = DataFormat.TwosComplement)]
        public int medal {
            get { return _medal; }
            set { _medal = value; }
        }

        [ProtoMember(15, IsRequired = true, Name = @"chipItem", DataFormat = DataFormat.Default)]
        public string chipItem {
            get { return _chipItem; }
            set { _chipItem = value; }
        }

        [ProtoMember(16, IsRequired = true, Name = @"chipNum", DataFormat = DataFormat.TwosComplement)]
        public int chipNum {
            get { return _chipNum; }
            set { _chipNum = value; }
        }

        /// <summary>
        /// No setter: protobuf-net adds decoded elements to the list returned here, and a repeated
        /// field absent from the data leaves it empty.
        /// </summary>
        [ProtoMember(17, Name = @"upgradeChip", DataFormat = DataFormat.TwosComplement)]
        public List<int> upgradeChip {
            get { return _upgradeChip; }
        }

        [ProtoMember(18, Name = @"upgradeCoin", DataFormat = DataFormat.TwosComplement)]
        public List<int> upgradeCoin {
            get { return _upgradeCoin; }
        }

        [ProtoMember(19, IsRequired = true, Name = @"levelMax", DataFormat = DataFormat.TwosComplement)]
        public int levelMax {
            get { return _levelMax; }
            set { _levelMax = value; }
        }

        [ProtoMember(20, IsRequired = true, Name = @"phyType", DataFormat = DataFormat.TwosComplement)]
        public int phyType {
            get { return _phyType; }
            set { _phyType = value; }
        }

        [ProtoMember(21, IsRequired = true, Name = @"isFly", DataFormat = DataFormat.Default)]
        public bool isFly {
            get { return _isFly; }
            set { _isFly = value; }
        }

        [ProtoMember(22, IsRequired = true, Name = @"amType", DataFormat = DataFormat.TwosComplement)]
        public int amType {
            get { return _amType; }
            set { _amType = value; }
        }

        [ProtoMember(23, IsRequired = true, Name = @"isMelee", DataFormat = DataFormat.Default)]
        public bool isMelee {
            get { return _isMelee; }
            set { _isMelee = value; }
        }

        [ProtoMember(24, IsRequired = true, Name = @"num", DataFormat = DataFormat.TwosComplement)]
        public int num {
            get { return _num; }
            set { _num = value; }
        }

        [ProtoMember(25, IsRequired = true, Name = @"target", DataFormat = DataFormat.Default)]
        public string target {
            get { return _target; }
            set { _target = value; }
        }

        [ProtoMember(27, IsRequired = true, Name = @"prefab", DataFormat = DataFormat.Default)]
        public string prefab {
            get { return _prefab; }
            set { _prefab = value; }
        }

        [ProtoMember(28, IsRequired = true, Name = @"layer", DataFormat = DataFormat.TwosComplement)]
        public int layer {
            get { return _layer; }
            set { _layer = value; }
        }

        [ProtoMember(29, IsRequired = true, Name = @"baseEffectScale", DataFormat = DataFormat.TwosComplement)]
        public long baseEffectScale {
            get { return _baseEffectScale; }
            set { _baseEffectScale = value; }
        }

        [ProtoMember(30, IsRequired = true, Name = @"scaleGrow", DataFormat = DataFormat.TwosComplement)]
        public long scaleGrow {
            get { return _scaleGrow; }
            set { _scaleGrow = value; }
        }

        /// <summary>
        /// Same read-only list pattern as upgradeChip; its length and element order come only from
        /// the data.
        /// </summary>
        [ProtoMember(32, Name = @"collideRect", DataFormat = DataFormat.TwosComplement)]
        public List<int> collideRect {
            get { return _collideRect; }
        }

        [ProtoMember(33, IsRequired = true, Name = @"radius", DataFormat = DataFormat.TwosComplement)]
        public long radius {
            get { return _radius; }
            set { _radius = value; }
        }

        [ProtoMember(34, IsRequired = true, Name = @"weight", DataFormat = DataFormat.TwosComplement)]
        public int weight {
            get { return _weight; }
            set { _weight = value; }
        }

        [ProtoMember(35, IsRequired = true, Name = @"kingY", DataFormat = DataFormat.TwosComplement)]
        public long kingY {
            get { return _kingY; }
            set { _kingY = value; }
        }

        [ProtoMember(36, IsRequired = true, Name = @"buffY", DataFormat = DataFormat.TwosComplement)]
        public long buffY {
            get { return _buffY; }
            set { _buffY = value; }
        }

        [ProtoMember(37, IsRequired = true, Name = @"uiBuffY", DataFormat = DataFormat.TwosComplement)]
        public int uiBuffY {
            get { return _uiBuffY; }
            set { _uiBuffY = value; }
        }

        [ProtoMember(38, IsRequired = true, Name = @"uiHpY", DataFormat = DataFormat.TwosComplement)]
        public int uiHpY {
            get { return _uiHpY; }
            set { _uiHpY = value; }
        }

        [ProtoMember(39, IsRequired = true, Name = @"uiHpLenth", DataFormat = DataFormat.TwosComplement)]
        public int uiHpLenth {
            get { return _uiHpLenth; }
            set { _uiHpLenth = value; }
        }

        [ProtoMember(40, IsRequired = true, Name = @"space", DataFormat = DataFormat.TwosComplement)]
        public int space {
            get { return _space; }
            set { _space = value; }
        }

        [ProtoMember(41, IsRequired = true, Name = @"killScore", DataFormat = DataFormat.TwosComplement)]
        public int killScore {
            get { return _killScore; }
            set { _killScore = value; }
        }

        [ProtoMember(42, IsRequired = true, Name = @"hp", DataFormat = DataFormat.TwosComplement)]
        public int hp {
            get { return _hp; }
            set { _hp = value; }
        }

        [ProtoMember(43, IsRequired = true, Name = @"hpGrow", DataFormat = DataFormat.TwosComplement)]
        public long hpGrow {
            get { return _hpGrow; }
            set { _hpGrow = value; }
        }

        [ProtoMember(44, IsRequired = true, Name = @"hpUpgrade", DataFormat = DataFormat.TwosComplement)]
        public long hpUpgrade {
            get { return _hpUpgrade; }
            set { _hpUpgrade = value; }
        }

        [ProtoMember(45, IsRequired = true, Name = @"hpRecovery", DataFormat = DataFormat.TwosComplement)]
        public long hpRecovery {
            get { return _hpRecovery; }
            set { _hpRecovery = value; }
        }

        [ProtoMember(46, IsRequired = true, Name = @"moveSpeed", DataFormat = DataFormat.TwosComplement)]
        public long moveSpeed {
            get { return _moveSpeed; }
            set { _moveSpeed = value; }
        }

        [ProtoMember(47, IsRequired = true, Name = @"moveSpeedGrow", DataFormat = DataFormat.TwosComplement)]
        public long moveSpeedGrow {
            get { return _moveSpeedGrow; }
            set { _moveSpeedGrow = value; }
        }

        [ProtoMember(48, IsRequired = true, Name = @"attack", DataFormat = DataFormat.TwosComplement)]
        public int attack {
            get { return _attack; }
            set { _attack = value; }
        }

        [ProtoMember(49, IsRequired = true, Name = @"attackGrow", DataFormat = DataFormat.TwosComplement)]
        public long attackGrow {
            get { return _attackGrow; }
            set { _attackGrow = value; }
        }

        [ProtoMember(50, IsRequired = true, Name = @"attackUpgrade", DataFormat = DataFormat.TwosComplement)]
        public long attackUpgrade {
            get { return _attackUpgrade; }
            set { _attackUpgrade = value; }
        }

        [ProtoMember(51, IsRequired = true, Name = @"attackRangeMin", DataFormat = DataFormat.TwosComplement)]
        public long attackRangeMin {
            get { return _attackRangeMin; }
            set { _attackRangeMin = value; }
        }

        [ProtoMember(52, IsRequired = true, Name = @"attackRange", DataFormat = DataFormat.TwosComplement)]
        public long attackRange {
            get { return _attackRange; }
            set { _attackRange = value; }
        }

        [ProtoMember(53, IsRequired = true, Name = @"attackSpeed", DataFormat = DataFormat.TwosComplement)]
        public long attackSpeed {
            get { return _attackSpeed; }
            set { _attackSpeed = value; }
        }

        [ProtoMember(54, IsRequired = true, Name = @"attackLength", DataFormat = DataFormat.TwosComplement)]
        public long attackLength {
            get { return _attackLength; }
            set { _attackLength = value; }
        }

        [ProtoMember(55, IsRequired = true, Name = @"dps", DataFormat = DataFormat.TwosComplement)]
        public long dps {
            get { return _dps; }
            set { _dps = value; }
        }

        [ProtoMember(56, IsRequired = true, Name = @"attackKeyFrame", DataFormat = DataFormat.TwosComplement)]
        public long attackKeyFrame {
            get { return _attackKeyFrame; }
            set { _attackKeyFrame = value; }
        }

        [ProtoMember(57, IsRequired = true, Name = @"bulletPointX", DataFormat = DataFormat.TwosComplement)]
        public long bulletPointX {
            get { return _bulletPointX; }
            set { _bulletPointX = value; }
        }

        [ProtoMember(58, IsRequired = true, Name = @"bulletPointY", DataFormat = DataFormat.TwosComplement)]
        public long bulletPointY {
            get { return _bulletPointY; }
            set { _bulletPointY = value; }
        }

        [ProtoMember(59, IsRequired = true, Name = @"attackSkill", DataFormat = DataFormat.Default)]
        public string attackSkill {
            get { return _attackSkill; }
            set { _attackSkill = value; }
        }

        [ProtoMember(60, IsRequired = true, Name = @"weaponType", DataFormat = DataFormat.TwosComplement)]
        public int weaponType {
            get { return _weaponType; }
            set { _weaponType = value; }
        }

        [ProtoMember(61, IsRequired = true, Name = @"armorType", DataFormat = DataFormat.TwosComplement)]
        public int armorType {
            get { return _armorType; }
            set { _armorType = value; }
        }

        [ProtoMember(62, IsRequired = true, Name = @"crit", DataFormat = DataFormat.TwosComplement)]
        public long crit {
            get { return _crit; }
            set { _crit = value; }
        }

        [ProtoMember(63, IsRequired = true, Name = @"critDamage", DataFormat = DataFormat.TwosComplement)]
        public long critDamage {
            get { return _critDamage; }
            set { _critDamage = value; }
        }

        [ProtoMember(64, IsRequired = true, Name = @"critEffect", DataFormat = DataFormat.Default)]
        public string critEffect {
            get { return _critEffect; }
            set { _critEffect = value; }
        }

        [ProtoMember(65, IsRequired = true, Name = @"hitrate", DataFormat = DataFormat.TwosComplement)]
        public long hitrate {
            get { return _hitrate; }
            set { _hitrate = value; }
        }

        [ProtoMember(66, IsRequired = true, Name = @"miss", DataFormat = DataFormat.TwosComplement)]
        public long miss {
            get { return _miss; }
            set { _miss = value; }
        }

        [ProtoMember(68, IsRequired = true, Name = @"description", DataFormat = DataFormat.Default)]
        public string description {
            get { return _description; }
            set { _description = value; }
        }


        /// <summary>
        /// Holds fields whose tags this class does not declare, as kept by protobuf-net, so they
        /// can be written back out on serialization.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Explicit interface method; Extensible creates the extension object lazily, and only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }


        /// <summary>
        /// Another name for amType; amTypeEnum below exposes the same int cast to AmType.
        /// </summary>
        public int contactId => amType;

        /// <summary>
        /// Plain cast, so an amType with no matching AmType member still comes back as that number.
        /// </summary>
        public obneto.game.ls.AmType amTypeEnum => (obneto.game.ls.AmType) amType;

        /// <summary>
        /// True when num equals 10 (NumEnum.Baoposhou); isSinger and isCaptain test 11 and 0 the
        /// same way. A unit with num left at its default of 0 therefore reads as a captain.
        /// </summary>
        public bool isBomber => num == (int) NumEnum.Baoposhou;

        public bool isSinger => num == (int) NumEnum.Yinyouzhe;

        public bool isCaptain => num == (int) NumEnum.Captain;

        private bool _initAttackTrigger;
        private obneto.game.ls.AttackTrigger _attackTrigger;

        /// <summary>
        /// Picks the trigger once from num and caches it behind _initAttackTrigger. num 10 gives
        /// PrecedeMove, num 11 gives AfterStand, and every other value, captain included, gives
        /// Async. A later change to num does not change the cached result.
        /// </summary>
        public obneto.game.ls.AttackTrigger attackTrigger {
            get {
                if (!_initAttackTrigger) {
                    if (isBomber) {
                        _attackTrigger = obneto.game.ls.AttackTrigger.PrecedeMove;
                    }
                    else if (isSinger) {
                        _attackTrigger = obneto.game.ls.AttackTrigger.AfterStand;
                    }
                    else {
                        _attackTrigger = obneto.game.ls.AttackTrigger.Async;
                    }

                    _initAttackTrigger = true;
                }

                return _attackTrigger;
            }
        }

        private string _e_hunSpriteName;

        /// <summary>
        /// Builds "hun_" followed by num, e.g. num 10 gives "hun_10", and caches it; iconSpriteName
        /// builds the same text in its own cache.
        /// </summary>
        public string GetHunSpriteName() {
            if (_e_hunSpriteName == null) {
                _e_hunSpriteName = $"hun_{num}";
            }

            return _e_hunSpriteName;
        }

        /// <summary>
        /// Per-skin caches for GetName and GetPrefabPath. The skin is used as a dictionary key in
        /// GetName and in the skin branch of GetPrefabPath, so a null skin throws
        /// ArgumentNullException there.
        /// </summary>
        private Dictionary<IUnitSkin, string> _e_name = new Dictionary<IUnitSkin, string>();
        private Dictionary<IUnitSkin, AssetName> _e_prefabPath = new Dictionary<IUnitSkin, AssetName>();
        /// <summary>
        /// One shared path used whenever prefab is set, independent of the skin.
        /// </summary>
        private AssetName _e_prefabYeguaiPath;

        /// <summary>
        /// Concatenates "bing_", num and the skin's prefab, e.g. num 3 with skin prefab "_2" gives
        /// "bing_3_2", and an empty skin prefab gives "bing_3". The result is cached per skin, so a
        /// skin whose prefab changes later keeps its old name.
        /// </summary>
        public string GetName(IUnitSkin skin) {
            if (!_e_name.TryGetValue(skin, out var n)) {
                n = $"bing_{num}{skin.prefab}";
                _e_name[skin] = n;
            }

            return n;
        }

        /// <summary>
        /// Two sources for the asset. A unit with its own prefab always loads it from bundle
        /// "pifu/yeguai" and ignores skin. Otherwise the path uses the skin's bundle from
        /// IUnitSkin.GetBundleName and the same asset name that GetName builds.
        /// </summary>
        public AssetName GetPrefabPath(IUnitSkin skin) {
            // Null and empty prefab both fall through to the skin branch.
            if (!string.IsNullOrEmpty(prefab)) {
                if (_e_prefabYeguaiPath == null) {
                    _e_prefabYeguaiPath = new AssetName("pifu/yeguai", prefab);
                }

                return _e_prefabYeguaiPath;
            }
            else
            {
                // Cached separately from _e_name, though the asset name text is built the same
                // way.
                if (!_e_prefabPath.TryGetValue(skin, out var n)) {
                    n = new AssetName(skin.GetBundleName(), $"bing_{num}{skin.prefab}");
                    _e_prefabPath[skin] = n;
                }

                return n;
            }
        }
        
        private string _iconSpriteName;
        private AssetName _critEffectPath;


        /// <summary>
        /// Same "hun_" + num text as GetHunSpriteName, kept in a separate cache field.
        /// </summary>
        public string iconSpriteName {
            get {
                if (_iconSpriteName == null) {
                    _iconSpriteName = $"hun_{num}";
                }

                return _iconSpriteName;
            }
        }

        /// <summary>
        /// Asset in bundle "battle/particle" named by critEffect as it was at first read; later
        /// changes to critEffect are not seen.
        /// </summary>
        public AssetName critEffectPath {
            get {
                if (_critEffectPath == null) {
                    _critEffectPath = new AssetName("battle/particle", critEffect);
                }

                return _critEffectPath;
            }
        }

        private Vector3 _buffTopY;

        /// <summary>
        /// Vector with buffY, converted by ToFloat, in its z component and 0 in x and y.
        /// </summary>
        public Vector3 buffTopY {
            get {
                // A z of 0 stands for not yet computed, so when buffY converts to 0 the vector is
                // rebuilt on every read, with the same result.
                if (_buffTopY.z == 0) {
                    _buffTopY = new Vector3(0, 0, buffY.ToFloat());
                }

                return _buffTopY;
            }
        }

        public UnitType unitTypeEnum => (UnitType) unitType;

        /// <summary>
        /// Built anew on each read from the two stored components, not cached.
        /// </summary>
        public Vector2d bulletPoint => new Vector2d(bulletPointX, bulletPointY);

        /// <summary>
        /// Converts attackLength with ToFrame once. If ToFrame itself returns -1, the conversion
        /// repeats on each read, because -1 is the not-computed marker.
        /// </summary>
        public int attackLengthFrame {
            get {
                if (_attackLengthFrame == -1) {
                    _attackLengthFrame = attackLength.ToFrame();
                }

                return _attackLengthFrame;
            }
        }

        /// <summary>
        /// Same one-time conversion, applied to attackKeyFrame.
        /// </summary>
        public int attackKeyFrameFrame {
            get {
                if (_attackKeyFrameFrame == -1) {
                    _attackKeyFrameFrame = attackKeyFrame.ToFrame();
                }

                return _attackKeyFrameFrame;
            }
        }


        /// <summary>
        /// Level 1 returns base hp unchanged. For level n above 1 the result is hp times the
        /// ToFloat value of hpUpgrade raised to n-1, rounded. E.g. hp 100 with factor 1.1 at level
        /// 3: 100*1.1 = 110, one loop pass gives 121, returned as 121. Levels below 1 get exactly
        /// one factor because the loop does not run.
        /// </summary>
        public int GetLevelHp(int level) {
            if (level == 1) return hp;
            // The first factor is applied before the loop, so the loop adds level-2 more.
            var hps = hp * hpUpgrade.ToFloat();
            for (int i = 1; i < level - 1; i++) {
                hps *= hpUpgrade.ToFloat();
            }

            // Rounding happens only once at the end, so fractions from each step carry into the
            // next.
            return Mathf.RoundToInt(hps);
        }

        /// <summary>
        /// Same scheme as GetLevelHp with attack and attackUpgrade: level n gives attack times the
        /// factor to the power n-1, rounded; e.g. attack 20, factor 1.5, level 2 gives 30.
        /// </summary>
        public int GetLevelAtk(int level) {
            if (level == 1) return attack;
            var attacks = attack * attackUpgrade.ToFloat();
            for (int i = 1; i < level - 1; i++) {
                attacks *= attackUpgrade.ToFloat();
            }

            return Mathf.RoundToInt(attacks);
        }
    }
}
