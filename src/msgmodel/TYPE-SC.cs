/*
 * Defines protobuf-net message contracts for share rewards, reward display, red-bag pickup,
 * purchases, box opening, charge and box-store notices, task state and task-reward claims. Every
 * message class here except Task implements IProtoObject, which gives it a fixed numeric id, a
 * ProtoType tag, a type name and a cached System.Type. Optional fields are kept in nullable or
 * reference backing fields. Their getters substitute a default, the XxxSpecified pair reports and
 * toggles presence, and ShouldSerializeXxx lets protobuf-net skip absent fields, so an unset field
 * and one set to its default differ on the wire. Required fields use plain fields and are always
 * written. Each class keeps an extension object so that unknown fields read from the wire are kept
 * with the instance.
 */
#pragma warning disable CS1591, CS0612, CS3021
#region Designer generated code

using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using msgmodel;

namespace msgmodel
{
    /// <summary>
    /// Share-reward message with two optional int fields. A receiver can tell a missing value from
    /// an explicit zero through the Specified properties.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCShareReward")]
    public class SCShareReward : global::ProtoBuf.IExtensible, IProtoObject
    {
        /// <summary>
        /// Null means field 1 was neither received nor assigned. The public getter hides this by
        /// returning 0.
        /// </summary>
        private int? _todayAward;
        private int? _allAward;
        /// <summary>
        /// Holds fields not declared in this contract. It stays null until GetExtensionObject is
        /// asked to create it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        
        public SCShareReward() { }
      
        /// <summary>
        /// TwosComplement writes the int as a plain varint, so a negative value takes ten bytes on
        /// the wire while small positive values take one or two.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"todayAward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int todayAward
        {
            // An absent value and a received 0 both read as 0 here; check todayAwardSpecified when
            // the difference matters.
            get { return _todayAward ?? default(int); }
            set { _todayAward = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool todayAwardSpecified
        {
            get { return _todayAward != null; }
            // The setter acts only when the requested state differs from the current one. On a
            // fresh object, setting true stores this.todayAward, which is 0, so 0 is then
            // serialized. Setting false while it holds 7 stores null, and the getter then returns
            // 0. Setting true while it holds 7 changes nothing.
            set { if (value == (_todayAward == null)) _todayAward = value ? this.todayAward : (int?)null; }
        }
        /// <summary>
        /// protobuf-net finds this method by its ShouldSerialize-plus-member-name convention, and
        /// false makes it omit field 1. Renaming the property without renaming this method breaks
        /// that link.
        /// </summary>
        private bool ShouldSerializetodayAward() { return todayAwardSpecified; }
        /// <summary>
        /// Clears the field back to null through the Specified setter, so the next serialization
        /// omits it.
        /// </summary>
        public void ResettodayAward() { todayAwardSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"allAward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int allAward
        {
            get { return _allAward ?? default(int); }
            set { _allAward = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool allAwardSpecified
        {
            get { return _allAward != null; }
            // Same presence rules as todayAwardSpecified, applied to field 2.
            set { if (value == (_allAward == null)) _allAward = value ? this.allAward : (int?)null; }
        }
        private bool ShouldSerializeallAward() { return allAwardSpecified; }
        public void ResetallAward() { allAwardSpecified = false; }
        /// <summary>
        /// Explicit IExtensible implementation. The field is passed by ref so the helper can create
        /// and store the extension object on first use when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 3288936099u; }
        /// <summary>
        /// The same ProtoType value is returned by every SC-prefixed message in this file.
        /// </summary>
        public ProtoType p_protoType { get => ProtoType.SC; }
        public string p_typeName { get => "SCShareReward"; }
        /// <summary>
        /// Returns the shared static field rather than calling GetType. Assigning p_cacheType would
        /// change what every instance reports.
        /// </summary>
        public Type p_type { get => p_cacheType; }
        /// <summary>
        /// Set once during type initialization to the exact class, never a subclass.
        /// </summary>
        public static Type p_cacheType = typeof(SCShareReward);
    }
  
    /// <summary>
    /// Single-field request. player_guid is required, so it has no presence tracking and is always
    /// written.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSShowReward")]
    public class CSShowReward : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ulong _player_guid;
        private global::ProtoBuf.IExtension extensionObject;

        public CSShowReward() { }
      
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 3737763998u; }
        public ProtoType p_protoType { get => ProtoType.CS; }
        public string p_typeName { get => "CSShowReward"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(CSShowReward);
    }
  
    /// <summary>
    /// Reply carrying only a required ResponseCode.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCShowReward")]
    public class SCShowReward : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ResponseCode _code;
        private global::ProtoBuf.IExtension extensionObject;

        public SCShowReward() { }
      
        /// <summary>
        /// The enum is written as its numeric varint value. If code is never assigned, the numeric
        /// 0 of ResponseCode is sent.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 2506330265u; }
        public ProtoType p_protoType { get => ProtoType.SC; }
        public string p_typeName { get => "SCShowReward"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(SCShowReward);
    }
  
    /// <summary>
    /// Unlike CSShowReward, player_guid is optional here and may be left out of the message
    /// entirely.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSReqPickUpRedBag")]
    public class CSReqPickUpRedBag : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ulong? _player_guid;
        private global::ProtoBuf.IExtension extensionObject;

        public CSReqPickUpRedBag() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            // Reads as 0 when field 1 was not present.
            get { return _player_guid ?? default(ulong); }
            set { _player_guid = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool player_guidSpecified
        {
            get { return _player_guid != null; }
            // Same toggle rule as the other Specified setters. Turning presence on while absent
            // stores 0.
            set { if (value == (_player_guid == null)) _player_guid = value ? this.player_guid : (ulong?)null; }
        }
        private bool ShouldSerializeplayer_guid() { return player_guidSpecified; }
        public void Resetplayer_guid() { player_guidSpecified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 2769410699u; }
        public ProtoType p_protoType { get => ProtoType.CS; }
        public string p_typeName { get => "CSReqPickUpRedBag"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(CSReqPickUpRedBag);
    }
  
    /// <summary>
    /// Red-bag reply with an optional result code and two optional strings.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCReqPickUpRedBag")]
    public class SCReqPickUpRedBag : global::ProtoBuf.IExtensible, IProtoObject
    {
        /// <summary>
        /// Null means no code was received or set.
        /// </summary>
        private ResponseCode? _code;
        private string _serial_id;
        private string _md5_sign;
        private global::ProtoBuf.IExtension extensionObject;

        public SCReqPickUpRedBag() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ResponseCode code
        {
            // An absent code reads as ResponseCode.fail rather than the enum's numeric zero. A
            // reply without field 1 therefore reports fail.
            get { return _code ?? ResponseCode.fail; }
            set { _code = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool codeSpecified
        {
            get { return _code != null; }
            // Turning presence on while absent stores fail through the getter, so fail is then
            // written explicitly.
            set { if (value == (_code == null)) _code = value ? this.code : (ResponseCode?)null; }
        }
        private bool ShouldSerializecode() { return codeSpecified; }
        public void Resetcode() { codeSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"serial_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string serial_id
        {
            // Reads as an empty string when absent. Assigning null stores null directly, which
            // also makes serial_idSpecified false.
            get { return _serial_id ?? ""; }
            set { _serial_id = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool serial_idSpecified
        {
            get { return _serial_id != null; }
            // For strings, setting true while absent stores "" through the getter, so an empty
            // string is then serialized.
            set { if (value == (_serial_id == null)) _serial_id = value ? this.serial_id : (string)null; }
        }
        private bool ShouldSerializeserial_id() { return serial_idSpecified; }
        public void Resetserial_id() { serial_idSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"md5_sign", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string md5_sign
        {
            // The value is only stored and returned; nothing in this class computes or compares
            // it.
            get { return _md5_sign ?? ""; }
            set { _md5_sign = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool md5_signSpecified
        {
            get { return _md5_sign != null; }
            set { if (value == (_md5_sign == null)) _md5_sign = value ? this.md5_sign : (string)null; }
        }
        private bool ShouldSerializemd5_sign() { return md5_signSpecified; }
        public void Resetmd5_sign() { md5_signSpecified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 1823746737u; }
        public ProtoType p_protoType { get => ProtoType.SC; }
        public string p_typeName { get => "SCReqPickUpRedBag"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(SCReqPickUpRedBag);
    }
  
    /// <summary>
    /// Purchase request with four required fields and an optional quantity.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSBuy")]
    public class CSBuy : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ulong _player_guid;
        /// <summary>
        /// CSBuy.Type is the nested enum declared below, not System.Type.
        /// </summary>
        private CSBuy.Type _type;
        private int _buyId;
        private ShoppingType _moneyType;
        /// <summary>
        /// Optional. num reads 0 and is omitted from the wire until assigned.
        /// </summary>
        private int? _num;
        private global::ProtoBuf.IExtension extensionObject;

        public CSBuy() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
  
        /// <summary>
        /// Required, so it is always written. An unassigned type goes out as 0, which is skin.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public CSBuy.Type type
        {
            get { return _type; }
            set { _type = value; }
        }
  
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"buyId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int buyId
        {
            get { return _buyId; }
            set { _buyId = value; }
        }
  
        /// <summary>
        /// Required enum field, written as its numeric value.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"moneyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ShoppingType moneyType
        {
            get { return _moneyType; }
            set { _moneyType = value; }
        }
  
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int num
        {
            // A missing quantity reads as 0; use numSpecified to tell it from an explicit 0.
            get { return _num ?? default(int); }
            set { _num = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool numSpecified
        {
            get { return _num != null; }
            // Same toggle rule as the other Specified setters. Enabling presence on an absent num
            // stores 0.
            set { if (value == (_num == null)) _num = value ? this.num : (int?)null; }
        }
        private bool ShouldSerializenum() { return numSpecified; }
        public void Resetnum() { numSpecified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Because this nested enum is named Type, the unqualified name Type inside CSBuy means the
        /// enum. That is why p_type and p_cacheType spell out System.Type. Each ProtoEnum Value
        /// equals its C# value, so wire numbers match the enum numbers.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"Type")]
        public enum Type {
            /// <summary>
            /// skin is 0, the default for the type field.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = @"skin", Value = 0)]
            skin = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"emoji", Value = 1)]
            emoji = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"king", Value = 2)]
            king = 2,
            [global::ProtoBuf.ProtoEnum(Name = @"Soldier", Value = 3)]
            Soldier = 3
        }

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 3681575836u; }
        public ProtoType p_protoType { get => ProtoType.CS; }
        public string p_typeName { get => "CSBuy"; }
        /// <summary>
        /// Must stay qualified as System.Type; plain Type would resolve to the nested enum and fail
        /// to compile.
        /// </summary>
        public System.Type p_type { get => p_cacheType; }
        public static System.Type p_cacheType = typeof(CSBuy);
    }
  
    /// <summary>
    /// Purchase reply holding only a required ResponseCode.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCBuy")]
    public class SCBuy : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ResponseCode _code;
        private global::ProtoBuf.IExtension extensionObject;

        public SCBuy() { }
      
        /// <summary>
        /// Always written, even when it holds the enum's numeric zero.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 2271328492u; }
        public ProtoType p_protoType { get => ProtoType.SC; }
        public string p_typeName { get => "SCBuy"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(SCBuy);
    }
  
    /// <summary>
    /// Box-list open request. Both fields are required and written even when 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSOpenBoxlist")]
    public class CSOpenBoxlist : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ulong _player_guid;
        private int _boxlistId;
        private global::ProtoBuf.IExtension extensionObject;

        public CSOpenBoxlist() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid; }
            set { _player_guid = value; }
        }
  
        /// <summary>
        /// Required int id, sent as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"boxlistId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int boxlistId
        {
            get { return _boxlistId; }
            set { _boxlistId = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 2515598688u; }
        public ProtoType p_protoType { get => ProtoType.CS; }
        public string p_typeName { get => "CSOpenBoxlist"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(CSOpenBoxlist);
    }
  
    /// <summary>
    /// Box-list open reply with a required code and a repeated list of Reward entries.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"SCOpenBoxlist")]
    public class SCOpenBoxlist : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ResponseCode _code;
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The list is created with the object and the field is readonly, so callers fill it with
        /// Add rather than replacing it. When protobuf-net merges into an existing instance,
        /// decoded entries are appended to any already present.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Reward> _boxRewardList = new global::System.Collections.Generic.List<Reward>();

        public SCOpenBoxlist() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"code", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
  
        /// <summary>
        /// Repeated field 2, not packed. Each Reward is written as its own field-2 entry, and an
        /// empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"boxRewardList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<Reward> boxRewardList
        {
            // Getter only; protobuf-net and callers both work through the same list instance.
            get { return _boxRewardList; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 544031094u; }
        public ProtoType p_protoType { get => ProtoType.SC; }
        public string p_typeName { get => "SCOpenBoxlist"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(SCOpenBoxlist);
    }
  
    /// <summary>
    /// Charge notice with two optional int fields; either may be missing.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DSCPlayerCharge")]
    public class DSCPlayerCharge : global::ProtoBuf.IExtensible, IProtoObject
    {
        private int? _productId;
        private int? _productCount;
        private global::ProtoBuf.IExtension extensionObject;

        public DSCPlayerCharge() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"productId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int productId
        {
            // Reads 0 when productId was not present.
            get { return _productId ?? default(int); }
            set { _productId = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool productIdSpecified
        {
            get { return _productId != null; }
            // Same toggle rule as the other Specified setters; presence only changes when the
            // requested state differs.
            set { if (value == (_productId == null)) _productId = value ? this.productId : (int?)null; }
        }
        private bool ShouldSerializeproductId() { return productIdSpecified; }
        public void ResetproductId() { productIdSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"productCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int productCount
        {
            // Reads 0 when productCount was not present.
            get { return _productCount ?? default(int); }
            set { _productCount = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool productCountSpecified
        {
            get { return _productCount != null; }
            set { if (value == (_productCount == null)) _productCount = value ? this.productCount : (int?)null; }
        }
        private bool ShouldSerializeproductCount() { return productCountSpecified; }
        public void ResetproductCount() { productCountSpecified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 35565968u; }
        public ProtoType p_protoType { get => ProtoType.DSC; }
        public string p_typeName { get => "DSCPlayerCharge"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(DSCPlayerCharge);
    }
  
    /// <summary>
    /// Box-store notice with an optional int and three optional string ids in fields 2 to 4.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"DSCStoreBoxes")]
    public class DSCStoreBoxes : global::ProtoBuf.IExtensible, IProtoObject
    {
        /// <summary>
        /// Null means sendType was not received or set; the getter then returns 0.
        /// </summary>
        private int? _sendType;
        private string _boxListId1;
        private string _boxListId2;
        private string _boxListId3;
        private global::ProtoBuf.IExtension extensionObject;

        public DSCStoreBoxes() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"sendType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int sendType
        {
            get { return _sendType ?? default(int); }
            set { _sendType = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool sendTypeSpecified
        {
            get { return _sendType != null; }
            set { if (value == (_sendType == null)) _sendType = value ? this.sendType : (int?)null; }
        }
        private bool ShouldSerializesendType() { return sendTypeSpecified; }
        public void ResetsendType() { sendTypeSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"boxListId1", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string boxListId1
        {
            // Reads "" when absent. Assigning null clears presence, so the field is not
            // serialized.
            get { return _boxListId1 ?? ""; }
            set { _boxListId1 = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool boxListId1Specified
        {
            get { return _boxListId1 != null; }
            // Setting true while absent stores "", which is then written as an empty string.
            set { if (value == (_boxListId1 == null)) _boxListId1 = value ? this.boxListId1 : (string)null; }
        }
        private bool ShouldSerializeboxListId1() { return boxListId1Specified; }
        public void ResetboxListId1() { boxListId1Specified = false; }
  
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"boxListId2", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string boxListId2
        {
            // Same rules as boxListId1, for field 3.
            get { return _boxListId2 ?? ""; }
            set { _boxListId2 = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool boxListId2Specified
        {
            get { return _boxListId2 != null; }
            set { if (value == (_boxListId2 == null)) _boxListId2 = value ? this.boxListId2 : (string)null; }
        }
        private bool ShouldSerializeboxListId2() { return boxListId2Specified; }
        public void ResetboxListId2() { boxListId2Specified = false; }
  
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"boxListId3", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string boxListId3
        {
            // Same rules as boxListId1, for field 4.
            get { return _boxListId3 ?? ""; }
            set { _boxListId3 = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool boxListId3Specified
        {
            get { return _boxListId3 != null; }
            set { if (value == (_boxListId3 == null)) _boxListId3 = value ? this.boxListId3 : (string)null; }
        }
        private bool ShouldSerializeboxListId3() { return boxListId3Specified; }
        public void ResetboxListId3() { boxListId3Specified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 2949649090u; }
        public ProtoType p_protoType { get => ProtoType.DSC; }
        public string p_typeName { get => "DSCStoreBoxes"; }
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(DSCStoreBoxes);
    }
  
    /// <summary>
    /// Task record derived from TaskOrDaily. uid is required; itemId, stat and value are optional.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Task")]
    public class Task : TaskOrDaily, global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required id, always written even when 0.
        /// </summary>
        private ulong _uid;
        private int? _itemId;
        private Task.TaskStat? _stat;
        private int? _value;
        private global::ProtoBuf.IExtension extensionObject;
        public Task() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong uid
        {
            get { return _uid; }
            set { _uid = value; }
        }
  
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"itemId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int itemId
        {
            // Reads 0 when itemId is absent.
            get { return _itemId ?? default(int); }
            set { _itemId = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool itemIdSpecified
        {
            get { return _itemId != null; }
            set { if (value == (_itemId == null)) _itemId = value ? this.itemId : (int?)null; }
        }
        private bool ShouldSerializeitemId() { return itemIdSpecified; }
        public void ResetitemId() { itemIdSpecified = false; }
  
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"stat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public Task.TaskStat stat
        {
            // An absent stat reads as Active, which is also TaskStat's zero value.
            get { return _stat ?? Task.TaskStat.Active; }
            set { _stat = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool statSpecified
        {
            get { return _stat != null; }
            // Enabling presence on an absent stat stores Active, so Active is then serialized.
            set { if (value == (_stat == null)) _stat = value ? this.stat : (Task.TaskStat?)null; }
        }
        private bool ShouldSerializestat() { return statSpecified; }
        public void Resetstat() { statSpecified = false; }
  
        /// <summary>
        /// This property is named value. Inside its setter the keyword value still means the
        /// incoming argument, so the assignment stores what the caller passed.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int value
        {
            get { return _value ?? default(int); }
            set { _value = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool valueSpecified
        {
            get { return _value != null; }
            // Here value is the bool argument, while this.value is the int property. On an absent
            // field, setting true stores 0.
            set { if (value == (_value == null)) _value = value ? this.value : (int?)null; }
        }
        private bool ShouldSerializevalue() { return valueSpecified; }
        public void Resetvalue() { valueSpecified = false; }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        /// <summary>
        /// Both overrides read through the property getters. An absent stat yields Active and an
        /// absent value yields 0.
        /// </summary>
        public override Task.TaskStat GetStat() {return stat;}
        public override int GetValue() {return value;}

        /// <summary>
        /// Wire numbers match the C# values: Active 0, Complete 1, ReceiveReward 2.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = @"TaskStat")]
        public enum TaskStat {
            [global::ProtoBuf.ProtoEnum(Name = @"Active", Value = 0)]
            Active = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"Complete", Value = 1)]
            Complete = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"ReceiveReward", Value = 2)]
            ReceiveReward = 2
        }
    }

    /// <summary>
    /// Task-reward claim request with an optional player_guid and a required taskUid.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSReceiveTaskReward")]
    public class CSReceiveTaskReward : global::ProtoBuf.IExtensible, IProtoObject
    {
        private ulong? _player_guid;
        /// <summary>
        /// Plain field for a required value; it is written even when 0.
        /// </summary>
        private ulong _taskUid;
        private global::ProtoBuf.IExtension extensionObject;

        public CSReceiveTaskReward() { }
      
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"player_guid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong player_guid
        {
            get { return _player_guid ?? default(ulong); }
            set { _player_guid = value; }
        }
        [global::System.ComponentModel.Browsable(false)]
        public bool player_guidSpecified
        {
            get { return _player_guid != null; }
            set { if (value == (_player_guid == null)) _player_guid = value ? this.player_guid : (ulong?)null; }
        }
        private bool ShouldSerializeplayer_guid() { return player_guidSpecified; }
        public void Resetplayer_guid() { player_guidSpecified = false; }
  
        /// <summary>
        /// Required. Compare with Task.uid, which has the same ulong type.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"taskUid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public ulong taskUid
        {
            get { return _taskUid; }
            set { _taskUid = value; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// IProToObject
        /// </summary>
        public uint p_msgId { get => 392042075u; }
        public ProtoType p_protoType { get => ProtoType.CS; }
        public string p_typeName { get => "CSReceiveTaskReward"; }
        /// <summary>
        /// Returns the shared static type, as in the other message classes.
        /// </summary>
        public Type p_type { get => p_cacheType; }
        public static Type p_cacheType = typeof(CSReceiveTaskReward);
    }
}
#endregion
