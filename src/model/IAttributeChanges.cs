/*
 * A container message holding a repeated list of IAttributeChange records under tag 1. Decoding
 * appends to the readonly list, which starts empty and is never replaced.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace obneto.game.model
{
	[Serializable, ProtoContract(Name=@"IAttributeChanges")]
	public class IAttributeChanges : IExtensible
	{
		private readonly List<IAttributeChange> _list = new List<IAttributeChange>();
		[ProtoMember(1, Name=@"list", DataFormat = DataFormat.Default)]
		public List<IAttributeChange> list
		{
			get { return _list; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
