/*
 * Server-to-client reply with a ResponseCode and a player's guid, name, header, ladder id, fan and
 * follow counts, and a position string, on tags 1 to 8. Because it extends Extensible, it keeps
 * unknown tagged fields on read so that they can be written back.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCChatPlayerInfo : Extensible, IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public ulong from_guid { get; set; }
        [ProtoMember(3)] public string name { get; set; }
        [ProtoMember(4)] public string header { get; set; }
        [ProtoMember(5)] public int ladder_id { get; set; }
        [ProtoMember(6)] public int fans { get; set; }
        [ProtoMember(7)] public int follows { get; set; }
        [ProtoMember(8)] public string position { get; set; }

        public uint p_msgId => 3515158100u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCChatPlayerInfo";
        public System.Type p_type => typeof(SCChatPlayerInfo);
    }
}
