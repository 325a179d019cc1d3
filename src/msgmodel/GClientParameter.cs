/*
 * Client tuning values on tags 1 to 18, most of them plain int, long or bool fields. minFrame,
 * matchRobotTime and matchRobotOffsetTime are optional. Each of those three is backed by a
 * nullable field and reads 0 while unset. protobuf-net writes one only when its ShouldSerialize
 * method finds a value.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract]
    public class GClientParameter
    {
        /// <summary>
        /// A null backing field means the property was never set, which keeps an explicit 0 apart
        /// from "absent". For example, setting minFrame to 0 makes minFrameSpecified true and sends
        /// 0, while a new instance sends nothing for it.
        /// </summary>
        private int? _minFrame;
        private int? _matchRobotTime;
        private int? _matchRobotOffsetTime;

        [ProtoMember(1)] public int heroCollideType { get; set; }
        [ProtoMember(2)] public long heroSpeedDecay { get; set; }
        [ProtoMember(3)] public long heroSpeedMax { get; set; }
        [ProtoMember(4)] public long heroFormationSpeed { get; set; }
        [ProtoMember(5)] public long heroMoveToCaptainDistance { get; set; }
        [ProtoMember(6)] public long heroMoveToCaptainFinishDistance { get; set; }
        [ProtoMember(7)] public int doubleKillTime { get; set; }
        [ProtoMember(8)] public int tripleKillTime { get; set; }
        [ProtoMember(9)] public int fourKillTime { get; set; }
        [ProtoMember(10)] public int fiveKillTime { get; set; }
        [ProtoMember(11)] public long convergeHeroCancelDistance { get; set; }
        [ProtoMember(12)] public long captainConvergeDistance { get; set; }
        [ProtoMember(13)] public int minFrame { get => _minFrame ?? 0; set => _minFrame = value; }
        /// <summary>
        /// Setting this to true has no effect; only setting it to false clears the value back to
        /// null. The other two Specified properties work the same way.
        /// </summary>
        public bool minFrameSpecified { get => _minFrame != null; set { if (!value) _minFrame = null; } }
        private bool ShouldSerializeminFrame() => _minFrame != null;
        [ProtoMember(14)] public int matchRobotTime { get => _matchRobotTime ?? 0; set => _matchRobotTime = value; }
        public bool matchRobotTimeSpecified { get => _matchRobotTime != null; set { if (!value) _matchRobotTime = null; } }
        private bool ShouldSerializematchRobotTime() => _matchRobotTime != null;
        [ProtoMember(15)] public int matchRobotOffsetTime { get => _matchRobotOffsetTime ?? 0; set => _matchRobotOffsetTime = value; }
        public bool matchRobotOffsetTimeSpecified { get => _matchRobotOffsetTime != null; set { if (!value) _matchRobotOffsetTime = null; } }
        private bool ShouldSerializematchRobotOffsetTime() => _matchRobotOffsetTime != null;
        [ProtoMember(16)] public int chatWorldLadder { get; set; }
        [ProtoMember(17)] public int chatAllCost { get; set; }
        [ProtoMember(18)] public bool isOpenGiftcode { get; set; }
    }
}
