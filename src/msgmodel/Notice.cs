/*
 * Notice record with a signed long uid, a NoticeType, and title and content strings. The explicit
 * Name values match the C# names, and tags 1 to 4 decide the encoding.
 */
using ProtoBuf;

namespace msgmodel
{
    [ProtoContract(Name = @"Notice")]
    public class Notice
    {
        /// <summary>
        /// These values are pinned explicitly, so reordering the members keeps their wire values.
        /// </summary>
        public enum NoticeType
        {
            All = 0,
            System = 1,
            Friend = 2,
            Battle = 3
        }

        [ProtoMember(1, Name = @"uid")]
        public long uid { get; set; }
        [ProtoMember(2, Name = @"type")]
        public NoticeType type { get; set; }
        [ProtoMember(3, Name = @"title")]
        public string title { get; set; }
        [ProtoMember(4, Name = @"content")]
        public string content { get; set; }
    }
}
