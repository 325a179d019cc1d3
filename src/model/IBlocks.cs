/*
 * Wraps a list of block definitions as one protobuf-net message; the getter-only list is filled in
 * place during reading and is empty, not null, when the payload has none.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace obneto.game.model {
	[Serializable]
	[ProtoContract(Name="IBlocks")]
	public class IBlocks :IExtensible {
		private readonly List<IBlock> _list = new List<IBlock>();
		[ProtoMember (1, Name="list", DataFormat = DataFormat.Default)]
		public List<IBlock> list { 
			get { return _list; }
		}
		#region IExtensible 接口
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);}
		#endregion
	}
}
