/*
 * Client-to-server message carrying a room id, a user id and one Command. The p_ members report
 * its fixed message id, CS direction, type name and Type.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSBattleCommand : IProtoObject
    {
        [ProtoMember(1)] public uint roomId { get; set; }
        [ProtoMember(2)] public int uid { get; set; }
        [ProtoMember(3)] public Command command { get; set; }

        public uint p_msgId => 442902894u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSBattleCommand";
        public System.Type p_type => typeof(CSBattleCommand);
    }
}
