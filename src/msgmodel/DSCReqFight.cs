/*
 * DSC-typed message with a ResponseCode and a NetworkType on tags 1 and 2. Both fields are carried
 * as enum integers.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class DSCReqFight : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public NetworkType networkType { get; set; }

        public uint p_msgId => 3874324231u;
        public ProtoType p_protoType => ProtoType.DSC;
        public string p_typeName => "DSCReqFight";
        public System.Type p_type => typeof(DSCReqFight);
    }
}
