/*
 * Client-to-server message with a player guid, an int load_type and a GMLanguageType. protobuf-net
 * sends the language as its enum integer, with Chinese as 0 and English as 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLoadPlayerData : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public int load_type { get; set; }
        [ProtoMember(3)] public GMLanguageType lang { get; set; }

        public uint p_msgId => 1396935986u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLoadPlayerData";
        public System.Type p_type => typeof(CSLoadPlayerData);
    }
}
