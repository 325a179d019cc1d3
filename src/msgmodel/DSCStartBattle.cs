/*
 * DSC-typed message with a uint roomId, an int uid, a uint randomSeed and a ulong room_guid on
 * tags 1 to 4. The room is identified both by the uint id and by the ulong guid.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCStartBattle : IProtoObject
    {
        [ProtoMember(1)] public uint roomId { get; set; }
        [ProtoMember(2)] public int uid { get; set; }
        [ProtoMember(3)] public uint randomSeed { get; set; }
        [ProtoMember(4)] public ulong room_guid { get; set; }

        public uint p_msgId => 3027234297u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCStartBattle";
        public System.Type p_type => typeof(DSCStartBattle);
    }
}
