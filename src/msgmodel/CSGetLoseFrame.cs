/*
 * Client-to-server message that names a room by its uint roomId and adds two int bounds, start and
 * end, on tags 1 to 3. Nothing in this class orders or checks the bounds.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSGetLoseFrame : IProtoObject
    {
        [ProtoMember(1)] public uint roomId { get; set; }
        [ProtoMember(2)] public int start { get; set; }
        [ProtoMember(3)] public int end { get; set; }

        public uint p_msgId => 776315677u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSGetLoseFrame";
        public System.Type p_type => typeof(CSGetLoseFrame);
    }
}
