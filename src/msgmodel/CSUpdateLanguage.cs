/*
 * Client-to-server message that pairs a player guid with a GMLanguageType on tags 1 and 2. The
 * language travels as its integer value.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSUpdateLanguage : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public GMLanguageType lang { get; set; }

        public uint p_msgId => 721445472u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSUpdateLanguage";
        public System.Type p_type => typeof(CSUpdateLanguage);
    }
}
