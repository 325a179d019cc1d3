/*
 * Holds one AI configuration record as a protobuf-net message. It carries scalar tuning values
 * grouped by name prefix (find, move, eat, rest, seek, fight, formation, skill, escape, revive)
 * and string-id lists for kings, units, skins and find targets. Every scalar is marked required,
 * so it is written even when it holds its type default. GetSkillParam hands out one of three
 * five-value skill groups chosen by a skill's aiType, typeEnum reads type as AiType, and
 * GetKingList turns kingList ids into short ids through ProtoItemManager. Fields unknown to this
 * contract are kept in the extension object, so they survive a read followed by a write.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using obneto.game.tcp.pro;

namespace obneto.game.model
{
	/// <summary>
	/// The contract name fixes the message name, but each value is found on the wire by its tag
	/// number alone. Renumbering or reusing a tag breaks data that was already written.
	/// </summary>
	[Serializable, ProtoContract(Name=@"IAi")]
	public class IAi : IExtensible
	{
		private string _id;
		/// <summary>
		/// Tag 1. IsRequired makes protobuf-net emit the value on every write, even when it equals
		/// the type default.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
		public string id 
		{ 
			get{return _id;}
			set{_id = value;} 
		}
		private int _shortId;
		/// <summary>
		/// TwosComplement writes a plain varint. Small non-negative numbers stay short, but a
		/// negative value is sign-extended to 64 bits and takes ten bytes.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"shortId", DataFormat = DataFormat.TwosComplement)]
		public int shortId 
		{ 
			get{return _shortId;}
			set{_shortId = value;} 
		}
		private string _name;
		[ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
		public string name 
		{ 
			get{return _name;}
			set{_name = value;} 
		}
		private int _type;
		/// <summary>
		/// The tags are not contiguous. A reader that meets a tag this class does not declare
		/// stores it in the extension object instead of failing. The raw int kept here is what
		/// typeEnum casts.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
		public int type 
		{ 
			get{return _type;}
			set{_type = value;} 
		}
		private bool _isGuide;
		/// <summary>
		/// A bool uses the default format, a one-byte varint holding 0 or 1.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name=@"isGuide", DataFormat = DataFormat.Default)]
		public bool isGuide 
		{ 
			get{return _isGuide;}
			set{_isGuide = value;} 
		}
		private long _mustEatRange;
		/// <summary>
		/// Ranges, times and rates in this class are longs with the same varint encoding. They are
		/// stored exactly as read, with no unit conversion or bounds check applied here.
		/// </summary>
		[ProtoMember(7, IsRequired = true, Name=@"mustEatRange", DataFormat = DataFormat.TwosComplement)]
		public long mustEatRange 
		{ 
			get{return _mustEatRange;}
			set{_mustEatRange = value;} 
		}
		private long _configHunRange;
		[ProtoMember(9, IsRequired = true, Name=@"configHunRange", DataFormat = DataFormat.TwosComplement)]
		public long configHunRange 
		{ 
			get{return _configHunRange;}
			set{_configHunRange = value;} 
		}
		/// <summary>
		/// Repeated fields have only a getter over a readonly list. protobuf-net appends decoded
		/// items to this existing instance, so the list starts empty and is never null or replaced.
		/// Callers change its contents, not the reference.
		/// </summary>
		private readonly List<string> _findHunType = new List<string>();
		[ProtoMember(10, Name=@"findHunType", DataFormat = DataFormat.Default)]
		public List<string> findHunType
		{
			get { return _findHunType; }
		}

		private long _findHunRadius;
		[ProtoMember(11, IsRequired = true, Name=@"findHunRadius", DataFormat = DataFormat.TwosComplement)]
		public long findHunRadius 
		{ 
			get{return _findHunRadius;}
			set{_findHunRadius = value;} 
		}
		private long _findHunRefreshTime;
		[ProtoMember(12, IsRequired = true, Name=@"findHunRefreshTime", DataFormat = DataFormat.TwosComplement)]
		public long findHunRefreshTime 
		{ 
			get{return _findHunRefreshTime;}
			set{_findHunRefreshTime = value;} 
		}
		private long _findHunEmojiRate;
		[ProtoMember(13, IsRequired = true, Name=@"findHunEmojiRate", DataFormat = DataFormat.TwosComplement)]
		public long findHunEmojiRate 
		{ 
			get{return _findHunEmojiRate;}
			set{_findHunEmojiRate = value;} 
		}
		private long _moveRandomRange;
		[ProtoMember(14, IsRequired = true, Name=@"moveRandomRange", DataFormat = DataFormat.TwosComplement)]
		public long moveRandomRange 
		{ 
			get{return _moveRandomRange;}
			set{_moveRandomRange = value;} 
		}
		private long _moveRandomRefreshTimeMin;
		/// <summary>
		/// Min/Max pairs are two independent values. This class neither orders them nor checks them
		/// against each other, so consumers get exactly what was loaded.
		/// </summary>
		[ProtoMember(15, IsRequired = true, Name=@"moveRandomRefreshTimeMin", DataFormat = DataFormat.TwosComplement)]
		public long moveRandomRefreshTimeMin 
		{ 
			get{return _moveRandomRefreshTimeMin;}
			set{_moveRandomRefreshTimeMin = value;} 
		}
		private long _moveRandomRefreshTimeMax;
		[ProtoMember(16, IsRequired = true, Name=@"moveRandomRefreshTimeMax", DataFormat = DataFormat.TwosComplement)]
		public long moveRandomRefreshTimeMax 
		{ 
			get{return _moveRandomRefreshTimeMax;}
			set{_moveRandomRefreshTimeMax = value;} 
		}
		private long _eatInterval;
		[ProtoMember(17, IsRequired = true, Name=@"eatInterval", DataFormat = DataFormat.TwosComplement)]
		public long eatInterval 
		{ 
			get{return _eatInterval;}
			set{_eatInterval = value;} 
		}
		private int _restType;
		/// <summary>
		/// restType, restFormation and the skill policies are plain ints. Only type gets an enum
		/// accessor here; the policies are cast to AiSkillPolicy inside GetSkillParam.
		/// </summary>
		[ProtoMember(19, IsRequired = true, Name=@"restType", DataFormat = DataFormat.TwosComplement)]
		public int restType 
		{ 
			get{return _restType;}
			set{_restType = value;} 
		}
		private long _restTime;
		[ProtoMember(20, IsRequired = true, Name=@"restTime", DataFormat = DataFormat.TwosComplement)]
		public long restTime 
		{ 
			get{return _restTime;}
			set{_restTime = value;} 
		}
		private int _restFormation;
		[ProtoMember(21, IsRequired = true, Name=@"restFormation", DataFormat = DataFormat.TwosComplement)]
		public int restFormation 
		{ 
			get{return _restFormation;}
			set{_restFormation = value;} 
		}
		private int _seekNeedScore;
		/// <summary>
		/// The seekNeedScore and fightNeedScore thresholds are ints, while the score bounds next to
		/// them are longs. Widening one later changes its declared type but not its varint wire
		/// form for non-negative values.
		/// </summary>
		[ProtoMember(23, IsRequired = true, Name=@"seekNeedScore", DataFormat = DataFormat.TwosComplement)]
		public int seekNeedScore 
		{ 
			get{return _seekNeedScore;}
			set{_seekNeedScore = value;} 
		}
		private long _seekRange;
		[ProtoMember(24, IsRequired = true, Name=@"seekRange", DataFormat = DataFormat.TwosComplement)]
		public long seekRange 
		{ 
			get{return _seekRange;}
			set{_seekRange = value;} 
		}
		private long _seekScoreMin;
		[ProtoMember(25, IsRequired = true, Name=@"seekScoreMin", DataFormat = DataFormat.TwosComplement)]
		public long seekScoreMin 
		{ 
			get{return _seekScoreMin;}
			set{_seekScoreMin = value;} 
		}
		private long _seekScoreMax;
		[ProtoMember(26, IsRequired = true, Name=@"seekScoreMax", DataFormat = DataFormat.TwosComplement)]
		public long seekScoreMax 
		{ 
			get{return _seekScoreMax;}
			set{_seekScoreMax = value;} 
		}
		private long _seekRefreshTime;
		[ProtoMember(27, IsRequired = true, Name=@"seekRefreshTime", DataFormat = DataFormat.TwosComplement)]
		public long seekRefreshTime 
		{ 
			get{return _seekRefreshTime;}
			set{_seekRefreshTime = value;} 
		}
		private long _seekIntervalMin;
		[ProtoMember(28, IsRequired = true, Name=@"seekIntervalMin", DataFormat = DataFormat.TwosComplement)]
		public long seekIntervalMin 
		{ 
			get{return _seekIntervalMin;}
			set{_seekIntervalMin = value;} 
		}
		private long _seekIntervalMax;
		[ProtoMember(29, IsRequired = true, Name=@"seekIntervalMax", DataFormat = DataFormat.TwosComplement)]
		public long seekIntervalMax 
		{ 
			get{return _seekIntervalMax;}
			set{_seekIntervalMax = value;} 
		}
		private long _seekKingRate;
		[ProtoMember(30, IsRequired = true, Name=@"seekKingRate", DataFormat = DataFormat.TwosComplement)]
		public long seekKingRate 
		{ 
			get{return _seekKingRate;}
			set{_seekKingRate = value;} 
		}
		private long _meetRange;
		/// <summary>
		/// Fight settings occupy tags 32 to 44. Like every scalar here, each is emitted on every
		/// write because IsRequired is set.
		/// </summary>
		[ProtoMember(32, IsRequired = true, Name=@"meetRange", DataFormat = DataFormat.TwosComplement)]
		public long meetRange 
		{ 
			get{return _meetRange;}
			set{_meetRange = value;} 
		}
		private long _fightRefreshTime;
		[ProtoMember(33, IsRequired = true, Name=@"fightRefreshTime", DataFormat = DataFormat.TwosComplement)]
		public long fightRefreshTime 
		{ 
			get{return _fightRefreshTime;}
			set{_fightRefreshTime = value;} 
		}
		private long _focusKingRate;
		[ProtoMember(34, IsRequired = true, Name=@"focusKingRate", DataFormat = DataFormat.TwosComplement)]
		public long focusKingRate 
		{ 
			get{return _focusKingRate;}
			set{_focusKingRate = value;} 
		}
		private long _focusKingInterval;
		[ProtoMember(35, IsRequired = true, Name=@"focusKingInterval", DataFormat = DataFormat.TwosComplement)]
		public long focusKingInterval 
		{ 
			get{return _focusKingInterval;}
			set{_focusKingInterval = value;} 
		}
		private int _fightNeedScore;
		[ProtoMember(36, IsRequired = true, Name=@"fightNeedScore", DataFormat = DataFormat.TwosComplement)]
		public int fightNeedScore 
		{ 
			get{return _fightNeedScore;}
			set{_fightNeedScore = value;} 
		}
		private long _fightScoreMin;
		[ProtoMember(37, IsRequired = true, Name=@"fightScoreMin", DataFormat = DataFormat.TwosComplement)]
		public long fightScoreMin 
		{ 
			get{return _fightScoreMin;}
			set{_fightScoreMin = value;} 
		}
		private long _fightScoreMax;
		[ProtoMember(38, IsRequired = true, Name=@"fightScoreMax", DataFormat = DataFormat.TwosComplement)]
		public long fightScoreMax 
		{ 
			get{return _fightScoreMax;}
			set{_fightScoreMax = value;} 
		}
		private long _fightEmojiRate;
		[ProtoMember(39, IsRequired = true, Name=@"fightEmojiRate", DataFormat = DataFormat.TwosComplement)]
		public long fightEmojiRate 
		{ 
			get{return _fightEmojiRate;}
			set{_fightEmojiRate = value;} 
		}
		private long _killEmojiRate;
		[ProtoMember(40, IsRequired = true, Name=@"killEmojiRate", DataFormat = DataFormat.TwosComplement)]
		public long killEmojiRate 
		{ 
			get{return _killEmojiRate;}
			set{_killEmojiRate = value;} 
		}
		private long _fightTimeMin;
		[ProtoMember(41, IsRequired = true, Name=@"fightTimeMin", DataFormat = DataFormat.TwosComplement)]
		public long fightTimeMin 
		{ 
			get{return _fightTimeMin;}
			set{_fightTimeMin = value;} 
		}
		private long _fightTimeMax;
		[ProtoMember(42, IsRequired = true, Name=@"fightTimeMax", DataFormat = DataFormat.TwosComplement)]
		public long fightTimeMax 
		{ 
			get{return _fightTimeMax;}
			set{_fightTimeMax = value;} 
		}
		private long _fightIntervalMin;
		[ProtoMember(43, IsRequired = true, Name=@"fightIntervalMin", DataFormat = DataFormat.TwosComplement)]
		public long fightIntervalMin 
		{ 
			get{return _fightIntervalMin;}
			set{_fightIntervalMin = value;} 
		}
		private long _fightIntervalMax;
		[ProtoMember(44, IsRequired = true, Name=@"fightIntervalMax", DataFormat = DataFormat.TwosComplement)]
		public long fightIntervalMax 
		{ 
			get{return _fightIntervalMax;}
			set{_fightIntervalMax = value;} 
		}
		private long _formationRate;
		[ProtoMember(46, IsRequired = true, Name=@"formationRate", DataFormat = DataFormat.TwosComplement)]
		public long formationRate 
		{ 
			get{return _formationRate;}
			set{_formationRate = value;} 
		}
		/// <summary>
		/// Repeated longs are written unpacked, one tagged varint per element, because IsPacked is
		/// not set. Element order is kept across a round trip.
		/// </summary>
		private readonly List<long> _formationSelectRate = new List<long>();
		[ProtoMember(47, Name=@"formationSelectRate", DataFormat = DataFormat.TwosComplement)]
		public List<long> formationSelectRate
		{
			get { return _formationSelectRate; }
		}

		private long _formationIntervalMin;
		[ProtoMember(48, IsRequired = true, Name=@"formationIntervalMin", DataFormat = DataFormat.TwosComplement)]
		public long formationIntervalMin 
		{ 
			get{return _formationIntervalMin;}
			set{_formationIntervalMin = value;} 
		}
		private long _formationIntervalMax;
		[ProtoMember(49, IsRequired = true, Name=@"formationIntervalMax", DataFormat = DataFormat.TwosComplement)]
		public long formationIntervalMax 
		{ 
			get{return _formationIntervalMax;}
			set{_formationIntervalMax = value;} 
		}
		private long _formationHoldTimeMin;
		[ProtoMember(50, IsRequired = true, Name=@"formationHoldTimeMin", DataFormat = DataFormat.TwosComplement)]
		public long formationHoldTimeMin 
		{ 
			get{return _formationHoldTimeMin;}
			set{_formationHoldTimeMin = value;} 
		}
		private long _formationHoldTimeMax;
		[ProtoMember(51, IsRequired = true, Name=@"formationHoldTimeMax", DataFormat = DataFormat.TwosComplement)]
		public long formationHoldTimeMax 
		{ 
			get{return _formationHoldTimeMax;}
			set{_formationHoldTimeMax = value;} 
		}
		/// <summary>
		/// This is the first of the five assist values (policy, range, rate, interval, param) that
		/// GetSkillParam returns for AiSkillType.Assist. The attack and defend groups that follow
		/// use the same five-field layout.
		/// </summary>
		private int _assistSkillPolicy;
		[ProtoMember(53, IsRequired = true, Name=@"assistSkillPolicy", DataFormat = DataFormat.TwosComplement)]
		public int assistSkillPolicy 
		{ 
			get{return _assistSkillPolicy;}
			set{_assistSkillPolicy = value;} 
		}
		private long _assistSkillRange;
		[ProtoMember(54, IsRequired = true, Name=@"assistSkillRange", DataFormat = DataFormat.TwosComplement)]
		public long assistSkillRange 
		{ 
			get{return _assistSkillRange;}
			set{_assistSkillRange = value;} 
		}
		private long _assistSkillRate;
		[ProtoMember(55, IsRequired = true, Name=@"assistSkillRate", DataFormat = DataFormat.TwosComplement)]
		public long assistSkillRate 
		{ 
			get{return _assistSkillRate;}
			set{_assistSkillRate = value;} 
		}
		private long _assistSkillInterval;
		[ProtoMember(56, IsRequired = true, Name=@"assistSkillInterval", DataFormat = DataFormat.TwosComplement)]
		public long assistSkillInterval 
		{ 
			get{return _assistSkillInterval;}
			set{_assistSkillInterval = value;} 
		}
		private long _assistSkillParam;
		[ProtoMember(57, IsRequired = true, Name=@"assistSkillParam", DataFormat = DataFormat.TwosComplement)]
		public long assistSkillParam 
		{ 
			get{return _assistSkillParam;}
			set{_assistSkillParam = value;} 
		}
		/// <summary>
		/// The attack group, returned by GetSkillParam for AiSkillType.Attack.
		/// </summary>
		private int _attackSkillPolicy;
		[ProtoMember(58, IsRequired = true, Name=@"attackSkillPolicy", DataFormat = DataFormat.TwosComplement)]
		public int attackSkillPolicy 
		{ 
			get{return _attackSkillPolicy;}
			set{_attackSkillPolicy = value;} 
		}
		private long _attackSkillRange;
		[ProtoMember(59, IsRequired = true, Name=@"attackSkillRange", DataFormat = DataFormat.TwosComplement)]
		public long attackSkillRange 
		{ 
			get{return _attackSkillRange;}
			set{_attackSkillRange = value;} 
		}
		private long _attackSkillRate;
		[ProtoMember(60, IsRequired = true, Name=@"attackSkillRate", DataFormat = DataFormat.TwosComplement)]
		public long attackSkillRate 
		{ 
			get{return _attackSkillRate;}
			set{_attackSkillRate = value;} 
		}
		private long _attackSkillInterval;
		[ProtoMember(61, IsRequired = true, Name=@"attackSkillInterval", DataFormat = DataFormat.TwosComplement)]
		public long attackSkillInterval 
		{ 
			get{return _attackSkillInterval;}
			set{_attackSkillInterval = value;} 
		}
		private long _attackSkillParam;
		[ProtoMember(62, IsRequired = true, Name=@"attackSkillParam", DataFormat = DataFormat.TwosComplement)]
		public long attackSkillParam 
		{ 
			get{return _attackSkillParam;}
			set{_attackSkillParam = value;} 
		}
		/// <summary>
		/// The defend group. GetSkillParam returns these for AiSkillType.SaveLife, so the field
		/// prefix and the enum case name differ; keep them paired when editing either.
		/// </summary>
		private int _defendSkillPolicy;
		[ProtoMember(63, IsRequired = true, Name=@"defendSkillPolicy", DataFormat = DataFormat.TwosComplement)]
		public int defendSkillPolicy 
		{ 
			get{return _defendSkillPolicy;}
			set{_defendSkillPolicy = value;} 
		}
		private long _defendSkillRange;
		[ProtoMember(64, IsRequired = true, Name=@"defendSkillRange", DataFormat = DataFormat.TwosComplement)]
		public long defendSkillRange 
		{ 
			get{return _defendSkillRange;}
			set{_defendSkillRange = value;} 
		}
		private long _defendSkillRate;
		[ProtoMember(65, IsRequired = true, Name=@"defendSkillRate", DataFormat = DataFormat.TwosComplement)]
		public long defendSkillRate 
		{ 
			get{return _defendSkillRate;}
			set{_defendSkillRate = value;} 
		}
		private long _defendSkillInterval;
		[ProtoMember(66, IsRequired = true, Name=@"defendSkillInterval", DataFormat = DataFormat.TwosComplement)]
		public long defendSkillInterval 
		{ 
			get{return _defendSkillInterval;}
			set{_defendSkillInterval = value;} 
		}
		private long _defendSkillParam;
		[ProtoMember(67, IsRequired = true, Name=@"defendSkillParam", DataFormat = DataFormat.TwosComplement)]
		public long defendSkillParam 
		{ 
			get{return _defendSkillParam;}
			set{_defendSkillParam = value;} 
		}
		private long _escapeRange;
		/// <summary>
		/// Escape settings run from tag 69 to tag 82 and, like the rest, are only stored here.
		/// Whatever reads them decides how range, HP thresholds, angle and distances combine.
		/// </summary>
		[ProtoMember(69, IsRequired = true, Name=@"escapeRange", DataFormat = DataFormat.TwosComplement)]
		public long escapeRange 
		{ 
			get{return _escapeRange;}
			set{_escapeRange = value;} 
		}
		private long _escapeScoreMin;
		[ProtoMember(70, IsRequired = true, Name=@"escapeScoreMin", DataFormat = DataFormat.TwosComplement)]
		public long escapeScoreMin 
		{ 
			get{return _escapeScoreMin;}
			set{_escapeScoreMin = value;} 
		}
		private long _escapeScoreHpMin;
		[ProtoMember(71, IsRequired = true, Name=@"escapeScoreHpMin", DataFormat = DataFormat.TwosComplement)]
		public long escapeScoreHpMin 
		{ 
			get{return _escapeScoreHpMin;}
			set{_escapeScoreHpMin = value;} 
		}
		private long _escapeHpMin;
		[ProtoMember(72, IsRequired = true, Name=@"escapeHpMin", DataFormat = DataFormat.TwosComplement)]
		public long escapeHpMin 
		{ 
			get{return _escapeHpMin;}
			set{_escapeHpMin = value;} 
		}
		private long _escapeRate;
		[ProtoMember(73, IsRequired = true, Name=@"escapeRate", DataFormat = DataFormat.TwosComplement)]
		public long escapeRate 
		{ 
			get{return _escapeRate;}
			set{_escapeRate = value;} 
		}
		private long _escapeJudgeInterval;
		[ProtoMember(74, IsRequired = true, Name=@"escapeJudgeInterval", DataFormat = DataFormat.TwosComplement)]
		public long escapeJudgeInterval 
		{ 
			get{return _escapeJudgeInterval;}
			set{_escapeJudgeInterval = value;} 
		}
		private long _escapeRefreshTime;
		[ProtoMember(75, IsRequired = true, Name=@"escapeRefreshTime", DataFormat = DataFormat.TwosComplement)]
		public long escapeRefreshTime 
		{ 
			get{return _escapeRefreshTime;}
			set{_escapeRefreshTime = value;} 
		}
		private long _escapeEmojiRate;
		[ProtoMember(76, IsRequired = true, Name=@"escapeEmojiRate", DataFormat = DataFormat.TwosComplement)]
		public long escapeEmojiRate 
		{ 
			get{return _escapeEmojiRate;}
			set{_escapeEmojiRate = value;} 
		}
		private long _escapeAngle;
		[ProtoMember(77, IsRequired = true, Name=@"escapeAngle", DataFormat = DataFormat.TwosComplement)]
		public long escapeAngle 
		{ 
			get{return _escapeAngle;}
			set{_escapeAngle = value;} 
		}
		private long _escapeDistanceMin;
		[ProtoMember(78, IsRequired = true, Name=@"escapeDistanceMin", DataFormat = DataFormat.TwosComplement)]
		public long escapeDistanceMin 
		{ 
			get{return _escapeDistanceMin;}
			set{_escapeDistanceMin = value;} 
		}
		private long _escapeDistanceMax;
		[ProtoMember(79, IsRequired = true, Name=@"escapeDistanceMax", DataFormat = DataFormat.TwosComplement)]
		public long escapeDistanceMax 
		{ 
			get{return _escapeDistanceMax;}
			set{_escapeDistanceMax = value;} 
		}
		private long _escapeFogTimeMin;
		[ProtoMember(81, IsRequired = true, Name=@"escapeFogTimeMin", DataFormat = DataFormat.TwosComplement)]
		public long escapeFogTimeMin 
		{ 
			get{return _escapeFogTimeMin;}
			set{_escapeFogTimeMin = value;} 
		}
		private long _escapeFogTimeMax;
		[ProtoMember(82, IsRequired = true, Name=@"escapeFogTimeMax", DataFormat = DataFormat.TwosComplement)]
		public long escapeFogTimeMax 
		{ 
			get{return _escapeFogTimeMax;}
			set{_escapeFogTimeMax = value;} 
		}
		/// <summary>
		/// King ids are kept as strings. GetKingList resolves them into short ids, and entries that
		/// fail to resolve are dropped there, not here.
		/// </summary>
		private readonly List<string> _kingList = new List<string>();
		[ProtoMember(84, Name=@"kingList", DataFormat = DataFormat.Default)]
		public List<string> kingList
		{
			get { return _kingList; }
		}

		/// <summary>
		/// Unit ids are plain strings, with no lookup or de-duplication done in this class.
		/// </summary>
		private readonly List<string> _unitList = new List<string>();
		[ProtoMember(85, Name=@"unitList", DataFormat = DataFormat.Default)]
		public List<string> unitList
		{
			get { return _unitList; }
		}

		private long _reviveTimeMin;
		/// <summary>
		/// Revive and change settings close the scalar tags, up to tag 89.
		/// </summary>
		[ProtoMember(86, IsRequired = true, Name=@"reviveTimeMin", DataFormat = DataFormat.TwosComplement)]
		public long reviveTimeMin 
		{ 
			get{return _reviveTimeMin;}
			set{_reviveTimeMin = value;} 
		}
		private long _reviveTimeMax;
		[ProtoMember(87, IsRequired = true, Name=@"reviveTimeMax", DataFormat = DataFormat.TwosComplement)]
		public long reviveTimeMax 
		{ 
			get{return _reviveTimeMax;}
			set{_reviveTimeMax = value;} 
		}
		private long _changeKingRate;
		[ProtoMember(88, IsRequired = true, Name=@"changeKingRate", DataFormat = DataFormat.TwosComplement)]
		public long changeKingRate 
		{ 
			get{return _changeKingRate;}
			set{_changeKingRate = value;} 
		}
		private long _changeUnitRate;
		[ProtoMember(89, IsRequired = true, Name=@"changeUnitRate", DataFormat = DataFormat.TwosComplement)]
		public long changeUnitRate 
		{ 
			get{return _changeUnitRate;}
			set{_changeUnitRate = value;} 
		}
		/// <summary>
		/// Skin ids are plain strings, like unitList, stored in the order read.
		/// </summary>
		private readonly List<string> _skinList = new List<string>();
		[ProtoMember(90, Name=@"skinList", DataFormat = DataFormat.Default)]
		public List<string> skinList
		{
			get { return _skinList; }
		}

		/// <summary>
		/// This holds unknown fields. Extensible.GetExtensionObject creates it only when called
		/// with createIfMissing true, so a record read without unknown data can leave it null.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

		/// <summary>
		/// Fills the five out values from the assist, attack or defend group chosen by
		/// iSkill.aiType and returns true. For any other aiType it sets policy to AiSkillPolicy.Cd,
		/// the rest to 0, and returns false. For example, a skill whose aiType casts to SaveLife
		/// yields defendSkillPolicy, defendSkillRange, defendSkillRate, defendSkillInterval and
		/// defendSkillParam. A null iSkill throws a NullReferenceException at the switch.
		/// </summary>
		public bool GetSkillParam(ISkill iSkill, out AiSkillPolicy policy, out long range, out long rate, out long interval, out long param)
		{
			// The int is cast without validation, so an undefined number matches no case and falls
			// through to the fallback below.
			switch ((AiSkillType)iSkill.aiType)
			{
				case AiSkillType.Assist:
					policy = (AiSkillPolicy)assistSkillPolicy;
					range = assistSkillRange;
					rate = assistSkillRate;
					interval = assistSkillInterval;
					param = assistSkillParam;
					return true;
				case AiSkillType.Attack:
					policy = (AiSkillPolicy)attackSkillPolicy;
					range = attackSkillRange;
					rate = attackSkillRate;
					interval = attackSkillInterval;
					param = attackSkillParam;
					return true;
				case AiSkillType.SaveLife:
					policy = (AiSkillPolicy)defendSkillPolicy;
					range = defendSkillRange;
					rate = defendSkillRate;
					interval = defendSkillInterval;
					param = defendSkillParam;
					return true;
			}
			// C# requires every out parameter to be assigned on every path. This fallback gives
			// callers a defined zero result to go with false.
			policy = AiSkillPolicy.Cd;
			range = 0;
			rate = 0;
			interval = 0;
			param = 0;
			return false;
		}

		/// <summary>
		/// Exposes type as AiType. A C# enum cast accepts any int, so an unlisted number yields an
		/// unnamed AiType value rather than an error.
		/// </summary>
		public AiType typeEnum
		{
			get { return (AiType) type; }
		}

		/// <summary>
		/// Replaces the caller's list contents with the shortId of each king in kingList, in
		/// kingList order. It skips ids for which ProtoItemManager returns no IKing. For example,
		/// kingList ["k1","k2","k3"] with only k2 unresolved leaves list as [k1.shortId,
		/// k3.shortId]. Duplicate ids give duplicate short ids, an empty kingList leaves list
		/// empty, and a null list throws.
		/// </summary>
		public void GetKingList(List<int> list)
		{
			// Clearing first lets a caller reuse one list across calls without stale entries from
			// an earlier record.
			list.Clear();
			for (int i = 0; i < kingList.Count; i++)
			{
				IKing iKing = ProtoItemManager.getIItem<IKing>(kingList[i]);
				// Unresolved ids are skipped silently, so the output can be shorter than kingList.
				if(null == iKing)
					continue;
				list.Add(iKing.shortId);
			}
		}
	}
}
