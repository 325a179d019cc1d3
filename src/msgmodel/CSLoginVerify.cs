/*
 * Client-to-server message with account, password, session and deviceId strings, a VerfiyType, an
 * OSType and an int channelNum on tags 1 to 7. The enum fields travel as their integer values.
 * protobuf-net does not write any string property that is left null.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class CSLoginVerify : IProtoObject
    {
        [ProtoMember(1)] public string account { get; set; }
        [ProtoMember(2)] public string password { get; set; }
        [ProtoMember(3)] public VerfiyType verfiy_type { get; set; }
        [ProtoMember(4)] public OSType osType { get; set; }
        [ProtoMember(5)] public string session { get; set; }
        [ProtoMember(6)] public string deviceId { get; set; }
        [ProtoMember(7)] public int channelNum { get; set; }

        public uint p_msgId => 2099407837u;
        public ProtoType p_protoType => ProtoType.CS;
        public string p_typeName => "CSLoginVerify";
        public System.Type p_type => typeof(CSLoginVerify);
    }
}
