/*
 * Client-to-server message whose only field is a version string on tag 1.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLogin : IProtoObject
    {
        [ProtoMember(1)] public string version { get; set; }

        public uint p_msgId => 2476130848u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLogin";
        public System.Type p_type => typeof(CSLogin);
    }
}
