/*
 * Describes one block type on a battle map as a protobuf-net message and also feeds it to buff
 * code through IBuffParams. Scalar and list fields come straight from the payload. Derived views
 * such as idHash, buffParams, the AssetName paths and spawnBlockListCache are computed from those
 * fields on first read and then kept, so the source fields must hold their final values before any
 * view is read. The buff view and the spawned-block view also need LSData and ProtoItemManager to
 * have their data loaded at that first read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.tcp.pro;
using obneto.game.ls;
namespace obneto.game.model {
	[Serializable]
	[ProtoContract(Name="IBlock")]
	public class IBlock : IExtensible, IBuffParams
	{
		private string _id;
		private int _shortId;
		private string _name;
		private int _type;
		private int _layer;
		private string _prefab;
		private bool _canCross;
		private int _triggerType;
		private string _triggerUnit;
		private long _openTime;
		private long _closeTime;
		private long _execInterval;
		private long _propTime;
		private long _propRange;
		private string _propEffect1;
		private string _propEffect2;
		private string _effectSound;
		private string _otherSound;
		private int _validTarget;
		private int _effect;
		private long _effectRate;
		private long _effectTime;
		private long _effectValue;
		private long _effectValue2;
		private string _skill;
		private long _cooldown;
		private string _deadNotice;
		private string _tip;
		private long _tipYOffset;
		private IExtension extensionObject;
		/// <summary>
		/// Cache for idHash; 0 means not yet computed.
		/// </summary>
		private int _hash;

		[ProtoMember(1, IsRequired = true, Name ="id", DataFormat = DataFormat.Default)]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		[ProtoMember(2, IsRequired = true, Name ="shortId", DataFormat = DataFormat.TwosComplement)]
		public int shortId
		{
			get { return _shortId; }
			set { _shortId = value; }
		}
		[ProtoMember(3, IsRequired = true, Name ="name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		[ProtoMember(5, IsRequired = true, Name ="type", DataFormat = DataFormat.TwosComplement)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		[ProtoMember(7, IsRequired = true, Name ="layer", DataFormat = DataFormat.TwosComplement)]
		public int layer
		{
			get { return _layer; }
			set { _layer = value; }
		}
		/// <summary>
		/// Repeated fields have no setter: protobuf-net appends decoded values to this list. It
		/// stays empty rather than null when the payload has none, and reading into an already
		/// filled instance adds to what is there.
		/// </summary>
		private readonly List<int> _activeRect = new List<int>();
		[ProtoMember (8, Name="activeRect", DataFormat = DataFormat.TwosComplement)]
		public List<int> activeRect { //触发区域定义
			get { return _activeRect; }
		}
		[ProtoMember(9, IsRequired = true, Name ="prefab", DataFormat = DataFormat.Default)]
		public string prefab
		{
			get { return _prefab; }
			set { _prefab = value; }
		}
		[ProtoMember(11, IsRequired = true, Name ="canCross", DataFormat = DataFormat.Default)]
		public bool canCross
		{
			get { return _canCross; }
			set { _canCross = value; }
		}
		private readonly List<int> _collideRect = new List<int>();
		[ProtoMember (12, Name="collideRect", DataFormat = DataFormat.TwosComplement)]
		public List<int> collideRect { //碰撞区域定义
			get { return _collideRect; }
		}
		[ProtoMember(13, IsRequired = true, Name ="triggerType", DataFormat = DataFormat.TwosComplement)]
		public int triggerType
		{
			get { return _triggerType; }
			set { _triggerType = value; }
		}
		[ProtoMember(14, IsRequired = true, Name ="triggerUnit", DataFormat = DataFormat.Default)]
		public string triggerUnit
		{
			get { return _triggerUnit; }
			set { _triggerUnit = value; }
		}
		private readonly List<string> _spawnBlockList = new List<string>();
		[ProtoMember(15, Name="spawnBlockList", DataFormat=DataFormat.Default)]
		public List<string> spawnBlockList
		{
			get { return _spawnBlockList; }
		}
		/// <summary>
		/// Kept apart from spawnBlockList; nothing in this class checks that the two lists have the
		/// same length.
		/// </summary>
		private readonly List<long> _spawnBlockRate = new List<long>();
		[ProtoMember(16, Name="spawnBlockRate", DataFormat = DataFormat.TwosComplement)]
		public List<long> spawnBlockRate
		{
			get { return _spawnBlockRate; }
		}
		[ProtoMember(17, IsRequired=true, Name = "openTime", DataFormat = DataFormat.TwosComplement)]
		public long openTime
		{
			get { return _openTime; }
			set { _openTime = value; }
		}
		[ProtoMember(18, IsRequired=true, Name = "closeTime", DataFormat = DataFormat.TwosComplement)]
		public long closeTime
		{
			get { return _closeTime; }
			set { _closeTime = value; }
		}
		[ProtoMember(19, IsRequired = true, Name = "execInterval", DataFormat = DataFormat.TwosComplement)]
		public long execInterval
		{
			get { return _execInterval; }
			set { _execInterval = value; }
		}
		[ProtoMember(20, IsRequired = true, Name = "propTime", DataFormat = DataFormat.TwosComplement)]
		public long propTime
		{
			get { return _propTime; }
			set { _propTime = value; }
		}
		[ProtoMember(21, IsRequired = true, Name="propRange", DataFormat = DataFormat.TwosComplement)]
		public long propRange
		{
			get { return _propRange; }
			set { _propRange = value; }
		}
		[ProtoMember(22, IsRequired = true, Name = "propEffect1", DataFormat = DataFormat.Default)]
		public string propEffect1
		{
			get { return _propEffect1; }
			set { _propEffect1 = value; }
		}
		[ProtoMember(23, IsRequired = true, Name = "propEffect2", DataFormat = DataFormat.Default)]
		public string propEffect2
		{
			get { return _propEffect2; }
			set { _propEffect2 = value; }
		}
		[ProtoMember(24, IsRequired = true, Name = "effectSound", DataFormat = DataFormat.Default)]
		public string effectSound
		{
			get { return _effectSound; }
			set { _effectSound = value; }
		}
		[ProtoMember(25, IsRequired = true, Name="otherSound", DataFormat = DataFormat.Default)]
		public string otherSound
		{
			get { return _otherSound; }
			set { _otherSound = value; }
		}
		[ProtoMember(26, IsRequired = true, Name = "validTarget", DataFormat = DataFormat.TwosComplement)]
		public int validTarget
		{
			get { return _validTarget; }
			set { _validTarget = value; }
		}
		[ProtoMember(27, IsRequired = true, Name = "effect", DataFormat = DataFormat.TwosComplement)]
		public int effect
		{
			get { return _effect; }
			set { _effect = value; }
		}
		[ProtoMember(28, IsRequired = true, Name = "effectRate", DataFormat = DataFormat.TwosComplement)]
		public long effectRate
		{
			get { return _effectRate; }
			set { _effectRate = value; }
		}
		[ProtoMember(29, IsRequired = true, Name = "effectTime", DataFormat = DataFormat.TwosComplement)]
		public long effectTime
		{
			get { return _effectTime; }
			set { _effectTime = value; }
		}
		[ProtoMember(30, IsRequired = true, Name = "effectValue", DataFormat = DataFormat.TwosComplement)]
		public long effectValue
		{
			get { return _effectValue; }
			set { _effectValue = value; }
		}
		[ProtoMember(31, IsRequired = true, Name = "effectValue2", DataFormat = DataFormat.TwosComplement)]
		public long effectValue2
		{
			get { return _effectValue2; }
			set { _effectValue2 = value; }
		}
		[ProtoMember(32, IsRequired = true, Name = "skill", DataFormat = DataFormat.Default)]
		public string skill
		{
			get { return _skill; }
			set { _skill = value; }
		}
		[ProtoMember(33, IsRequired = true, Name = "cooldown", DataFormat = DataFormat.TwosComplement)]
		public long cooldown
		{
			get { return _cooldown; }
			set { _cooldown = value; }
		}
		[ProtoMember(34, IsRequired = true, Name = "deadNotice", DataFormat = DataFormat.Default)]
		public string deadNotice
		{
			get { return _deadNotice; }
			set { _deadNotice = value; }
		}
		[ProtoMember(35, IsRequired = true, Name = "tip", DataFormat = DataFormat.Default)]
		public string tip
		{
			get { return _tip; }
			set { _tip = value; }
		}
		[ProtoMember(36, IsRequired = true, Name = "tipYOffset", DataFormat = DataFormat.TwosComplement)]
		public long tipYOffset
		{
			get { return _tipYOffset; }
			set { _tipYOffset = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}

		#region IBuffParams 接口
		/// <summary>
		/// Computes id.GetHashCode() once and caches it, using 0 as the not-yet-computed marker; an
		/// id whose hash really is 0 is rehashed on every read, with the same result. A null id
		/// throws here, and a change to id after a nonzero hash is cached is not reflected. String
		/// hash codes are not guaranteed to match across processes or runtimes, so this value suits
		/// in-memory lookups only.
		/// </summary>
		public int idHash {
			get {
				if (_hash == 0) 
					_hash = id.GetHashCode();
				return _hash;
			}
		}
		
		/// <summary>
		/// Exposes the raw validTarget integer unchanged, so it and validTargetEnum always agree.
		/// </summary>
		public int contactMask {
			get{ return validTarget; }
		}
		
		/// <summary>
		/// A plain enum cast: a validTarget with no matching ValidTarget member passes through as
		/// an unnamed value instead of failing. typeEnum and enumTriggerType cast the same way.
		/// </summary>
		public ValidTarget validTargetEnum {
			get { return (ValidTarget) validTarget; }
		}

		public TriggerType enumTriggerType {
			get { return (TriggerType)this.triggerType; }
		}

		/// <summary>
		/// Looks the buff up in LSData by the effect index on every call, with no caching and no
		/// HasBuff check first, unlike buffParams.
		/// </summary>
		public IBuff GetIBuff() {
			return LSData.GetIBuffFromIndex(effect);
		}

		List<BuffParam> _e_buffParams;
		/// <summary>
		/// Builds a list with at most one entry. When LSData.HasBuff(effect) is true, it adds a
		/// BuffParam whose type comes from the looked-up buff, with duration, value and value2
		/// taken from effectTime, effectValue and effectValue2, and every upgrade term 0. For
		/// example, effect 4 with effectTime 3000 and effectValue 20 gives one entry with duration
		/// 3000 and value 20. When HasBuff is false the list is empty, not null. The result is
		/// cached, so later changes to these fields or to LSData are not seen.
		/// </summary>
		public List<BuffParam> buffParams {
			get {
				if (_e_buffParams == null) {
					// Sets the list capacity to 0 or 1, using the same HasBuff check that is
					// repeated below.
					int count = 0;
					if (LSData.HasBuff(effect)) 
						count ++;
					
					_e_buffParams = new List<BuffParam>(count);
					if (LSData.HasBuff(effect)) {
						IBuff iBuff = LSData.GetIBuffFromIndex(effect);
						_e_buffParams.Add( new BuffParam {
							type = (BuffType) iBuff.buffType,
							iBuff = iBuff,
							duration = effectTime,
							durationUpgrade = 0,
							value = effectValue,
							valueUpgrade = 0,
							value2 = effectValue2,
							value2Upgrade = 0
						});
					}
				}
				return _e_buffParams ;
			}
		}
		#endregion

		/// <summary>
		/// Pairs effectSound with the battle/sound prefix. A null or empty name yields null and is
		/// checked again on each read, while a built AssetName is kept even if effectSound changes
		/// later. The trigger sound, prefab and particle paths below follow the same pattern with
		/// their own prefixes.
		/// </summary>
		AssetName _e_effectSoundAssetName;
		public AssetName effectSoundAssetName {
			get {
				if (_e_effectSoundAssetName == null && !string.IsNullOrEmpty(effectSound)) {
					_e_effectSoundAssetName = new AssetName("battle/sound", effectSound);
				}
				return _e_effectSoundAssetName;
			}
		}

		/// <summary>
		/// Built from otherSound.
		/// </summary>
		AssetName _e_triggerSoundAssetName;
		public AssetName triggerSoundAssetName {
			get {
				if (_e_triggerSoundAssetName == null && !string.IsNullOrEmpty(otherSound)) {
					_e_triggerSoundAssetName = new AssetName("battle/sound", otherSound);
				}
				return _e_triggerSoundAssetName;
			}
		}

		/// <summary>
		/// Excluded from .NET serialization of this [Serializable] class and not a ProtoMember, so
		/// a copy rebuilds it on first read.
		/// </summary>
		[NonSerialized]
		List<IBlock> _spawnBlockListCache;
		/// <summary>
		/// Resolves each id in spawnBlockList through ProtoItemManager.getIItem&lt;IBlock&gt; on
		/// first read and skips any id that resolves to null, so positions can shift. For ids a, b,
		/// c where b is unknown, the cache holds [A, C], and index 1 no longer matches
		/// spawnBlockRate[1]. Because the result is kept, reading it before the block items are
		/// loaded leaves those entries out for good.
		/// </summary>
		public List<IBlock> spawnBlockListCache {
			get {
				if (_spawnBlockListCache == null) {
					_spawnBlockListCache = new List<IBlock>(spawnBlockList.Count);
					for (int i = 0; i < spawnBlockList.Count; i++) {
						IBlock iBlock = ProtoItemManager.getIItem<IBlock>(spawnBlockList[i]);
						if (iBlock != null)
							_spawnBlockListCache.Add(iBlock);
					}
				}
				return _spawnBlockListCache;
			}
		}

		public IBlockType typeEnum {
			get { return (IBlockType) type; }
		}

		AssetName _prefabPath;
		public AssetName prefabPath {
			get {
				if (_prefabPath == null && !string.IsNullOrEmpty(prefab)) {
					_prefabPath = new AssetName("battle/ls", prefab);
				}
				return _prefabPath;
			}
		}

		AssetName _propEffect1Path;
		public AssetName propEffect1Path {
			get {
				if (_propEffect1Path == null && !string.IsNullOrEmpty(propEffect1)) {
					_propEffect1Path = new AssetName("battle/particle", propEffect1);
				}
				return _propEffect1Path;
			}
		}

		AssetName _propEffect2Path;
		public AssetName propEffect2Path {
			get {
				if (_propEffect2Path == null && !string.IsNullOrEmpty(propEffect2)) {
					_propEffect2Path = new AssetName("battle/particle", propEffect2);
				}
				return _propEffect2Path;
			}
		}
	}
}
