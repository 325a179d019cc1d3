/*
 * Wraps a repeated list of IAi records as one protobuf-net message, so a whole AI table is read or
 * written in one call. Decoded records are appended to the readonly list.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace obneto.game.model
{
	[Serializable, ProtoContract(Name=@"IAis")]
	public class IAis : IExtensible
	{
		private readonly List<IAi> _list = new List<IAi>();
		[ProtoMember(1, Name=@"list", DataFormat = DataFormat.Default)]
		public List<IAi> list
		{
			get { return _list; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
