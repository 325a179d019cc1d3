/*
 * Client-to-server message with a uint roomId and an int uid on tags 1 and 2. Here uid is signed,
 * unlike the ulong guids in other messages.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLoadMapDataOver : IProtoObject
    {
        [ProtoMember(1)] public uint roomId { get; set; }
        [ProtoMember(2)] public int uid { get; set; }

        public uint p_msgId => 1951829177u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLoadMapDataOver";
        public System.Type p_type => typeof(CSLoadMapDataOver);
    }
}
