/*
 * Client-to-server message with a player guid, a fight type from the nested enum, and int version
 * and ping values on tags 1 to 4.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSReqFight : IProtoObject
    {
        /// <summary>
        /// This nested Type hides System.Type inside the class, which is why p_type below has to
        /// spell out System.Type. Its values run from 0 to 3 in declared order.
        /// </summary>
        public enum Type { SingleMode, SurvivalMode, TeamMode, SoloMode }

        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public Type fight_type { get; set; }
        [ProtoMember(3)] public int version { get; set; }
        [ProtoMember(4)] public int ping { get; set; }

        public uint p_msgId => 1452025709u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSReqFight";
        public System.Type p_type => typeof(CSReqFight);
    }
}
