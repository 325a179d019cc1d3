/*
 * Describes one attribute-change record as a protobuf-net message. It holds a string id and an int
 * short id, an attribute key, a display text, an integer change type and a join-battle score. All
 * six are tagged required, so each is emitted on every write.
 */
using System;
using ProtoBuf;

namespace obneto.game.model
{
	[Serializable, ProtoContract(Name=@"IAttributeChange")]
	public class IAttributeChange : IExtensible
	{
		private string _id;
		[ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
		public string id 
		{ 
			get{return _id;}
			set{_id = value;} 
		}
		private int _shortId;
		[ProtoMember(2, IsRequired = true, Name=@"shortId", DataFormat = DataFormat.TwosComplement)]
		public int shortId 
		{ 
			get{return _shortId;}
			set{_shortId = value;} 
		}
		/// <summary>
		/// The attribute key is a free string. Nothing here validates it or links it to a property.
		/// </summary>
		private string _attribute;
		[ProtoMember(3, IsRequired = true, Name=@"attribute", DataFormat = DataFormat.Default)]
		public string attribute 
		{ 
			get{return _attribute;}
			set{_attribute = value;} 
		}
		private string _chinese;
		[ProtoMember(4, IsRequired = true, Name=@"chinese", DataFormat = DataFormat.Default)]
		public string chinese 
		{ 
			get{return _chinese;}
			set{_chinese = value;} 
		}
		private int _attributeChangeType;
		/// <summary>
		/// The change type stays a raw int; unlike IAi.typeEnum, no enum accessor is offered. Like
		/// shortId, it is a TwosComplement varint, so negative values take ten bytes.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name=@"attributeChangeType", DataFormat = DataFormat.TwosComplement)]
		public int attributeChangeType 
		{ 
			get{return _attributeChangeType;}
			set{_attributeChangeType = value;} 
		}
		private int _joinBattleScore;
		[ProtoMember(6, IsRequired = true, Name=@"joinBattleScore", DataFormat = DataFormat.TwosComplement)]
		public int joinBattleScore 
		{ 
			get{return _joinBattleScore;}
			set{_joinBattleScore = value;} 
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
