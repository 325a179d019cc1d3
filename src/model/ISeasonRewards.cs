/*
 * Wraps ISeasonReward entries as repeated field 1 of one protobuf-net message; the list is created
 * with the object and filled by appending during deserialization, with unknown tags kept in the
 * extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model {
	[ProtoContract(Name = @"ISeasonRewards")]
	[global::System.Serializable]
	public class ISeasonRewards : global::ProtoBuf.IExtensible {
		private readonly List<ISeasonReward> _list = new List<ISeasonReward>();
		[ProtoMember(1, Name = @"list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<ISeasonReward> list {
			get { return _list; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
