/*
 * Client-to-server message with a player guid, an UpType choice and a unit uid on tags 1 to 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLevelUpUnit : IProtoObject
    {
        /// <summary>
        /// UpType goes on the wire as its integer, with king as 0 and Soldier as 1, so reordering
        /// the members changes what peers read.
        /// </summary>
        public enum UpType { king, Soldier }

        [ProtoMember(1)] public ulong player_guid { get; set; }
        [ProtoMember(2)] public UpType uptype { get; set; }
        [ProtoMember(3)] public ulong uid { get; set; }

        public uint p_msgId => 3650406912u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLevelUpUnit";
        public System.Type p_type => typeof(CSLevelUpUnit);
    }
}
