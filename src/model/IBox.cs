/*
 * Carries one box definition as a protobuf-net message, with plain get/set properties over private
 * fields and no checks or derived values. Most members are integers: single amounts such as coin,
 * diamond and medal, several min/max pairs, and four count/min/max triples. The strings hold the
 * id, name, icon, one item reference and a description. Every member is IsRequired, so
 * protobuf-net writes it even at its default, and undeclared fields from a payload are kept in the
 * extension object.
 */
using System;
using ProtoBuf;
namespace obneto.game.model {
	[global::ProtoBuf.ProtoContract(Name="IBox")]
	[global::System.Serializable]
	public class IBox : global::ProtoBuf.IExtensible
	{

		/// <summary>
		/// The DefaultValue attributes do not set the backing fields, so id, name, icon, openItem
		/// and description are null until assigned or read from data.
		/// </summary>
		private string _id;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name="id")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}

		private int _shortId;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name="shortId")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int shortId
		{
			get { return _shortId; }
			set { _shortId = value; }
		}

		private string _name;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name="name")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}

		private string _icon;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="icon")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		private int _color;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="color")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>
		/// Tag 7 follows tag 5; tags 6, 11 and 33 are not used in this class. The tag number
		/// identifies the field on the wire, so changing one breaks reading data written with the
		/// old number.
		/// </summary>
		private int _type;
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name="type")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Because the member is IsRequired, a coin of 0 is still written out rather than skipped
		/// as a default.
		/// </summary>
		private int _coin;
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name="coin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int coin
		{
			get { return _coin; }
			set { _coin = value; }
		}

		private int _diamond;
		[global::ProtoBuf.ProtoMember(9, IsRequired = true, Name="diamond")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int diamond
		{
			get { return _diamond; }
			set { _diamond = value; }
		}

		private int _medal;
		[global::ProtoBuf.ProtoMember(10, IsRequired = true, Name="medal")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int medal
		{
			get { return _medal; }
			set { _medal = value; }
		}

		private int _openType;
		[global::ProtoBuf.ProtoMember(12, IsRequired = true, Name="openType")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openType
		{
			get { return _openType; }
			set { _openType = value; }
		}

		/// <summary>
		/// Min and max are stored independently and nothing here checks their order, so a payload
		/// with openCoinMin 50 and openCoinMax 10 is kept exactly as given. The same holds for
		/// every other min/max pair in this class.
		/// </summary>
		private int _openCoinMin;
		[global::ProtoBuf.ProtoMember(13, IsRequired = true, Name="openCoinMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openCoinMin
		{
			get { return _openCoinMin; }
			set { _openCoinMin = value; }
		}

		private int _openCoinMax;
		[global::ProtoBuf.ProtoMember(14, IsRequired = true, Name="openCoinMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openCoinMax
		{
			get { return _openCoinMax; }
			set { _openCoinMax = value; }
		}

		private int _openDiamondMin;
		[global::ProtoBuf.ProtoMember(15, IsRequired = true, Name="openDiamondMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openDiamondMin
		{
			get { return _openDiamondMin; }
			set { _openDiamondMin = value; }
		}

		private int _openDiamondMax;
		[global::ProtoBuf.ProtoMember(16, IsRequired = true, Name="openDiamondMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openDiamondMax
		{
			get { return _openDiamondMax; }
			set { _openDiamondMax = value; }
		}

		/// <summary>
		/// A single string, so this message names at most one item here; openItemMin and
		/// openItemMax form its own min/max pair.
		/// </summary>
		private string _openItem;
		[global::ProtoBuf.ProtoMember(17, IsRequired = true, Name="openItem")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string openItem
		{
			get { return _openItem; }
			set { _openItem = value; }
		}

		private int _openItemMin;
		[global::ProtoBuf.ProtoMember(18, IsRequired = true, Name="openItemMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openItemMin
		{
			get { return _openItemMin; }
			set { _openItemMin = value; }
		}

		private int _openItemMax;
		[global::ProtoBuf.ProtoMember(19, IsRequired = true, Name="openItemMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int openItemMax
		{
			get { return _openItemMax; }
			set { _openItemMax = value; }
		}

		/// <summary>
		/// A standalone value, not derived from or checked against the count fields that follow;
		/// for example, itemTotal 3 with anyItemCount 2 and kingItemCount 2 is stored unchanged.
		/// </summary>
		private int _itemTotal;
		[global::ProtoBuf.ProtoMember(20, IsRequired = true, Name="itemTotal")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int itemTotal
		{
			get { return _itemTotal; }
			set { _itemTotal = value; }
		}

		/// <summary>
		/// First of four parallel Count/Min/Max triples (any, king, troop, skin) on consecutive
		/// tags 21 to 32. A new triple would need tags not already in use.
		/// </summary>
		private int _anyItemCount;
		[global::ProtoBuf.ProtoMember(21, IsRequired = true, Name="anyItemCount")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int anyItemCount
		{
			get { return _anyItemCount; }
			set { _anyItemCount = value; }
		}

		private int _anyItemMin;
		[global::ProtoBuf.ProtoMember(22, IsRequired = true, Name="anyItemMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int anyItemMin
		{
			get { return _anyItemMin; }
			set { _anyItemMin = value; }
		}

		private int _anyItemMax;
		[global::ProtoBuf.ProtoMember(23, IsRequired = true, Name="anyItemMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int anyItemMax
		{
			get { return _anyItemMax; }
			set { _anyItemMax = value; }
		}

		private int _kingItemCount;
		[global::ProtoBuf.ProtoMember(24, IsRequired = true, Name="kingItemCount")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int kingItemCount
		{
			get { return _kingItemCount; }
			set { _kingItemCount = value; }
		}

		private int _kingItemMin;
		[global::ProtoBuf.ProtoMember(25, IsRequired = true, Name="kingItemMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int kingItemMin
		{
			get { return _kingItemMin; }
			set { _kingItemMin = value; }
		}

		private int _kingItemMax;
		[global::ProtoBuf.ProtoMember(26, IsRequired = true, Name="kingItemMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int kingItemMax
		{
			get { return _kingItemMax; }
			set { _kingItemMax = value; }
		}

		private int _troopItemCount;
		[global::ProtoBuf.ProtoMember(27, IsRequired = true, Name="troopItemCount")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int troopItemCount
		{
			get { return _troopItemCount; }
			set { _troopItemCount = value; }
		}

		private int _troopItemMin;
		[global::ProtoBuf.ProtoMember(28, IsRequired = true, Name="troopItemMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int troopItemMin
		{
			get { return _troopItemMin; }
			set { _troopItemMin = value; }
		}

		private int _troopItemMax;
		[global::ProtoBuf.ProtoMember(29, IsRequired = true, Name="troopItemMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int troopItemMax
		{
			get { return _troopItemMax; }
			set { _troopItemMax = value; }
		}

		private int _skinItemCount;
		[global::ProtoBuf.ProtoMember(30, IsRequired = true, Name="skinItemCount")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int skinItemCount
		{
			get { return _skinItemCount; }
			set { _skinItemCount = value; }
		}

		private int _skinItemMin;
		[global::ProtoBuf.ProtoMember(31, IsRequired = true, Name="skinItemMin")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int skinItemMin
		{
			get { return _skinItemMin; }
			set { _skinItemMin = value; }
		}

		private int _skinItemMax;
		[global::ProtoBuf.ProtoMember(32, IsRequired = true, Name="skinItemMax")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int skinItemMax
		{
			get { return _skinItemMax; }
			set { _skinItemMax = value; }
		}

		/// <summary>
		/// Tag 34, after the unused 33.
		/// </summary>
		private string _description;
		[global::ProtoBuf.ProtoMember(34, IsRequired = true, Name="description")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Created on demand by GetExtensionObject to hold payload fields not declared here, so
		/// re-writing an instance keeps them.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
