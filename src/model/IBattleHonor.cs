/*
 * Carries one battle-honor record as a protobuf-net message, with plain get/set properties over
 * private fields and no logic of its own. Every scalar member is marked IsRequired, so
 * protobuf-net writes it even when it equals its default. Fields in a payload that this class does
 * not declare are held in the extension object, so they survive a read and re-write. The
 * DefaultValue attributes do not initialize the backing fields, so string members stay null until
 * set or read.
 */
using System;
using ProtoBuf;
namespace obneto.game.model
{
	[global::ProtoBuf.ProtoContract(Name="IBattleHonor")]
	[global::System.Serializable]
	public class IBattleHonor : global::ProtoBuf.IExtensible
	{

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

		private int _code;
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name="code")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int code
		{
			get { return _code; }
			set { _code = value; }
		}
		
		private string _icon;
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name="icon")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string icon
		{
			get { return _icon; }
			set { _icon = value; }
		}

		private int _coinRate;
		/// <summary>
		/// Tag 8 follows tag 5, and description uses 18. The tag number, not the order of
		/// declaration, identifies the field on the wire, so changing one breaks reading data
		/// written with the old number.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name="coinRate")]
		[global::System.ComponentModel.DefaultValue ((int) 0)]
		public int coinRate
		{
			get { return _coinRate; }
			set { _coinRate = value; }
		}
		
		private string _description;
		[global::ProtoBuf.ProtoMember(18, IsRequired = true, Name="description")]
		[global::System.ComponentModel.DefaultValue ("")]
		public string description
		{
			get { return _description; }
			set { _description = value; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}
