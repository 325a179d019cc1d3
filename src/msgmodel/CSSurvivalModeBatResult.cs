/*
 * Client-to-server message with seven fields on tags 1 to 7. Its identifiers mix widths and signs:
 * uid is an int, deadUid a uint and playerGuid a ulong, so copying values between them needs
 * casts. networkType is sent as its integer, with Local as 0 and Online as 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSSurvivalModeBatResult : IProtoObject
    {
        [ProtoMember(1)] public int uid { get; set; }
        [ProtoMember(2)] public uint deadUid { get; set; }
        [ProtoMember(3)] public int deadIndex { get; set; }
        [ProtoMember(4)] public int killPlayer { get; set; }
        [ProtoMember(5)] public uint roomId { get; set; }
        [ProtoMember(6)] public ulong playerGuid { get; set; }
        [ProtoMember(7)] public NetworkType networkType { get; set; }

        public uint p_msgId => 2796627428u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSSurvivalModeBatResult";
        public System.Type p_type => typeof(CSSurvivalModeBatResult);
    }
}
