/*
 * Client-to-server message that carries a player guid and a gift_code string on tags 1 and 2. The
 * code string is sent exactly as it is set.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSPlayerExchangeGift : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public string gift_code { get; set; }

        public uint p_msgId => 2249575133u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSPlayerExchangeGift";
        public System.Type p_type => typeof(CSPlayerExchangeGift);
    }
}
