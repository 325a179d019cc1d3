/*
 * Server-to-client reply with a ResponseCode, a User sub-message and a LoginAllType on tags 1 to
 * 3. user_data stays null unless it is sent.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class SCLoadPlayerData : IProtoObject
    {
        [ProtoMember(1)] public ResponseCode code { get; set; }
        [ProtoMember(2)] public User user_data { get; set; }
        [ProtoMember(3)] public LoginAllType type { get; set; }

        public uint p_msgId => 3776329074u;
        public ProtoType p_protoType => ProtoType.SC;
        public string p_typeName => "SCLoadPlayerData";
        public System.Type p_type => typeof(SCLoadPlayerData);
    }
}
