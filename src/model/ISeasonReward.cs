/*
 * Holds one season reward entry as a protobuf-net message with the same layout rules as IScene:
 * every scalar member is required and always written, strings are length-prefixed and ints are
 * varints. The rewards are plain coin, diamond and medal counts plus two string-and-count pairs,
 * one for items and one for box lists.
 */
using ProtoBuf;

namespace obneto.game.model {
	[ProtoContract(Name = @"ISeasonReward")]
	[global::System.Serializable]
	public class ISeasonReward : global::ProtoBuf.IExtensible {
		private string _id;
		[ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string id {
			get { return _id; }
			set { _id = value; }
		}
		private int _shortId;
		[ProtoMember(2, IsRequired = true, Name = @"shortId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int shortId {
			get { return _shortId; }
			set { _shortId = value; }
		}
		private string _name;
		[ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name {
			get { return _name; }
			set { _name = value; }
		}
		private int _level;
		[ProtoMember(4, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int level {
			get { return _level; }
			set { _level = value; }
		}
		private string _icon;
		/// <summary>
		/// Tag 5 is unused between level and icon; keeping the other numbers fixed is what lets
		/// data written earlier decode into the same properties.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = @"icon", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string icon {
			get { return _icon; }
			set { _icon = value; }
		}
		private int _coinReward;
		/// <summary>
		/// The reward counts are TwosComplement ints, so a negative count decodes unchanged and
		/// takes ten bytes on the wire.
		/// </summary>
		[ProtoMember(7, IsRequired = true, Name = @"coinReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int coinReward {
			get { return _coinReward; }
			set { _coinReward = value; }
		}
		private int _diamondReward;
		[ProtoMember(8, IsRequired = true, Name = @"diamondReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int diamondReward {
			get { return _diamondReward; }
			set { _diamondReward = value; }
		}
		private int _medalReward;
		[ProtoMember(9, IsRequired = true, Name = @"medalReward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int medalReward {
			get { return _medalReward; }
			set { _medalReward = value; }
		}
		private string _itemReward;
		/// <summary>
		/// itemReward and itemNum are separate fields; nothing here requires itemNum to be zero
		/// when itemReward is empty, or the reverse.
		/// </summary>
		[ProtoMember(10, IsRequired = true, Name = @"itemReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string itemReward {
			get { return _itemReward; }
			set { _itemReward = value; }
		}
		private int _itemNum;
		[ProtoMember(11, IsRequired = true, Name = @"itemNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int itemNum {
			get { return _itemNum; }
			set { _itemNum = value; }
		}
		private string _boxListReward;
		/// <summary>
		/// The same holds for boxListReward and boxListNum: the string and its count are not
		/// checked against each other.
		/// </summary>
		[ProtoMember(12, IsRequired = true, Name = @"boxListReward", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string boxListReward {
			get { return _boxListReward; }
			set { _boxListReward = value; }
		}
		private int _boxListNum;
		[ProtoMember(13, IsRequired = true, Name = @"boxListNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int boxListNum {
			get { return _boxListNum; }
			set { _boxListNum = value; }
		}
		/// <summary>
		/// Stores fields with unknown tags; it is created only when protobuf-net requests it with
		/// createIfMissing set to true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
