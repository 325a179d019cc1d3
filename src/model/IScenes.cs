/*
 * Wraps a list of IScene messages as protobuf-net repeated field 1, so a whole scene table
 * serializes as one message, with unknown tags kept in the extension object.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model {
	[ProtoContract(Name = @"IScenes")]
	[global::System.Serializable]
	public class IScenes : global::ProtoBuf.IExtensible {
		/// <summary>
		/// Getter-only, so deserialization appends to this list.
		/// </summary>
		private readonly List<IScene> _list = new List<IScene>();
		[ProtoMember(1, Name = @"list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<IScene> list {
			get { return _list; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
