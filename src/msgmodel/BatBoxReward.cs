/*
 * Proto message whose field 1 is a list of Reward that starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class BatBoxReward
    {
        [ProtoMember(1)] public List<Reward> boxRewardList { get; set; } = new List<Reward>();
    }
}
