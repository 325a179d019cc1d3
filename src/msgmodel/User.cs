/*
 * Protobuf player record built for partial updates. Each scalar sits behind a nullable field or
 * string reference that the public setter fills. protobuf-net calls the matching ShouldSerialize
 * method to skip unset members, so a message carries only the fields that were assigned. Getters
 * fall back to the type's default, so reading cannot tell an absent field from a zero. Collections
 * start as empty lists and have no such check.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    // 标量字段只在设过时才序列化, 以便服务器推送部分 User 做 Merge
    [ProtoContract]
    public class User
    {
        /// <summary>
        /// Null means never assigned. Deserializing assigns only the members present in the
        /// message, so reading into an existing User leaves the other fields as they were.
        /// </summary>
        private ulong? _player_guid;
        /// <summary>
        /// Returns 0 when unset. Assigning 0 still marks the field as set.
        /// </summary>
        [ProtoMember(1)] public ulong player_guid { get => _player_guid ?? default; set => _player_guid = value; }
        /// <summary>
        /// protobuf-net finds this method by the name ShouldSerialize plus the member name, so
        /// renaming the property without renaming this method loses the check.
        /// </summary>
        private bool ShouldSerializeplayer_guid() => _player_guid != null;
        /// <summary>
        /// Reference-typed members need no nullable wrapper, because null already means unset. The
        /// getter then returns null, not an empty string.
        /// </summary>
        private string _name;
        [ProtoMember(2)] public string name { get => _name; set => _name = value; }
        private bool ShouldSerializename() => _name != null;
        private string _header;
        [ProtoMember(3)] public string header { get => _header; set => _header = value; }
        private bool ShouldSerializeheader() => _header != null;
        /// <summary>
        /// Presence is tracked per field, so sex and each counter below can be sent or updated on
        /// its own.
        /// </summary>
        private int? _sex;
        [ProtoMember(4)] public int sex { get => _sex ?? default; set => _sex = value; }
        private bool ShouldSerializesex() => _sex != null;
        private string _description;
        [ProtoMember(5)] public string description { get => _description; set => _description = value; }
        private bool ShouldSerializedescription() => _description != null;
        /// <summary>
        /// When unset, this reads as default(GMLanguageType), the enum's zero value.
        /// </summary>
        private GMLanguageType? _lang;
        [ProtoMember(6)] public GMLanguageType lang { get => _lang ?? default; set => _lang = value; }
        private bool ShouldSerializelang() => _lang != null;
        /// <summary>
        /// ladderId and ladderStar are tracked separately, as are the group pair. A message may
        /// carry one of a pair without the other, so readers should not assume both arrived.
        /// </summary>
        private int? _ladderId;
        [ProtoMember(7)] public int ladderId { get => _ladderId ?? default; set => _ladderId = value; }
        private bool ShouldSerializeladderId() => _ladderId != null;
        private int? _ladderStar;
        [ProtoMember(8)] public int ladderStar { get => _ladderStar ?? default; set => _ladderStar = value; }
        private bool ShouldSerializeladderStar() => _ladderStar != null;
        private int? _groupLadderId;
        [ProtoMember(9)] public int groupLadderId { get => _groupLadderId ?? default; set => _groupLadderId = value; }
        private bool ShouldSerializegroupLadderId() => _groupLadderId != null;
        private int? _groupLadderStar;
        [ProtoMember(10)] public int groupLadderStar { get => _groupLadderStar ?? default; set => _groupLadderStar = value; }
        private bool ShouldSerializegroupLadderStar() => _groupLadderStar != null;
        private int? _guideVar;
        [ProtoMember(11)] public int guideVar { get => _guideVar ?? default; set => _guideVar = value; }
        private bool ShouldSerializeguideVar() => _guideVar != null;
        /// <summary>
        /// Money fields follow the same rule: a message holding only gold sets only _gold when it
        /// is read into an existing User.
        /// </summary>
        private int? _gold;
        [ProtoMember(12)] public int gold { get => _gold ?? default; set => _gold = value; }
        private bool ShouldSerializegold() => _gold != null;
        private int? _diamond;
        [ProtoMember(13)] public int diamond { get => _diamond ?? default; set => _diamond = value; }
        private bool ShouldSerializediamond() => _diamond != null;
        private int? _cup;
        [ProtoMember(14)] public int cup { get => _cup ?? default; set => _cup = value; }
        private bool ShouldSerializecup() => _cup != null;
        private int? _likesNum;
        [ProtoMember(15)] public int likesNum { get => _likesNum ?? default; set => _likesNum = value; }
        private bool ShouldSerializelikesNum() => _likesNum != null;
        private int? _fansNum;
        [ProtoMember(16)] public int fansNum { get => _fansNum ?? default; set => _fansNum = value; }
        private bool ShouldSerializefansNum() => _fansNum != null;
        private int? _followsNum;
        [ProtoMember(17)] public int followsNum { get => _followsNum ?? default; set => _followsNum = value; }
        private bool ShouldSerializefollowsNum() => _followsNum != null;
        private int? _pvpTimes;
        [ProtoMember(18)] public int pvpTimes { get => _pvpTimes ?? default; set => _pvpTimes = value; }
        private bool ShouldSerializepvpTimes() => _pvpTimes != null;
        private int? _pvpWins;
        [ProtoMember(19)] public int pvpWins { get => _pvpWins ?? default; set => _pvpWins = value; }
        private bool ShouldSerializepvpWins() => _pvpWins != null;
        private int? _pvpChampions;
        [ProtoMember(20)] public int pvpChampions { get => _pvpChampions ?? default; set => _pvpChampions = value; }
        private bool ShouldSerializepvpChampions() => _pvpChampions != null;
        private int? _pvpKilledUsers;
        [ProtoMember(21)] public int pvpKilledUsers { get => _pvpKilledUsers ?? default; set => _pvpKilledUsers = value; }
        private bool ShouldSerializepvpKilledUsers() => _pvpKilledUsers != null;
        private int? _pvpAccPoints;
        [ProtoMember(22)] public int pvpAccPoints { get => _pvpAccPoints ?? default; set => _pvpAccPoints = value; }
        private bool ShouldSerializepvpAccPoints() => _pvpAccPoints != null;
        private int? _maxPvpStraightNum;
        [ProtoMember(23)] public int maxPvpStraightNum { get => _maxPvpStraightNum ?? default; set => _maxPvpStraightNum = value; }
        private bool ShouldSerializemaxPvpStraightNum() => _maxPvpStraightNum != null;
        private int? _maxPvpKilledUsers;
        [ProtoMember(24)] public int maxPvpKilledUsers { get => _maxPvpKilledUsers ?? default; set => _maxPvpKilledUsers = value; }
        private bool ShouldSerializemaxPvpKilledUsers() => _maxPvpKilledUsers != null;
        private int? _maxPvpPoints;
        [ProtoMember(25)] public int maxPvpPoints { get => _maxPvpPoints ?? default; set => _maxPvpPoints = value; }
        private bool ShouldSerializemaxPvpPoints() => _maxPvpPoints != null;
        private int? _survivalModeTimes;
        [ProtoMember(26)] public int survivalModeTimes { get => _survivalModeTimes ?? default; set => _survivalModeTimes = value; }
        private bool ShouldSerializesurvivalModeTimes() => _survivalModeTimes != null;
        private int? _eatChickenTimes;
        [ProtoMember(27)] public int eatChickenTimes { get => _eatChickenTimes ?? default; set => _eatChickenTimes = value; }
        private bool ShouldSerializeeatChickenTimes() => _eatChickenTimes != null;
        private int? _usualSoldierId;
        [ProtoMember(28)] public int usualSoldierId { get => _usualSoldierId ?? default; set => _usualSoldierId = value; }
        private bool ShouldSerializeusualSoldierId() => _usualSoldierId != null;
        private int? _skinId;
        [ProtoMember(29)] public int skinId { get => _skinId ?? default; set => _skinId = value; }
        private bool ShouldSerializeskinId() => _skinId != null;
        private int? _curBatConfigIndex;
        [ProtoMember(30)] public int curBatConfigIndex { get => _curBatConfigIndex ?? default; set => _curBatConfigIndex = value; }
        private bool ShouldSerializecurBatConfigIndex() => _curBatConfigIndex != null;
        /// <summary>
        /// This is a long, unlike the int counters around it. When unset it reads as 0.
        /// </summary>
        private long? _boxCDTime;
        [ProtoMember(31)] public long boxCDTime { get => _boxCDTime ?? default; set => _boxCDTime = value; }
        private bool ShouldSerializeboxCDTime() => _boxCDTime != null;
        /// <summary>
        /// This is the last scalar with a presence check; the members after it are lists.
        /// </summary>
        private string _position;
        [ProtoMember(32)] public string position { get => _position; set => _position = value; }
        private bool ShouldSerializeposition() => _position != null;
        /// <summary>
        /// The lists are initialized, so they are never null on a fresh instance. When protobuf-net
        /// reads into an existing User, it appends incoming items to these lists instead of
        /// replacing them.
        /// </summary>
        [ProtoMember(33)] public List<BatConfig> config { get; set; } = new List<BatConfig>();
        [ProtoMember(34)] public List<King> kings { get; set; } = new List<King>();
        [ProtoMember(35)] public List<Soldier> soldiers { get; set; } = new List<Soldier>();
        [ProtoMember(36)] public List<UnitSkin> unitSkins { get; set; } = new List<UnitSkin>();
        [ProtoMember(37)] public List<Phiz> phizs { get; set; } = new List<Phiz>();
        [ProtoMember(38)] public List<Item> items { get; set; } = new List<Item>();
        [ProtoMember(39)] public List<Task> tasks { get; set; } = new List<Task>();
        [ProtoMember(40)] public List<Friend> friends { get; set; } = new List<Friend>();
        [ProtoMember(41)] public List<Mail> mails { get; set; } = new List<Mail>();
        /// <summary>
        /// seasons and groupSeasons share an element type and are told apart only by field numbers
        /// 42 and 43.
        /// </summary>
        [ProtoMember(42)] public List<HistorySeason> seasons { get; set; } = new List<HistorySeason>();
        [ProtoMember(43)] public List<HistorySeason> groupSeasons { get; set; } = new List<HistorySeason>();
    }
}
