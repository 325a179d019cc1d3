/*
 * Client-to-server message with a player guid and an int guideVar on tags 1 and 2.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSUpdateGuidevar : IProtoObject
    {
        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public int guideVar { get; set; }

        public uint p_msgId => 3425738607u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSUpdateGuidevar";
        public System.Type p_type => typeof(CSUpdateGuidevar);
    }
}
