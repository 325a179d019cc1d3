/*
 * Reward record with an id, a count and a RewardType on tags 1 to 3. The explicit Name values
 * repeat the property names.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract(Name = @"Reward")]
    public class Reward
    {
        [ProtoMember(1, Name = @"id")]
        public int id { get; set; }
        [ProtoMember(2, Name = @"num")]
        public int num { get; set; }
        [ProtoMember(3, Name = @"type")]
        public RewardType type { get; set; }
    }
}
