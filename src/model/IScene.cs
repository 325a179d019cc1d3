/*
 * Holds one scene's configuration as a protobuf-net message: each ProtoMember tag gives a property
 * its wire field number, and the serializer reads and writes the private backing fields through
 * the public properties. Strings are length-prefixed, ints and longs are varints in two's
 * complement, and bools are single varints. The three List properties have no setter, so
 * deserialization adds items to the lists created with the object. The three computed properties
 * at the end carry no ProtoMember, so they are never serialized; they turn raw values into an
 * AssetName and two enums for callers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model {
	/// <summary>
	/// The contract name is what protobuf-net uses when it generates a schema; binary data carries
	/// only tag numbers, never this name or the member names.
	/// </summary>
	[ProtoContract(Name = @"IScene")]
	[global::System.Serializable]
	public class IScene : global::ProtoBuf.IExtensible {
		private string _id;
		/// <summary>
		/// IsRequired = true, set on every scalar member here, makes protobuf-net write the field
		/// even when it holds the type default, such as 0 or false, instead of leaving it out.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id {
			get { return _id; }
			set { _id = value; }
		}
		private int _shortId;
		/// <summary>
		/// TwosComplement writes the int as a plain varint: 300 takes two bytes, while any negative
		/// value, such as -1, is sign-extended to 64 bits and takes ten bytes.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = @"shortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int shortId {
			get { return _shortId; }
			set { _shortId = value; }
		}
		private string _name;
		/// <summary>
		/// name, like the other strings here, is written as a length prefix followed by UTF-8
		/// bytes; because of IsRequired, an empty string still writes its tag and a zero length.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name {
			get { return _name; }
			set { _name = value; }
		}
		private string _icon;
		[ProtoMember(4, IsRequired = true, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string icon {
			get { return _icon; }
			set { _icon = value; }
		}
		private int _openLadder;
		/// <summary>
		/// Tags jump from 4 to 6 here and from 6 to 8 below; tags are what identify fields on the
		/// wire, so renumbering a member makes data written under the old number decode into the
		/// wrong property.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = @"openLadder", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int openLadder {
			get { return _openLadder; }
			set { _openLadder = value; }
		}
		private int _type;
		/// <summary>
		/// The raw int is the serialized form; typeEnum at the end of the class casts it to
		/// ISceneType on every read.
		/// </summary>
		[ProtoMember(8, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int type {
			get { return _type; }
			set { _type = value; }
		}
		private string _bundle;
		[ProtoMember(9, IsRequired = true, Name = @"bundle", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string bundle {
			get { return _bundle; }
			set { _bundle = value; }
		}
		private string _prefab;
		[ProtoMember(10, IsRequired = true, Name = @"prefab", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string prefab {
			get { return _prefab; }
			set { _prefab = value; }
		}
		private string _mapView;
		[ProtoMember(11, IsRequired = true, Name = @"mapView", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string mapView {
			get { return _mapView; }
			set { _mapView = value; }
		}
		private long _mapWidth;
		/// <summary>
		/// mapWidth and mapHeight are longs, so each is a varint of up to ten bytes and can hold
		/// values beyond the int range.
		/// </summary>
		[ProtoMember(12, IsRequired = true, Name = @"mapWidth", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long mapWidth {
			get { return _mapWidth; }
			set { _mapWidth = value; }
		}
		private long _mapHeight;
		[ProtoMember(13, IsRequired = true, Name = @"mapHeight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long mapHeight {
			get { return _mapHeight; }
			set { _mapHeight = value; }
		}
		private long _aiLeftEdgeX;
		/// <summary>
		/// The four ai edge values are independent fields; nothing in this class checks that
		/// aiLeftEdgeX is below aiRightEdgeX or orders aiTopEdgeY against aiDownEdgeY, so any
		/// ordering depends on the data.
		/// </summary>
		[ProtoMember(14, IsRequired = true, Name = @"aiLeftEdgeX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long aiLeftEdgeX {
			get { return _aiLeftEdgeX; }
			set { _aiLeftEdgeX = value; }
		}
		private long _aiRightEdgeX;
		[ProtoMember(15, IsRequired = true, Name = @"aiRightEdgeX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long aiRightEdgeX {
			get { return _aiRightEdgeX; }
			set { _aiRightEdgeX = value; }
		}
		private long _aiTopEdgeY;
		[ProtoMember(16, IsRequired = true, Name = @"aiTopEdgeY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long aiTopEdgeY {
			get { return _aiTopEdgeY; }
			set { _aiTopEdgeY = value; }
		}
		private long _aiDownEdgeY;
		[ProtoMember(17, IsRequired = true, Name = @"aiDownEdgeY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long aiDownEdgeY {
			get { return _aiDownEdgeY; }
			set { _aiDownEdgeY = value; }
		}
		private int _playerMax;
		[ProtoMember(18, IsRequired = true, Name = @"playerMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int playerMax {
			get { return _playerMax; }
			set { _playerMax = value; }
		}
		private int _soulMaxCount;
		[ProtoMember(19, IsRequired = true, Name = @"soulMaxCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int soulMaxCount {
			get { return _soulMaxCount; }
			set { _soulMaxCount = value; }
		}
		private bool _isSpawnSoul;
		/// <summary>
		/// Bools are written as a varint of 0 or 1, and because of IsRequired a false value is
		/// still present in the output.
		/// </summary>
		[ProtoMember(20, IsRequired = true, Name = @"isSpawnSoul", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isSpawnSoul {
			get { return _isSpawnSoul; }
			set { _isSpawnSoul = value; }
		}
		private bool _isUnitRecovery;
		[ProtoMember(21, IsRequired = true, Name = @"isUnitRecovery", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isUnitRecovery {
			get { return _isUnitRecovery; }
			set { _isUnitRecovery = value; }
		}
		private bool _isUnitLevelup;
		[ProtoMember(22, IsRequired = true, Name = @"isUnitLevelup", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isUnitLevelup {
			get { return _isUnitLevelup; }
			set { _isUnitLevelup = value; }
		}
		private int _soulScoreAdd;
		[ProtoMember(23, IsRequired = true, Name = @"soulScoreAdd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int soulScoreAdd {
			get { return _soulScoreAdd; }
			set { _soulScoreAdd = value; }
		}
		private int _unitMax;
		[ProtoMember(24, IsRequired = true, Name = @"unitMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int unitMax {
			get { return _unitMax; }
			set { _unitMax = value; }
		}
		private int _limitUnitTypeCount;
		[ProtoMember(25, IsRequired = true, Name = @"limitUnitTypeCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int limitUnitTypeCount {
			get { return _limitUnitTypeCount; }
			set { _limitUnitTypeCount = value; }
		}
		/// <summary>
		/// The list is created once with the object and exposed without a setter; protobuf-net
		/// fills repeated field 26 by adding to it, and an empty list writes no entries for that
		/// tag, which is why this member has no IsRequired.
		/// </summary>
		private readonly List<string> _selectUnitList = new List<string>();
		[ProtoMember(26, Name = @"selectUnitList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> selectUnitList {
			get { return _selectUnitList; }
		}
		private long _dropRate;
		/// <summary>
		/// dropRate is a long while the other rate fields below are ints; both use the same varint
		/// wire type, so the width matters only for the range it can hold.
		/// </summary>
		[ProtoMember(27, IsRequired = true, Name = @"dropRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long dropRate {
			get { return _dropRate; }
			set { _dropRate = value; }
		}
		private int _deathAddScoreType;
		[ProtoMember(28, IsRequired = true, Name = @"deathAddScoreType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int deathAddScoreType {
			get { return _deathAddScoreType; }
			set { _deathAddScoreType = value; }
		}
		private int _captainBirthingTime;
		[ProtoMember(29, IsRequired = true, Name = @"captainBirthingTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int captainBirthingTime {
			get { return _captainBirthingTime; }
			set { _captainBirthingTime = value; }
		}
		private bool _isShowKing;
		[ProtoMember(30, IsRequired = true, Name = @"isShowKing", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isShowKing {
			get { return _isShowKing; }
			set { _isShowKing = value; }
		}
		private int _showFirstEffectScoreMin;
		[ProtoMember(31, IsRequired = true, Name = @"showFirstEffectScoreMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int showFirstEffectScoreMin {
			get { return _showFirstEffectScoreMin; }
			set { _showFirstEffectScoreMin = value; }
		}
		private bool _isShowBox;
		[ProtoMember(32, IsRequired = true, Name = @"isShowBox", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isShowBox {
			get { return _isShowBox; }
			set { _isShowBox = value; }
		}
		/// <summary>
		/// noticeTime and noticeContent are separate repeated fields; nothing in this class
		/// requires the two lists to have equal counts.
		/// </summary>
		private readonly List<int> _noticeTime = new List<int>();
		/// <summary>
		/// The member is not marked as packed, so each int item is written as its own tag 33 entry
		/// followed by its varint.
		/// </summary>
		[ProtoMember(33, Name = @"noticeTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> noticeTime {
			get { return _noticeTime; }
		}
		private readonly List<string> _noticeContent = new List<string>();
		[ProtoMember(34, Name = @"noticeContent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<string> noticeContent {
			get { return _noticeContent; }
		}
		private int _leftTimeAllSpeedUp;
		[ProtoMember(35, IsRequired = true, Name = @"leftTimeAllSpeedUp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int leftTimeAllSpeedUp {
			get { return _leftTimeAllSpeedUp; }
			set { _leftTimeAllSpeedUp = value; }
		}
		private long _valueSpeedUp;
		[ProtoMember(36, IsRequired = true, Name = @"valueSpeedUp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long valueSpeedUp {
			get { return _valueSpeedUp; }
			set { _valueSpeedUp = value; }
		}
		private int _battleTime;
		[ProtoMember(37, IsRequired = true, Name = @"battleTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int battleTime {
			get { return _battleTime; }
			set { _battleTime = value; }
		}
		private int _openTime;
		[ProtoMember(38, IsRequired = true, Name = @"openTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int openTime {
			get { return _openTime; }
			set { _openTime = value; }
		}
		private bool _isHaveFog;
		[ProtoMember(39, IsRequired = true, Name = @"isHaveFog", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool isHaveFog {
			get { return _isHaveFog; }
			set { _isHaveFog = value; }
		}
		/// <summary>
		/// The fog bounds follow the ai edge pattern: four separate long fields with no check
		/// between left and right or between top and down, then independent move and speed-up
		/// values.
		/// </summary>
		private long _fogLeftX;
		[ProtoMember(40, IsRequired = true, Name = @"fogLeftX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogLeftX {
			get { return _fogLeftX; }
			set { _fogLeftX = value; }
		}
		private long _fogRightX;
		[ProtoMember(41, IsRequired = true, Name = @"fogRightX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogRightX {
			get { return _fogRightX; }
			set { _fogRightX = value; }
		}
		private long _fogTopY;
		[ProtoMember(42, IsRequired = true, Name = @"fogTopY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogTopY {
			get { return _fogTopY; }
			set { _fogTopY = value; }
		}
		private long _fogDownY;
		[ProtoMember(43, IsRequired = true, Name = @"fogDownY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogDownY {
			get { return _fogDownY; }
			set { _fogDownY = value; }
		}
		private long _fogMoveX;
		[ProtoMember(44, IsRequired = true, Name = @"fogMoveX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogMoveX {
			get { return _fogMoveX; }
			set { _fogMoveX = value; }
		}
		private long _fogMoveY;
		[ProtoMember(45, IsRequired = true, Name = @"fogMoveY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogMoveY {
			get { return _fogMoveY; }
			set { _fogMoveY = value; }
		}
		private long _fogSpeedUpTime;
		[ProtoMember(46, IsRequired = true, Name = @"fogSpeedUpTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogSpeedUpTime {
			get { return _fogSpeedUpTime; }
			set { _fogSpeedUpTime = value; }
		}
		private long _fogSpeedUpX;
		[ProtoMember(47, IsRequired = true, Name = @"fogSpeedUpX", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogSpeedUpX {
			get { return _fogSpeedUpX; }
			set { _fogSpeedUpX = value; }
		}
		private long _fogSpeedUpY;
		[ProtoMember(48, IsRequired = true, Name = @"fogSpeedUpY", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogSpeedUpY {
			get { return _fogSpeedUpY; }
			set { _fogSpeedUpY = value; }
		}
		private long _fogDamage;
		[ProtoMember(49, IsRequired = true, Name = @"fogDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogDamage {
			get { return _fogDamage; }
			set { _fogDamage = value; }
		}
		private long _fogDamageP;
		[ProtoMember(50, IsRequired = true, Name = @"fogDamageP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long fogDamageP {
			get { return _fogDamageP; }
			set { _fogDamageP = value; }
		}
		private int _createAiRate;
		/// <summary>
		/// Tag 51 is not used between fogDamageP and createAiRate; later gaps appear at 62, 65 and
		/// 70, and each of those numbers must stay unused by other members for earlier data to
		/// decode the same way.
		/// </summary>
		[ProtoMember(52, IsRequired = true, Name = @"createAiRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int createAiRate {
			get { return _createAiRate; }
			set { _createAiRate = value; }
		}
		private int _easyAiRate;
		[ProtoMember(53, IsRequired = true, Name = @"easyAiRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int easyAiRate {
			get { return _easyAiRate; }
			set { _easyAiRate = value; }
		}
		private int _easyAiLevelMin;
		/// <summary>
		/// Each difficulty has a rate and a min/max level pair; nothing in this class checks min
		/// against max for easy, normal or hard.
		/// </summary>
		[ProtoMember(54, IsRequired = true, Name = @"easyAiLevelMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int easyAiLevelMin {
			get { return _easyAiLevelMin; }
			set { _easyAiLevelMin = value; }
		}
		private int _easyAiLevelMax;
		[ProtoMember(55, IsRequired = true, Name = @"easyAiLevelMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int easyAiLevelMax {
			get { return _easyAiLevelMax; }
			set { _easyAiLevelMax = value; }
		}
		private int _normalAiRate;
		[ProtoMember(56, IsRequired = true, Name = @"normalAiRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int normalAiRate {
			get { return _normalAiRate; }
			set { _normalAiRate = value; }
		}
		private int _normalAiLevelMin;
		[ProtoMember(57, IsRequired = true, Name = @"normalAiLevelMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int normalAiLevelMin {
			get { return _normalAiLevelMin; }
			set { _normalAiLevelMin = value; }
		}
		private int _normalAiLevelMax;
		[ProtoMember(58, IsRequired = true, Name = @"normalAiLevelMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int normalAiLevelMax {
			get { return _normalAiLevelMax; }
			set { _normalAiLevelMax = value; }
		}
		private int _hardAiRate;
		[ProtoMember(59, IsRequired = true, Name = @"hardAiRate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int hardAiRate {
			get { return _hardAiRate; }
			set { _hardAiRate = value; }
		}
		private int _hardAiLevelMin;
		[ProtoMember(60, IsRequired = true, Name = @"hardAiLevelMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int hardAiLevelMin {
			get { return _hardAiLevelMin; }
			set { _hardAiLevelMin = value; }
		}
		private int _hardAiLevelMax;
		[ProtoMember(61, IsRequired = true, Name = @"hardAiLevelMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int hardAiLevelMax {
			get { return _hardAiLevelMax; }
			set { _hardAiLevelMax = value; }
		}
		private int _winType;
		/// <summary>
		/// winTypeEnum reads this value as a WinType; winParam next to it is a plain int with no
		/// link to winType inside this class.
		/// </summary>
		[ProtoMember(63, IsRequired = true, Name = @"winType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int winType {
			get { return _winType; }
			set { _winType = value; }
		}
		private int _winParam;
		[ProtoMember(64, IsRequired = true, Name = @"winParam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int winParam {
			get { return _winParam; }
			set { _winParam = value; }
		}
		private int _rewardType;
		[ProtoMember(66, IsRequired = true, Name = @"rewardType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rewardType {
			get { return _rewardType; }
			set { _rewardType = value; }
		}
		private int _rewardMin;
		[ProtoMember(67, IsRequired = true, Name = @"rewardMin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rewardMin {
			get { return _rewardMin; }
			set { _rewardMin = value; }
		}
		private int _rewardMax;
		[ProtoMember(68, IsRequired = true, Name = @"rewardMax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rewardMax {
			get { return _rewardMax; }
			set { _rewardMax = value; }
		}
		private string _rewardItem;
		[ProtoMember(69, IsRequired = true, Name = @"rewardItem", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string rewardItem {
			get { return _rewardItem; }
			set { _rewardItem = value; }
		}
		private string _description;
		[ProtoMember(71, IsRequired = true, Name = @"description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string description {
			get { return _description; }
			set { _description = value; }
		}
		/// <summary>
		/// Holds fields read from the wire whose tags match no member above, so they can be written
		/// back out; it stays null until protobuf-net asks for it with createIfMissing set to true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Explicit interface implementation, so the method is reachable only through an
		/// IExtensible reference; passing the field by ref lets the helper store a newly created
		/// extension in it.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		/// <summary>
		/// Cache for prefabPath; nothing resets it, so once prefabPath has been read, later changes
		/// to bundle or prefab are not reflected in it.
		/// </summary>
		private AssetName _prefabPath;
		/// <summary>
		/// Built on first read from bundle and prefab, then returned from the cache on every later
		/// read.
		/// </summary>
		public AssetName prefabPath {
			get {
				if (_prefabPath == null) {
					// For example, bundle "forest" and prefab "Map01" give
					// AssetName("scenes/forest", "Map01"); a null bundle concatenates as empty,
					// giving "scenes/".
					_prefabPath = new AssetName("scenes/" + bundle, prefab);
				}
				return _prefabPath;
			}
		}

		public WinType winTypeEnum {
			// A C# cast from int to an enum never throws: a winType with no matching WinType
			// member comes back as an unnamed enum value, so callers switching on it need a
			// default case.
			get { return (WinType)winType; }
		}

		public ISceneType typeEnum {
			// Same unchecked cast as winTypeEnum, applied to type.
			get { return (ISceneType)type; }
		}
	}
}
