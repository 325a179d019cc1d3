/*
 * Wraps a list of box definitions as one protobuf-net message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace obneto.game.model {

	[global::ProtoBuf.ProtoContract(Name="IBoxs")]
	[global::System.Serializable]
	public class IBoxs : global::ProtoBuf.IExtensible
	{

		/// <summary>
		/// Getter-only and created eagerly, so protobuf-net appends decoded boxes into it; when the
		/// payload has none it stays empty, not null.
		/// </summary>
		private readonly System.Collections.Generic.List<IBox> _list = new System.Collections.Generic.List<IBox>();
		[global::ProtoBuf.ProtoMember(1, Name="list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<IBox> list
		{
			get { return _list; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
