/*
 * Friend entry with a ulong uid, a name and a FriendStat. The four FriendStat values run from 0 to
 * 3.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class Friend
    {
        public enum FriendStat { Stranger, Follow, Fans, FollowFans }

        [ProtoMember(1)] public ulong uid { get; set; }
        [ProtoMember(2)] public string name { get; set; }
        [ProtoMember(3)] public FriendStat stats { get; set; }
    }
}
