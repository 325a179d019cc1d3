/*
 * Keeps a process-wide list of received notices, each wrapped with a read flag, and answers
 * filtered queries over it. AddNotice appends a new unread wrapper. GetNotice returns, in
 * insertion order, the notices that pass both a read-state filter and a type filter.
 * ReadNoticeLocal drops every wrapper whose uid matches one of the given notices.
 */
namespace obneto.game
{
    using msgmodel;
    using System.Collections.Generic;

    public class NoticeManager
    {
        private static List<NoticeClient> _notice = new List<NoticeClient>();
        /// <summary>
        /// These are the read-state filter values GetNotice accepts; any other value matches
        /// nothing.
        /// </summary>
        public const int ALL = 0;
        public const int NoRead = 1;
        public const int Readed = 2;

        public static void AddNotice(Notice notice)
        {
            NoticeClient item = new NoticeClient {
                uid = notice.uid,
                notice = notice,
                hasRead = false
            };
            _notice.Add(item);
        }

        public static void ClearNotices()
        {
            _notice.Clear();
        }

        /// <summary>
        /// A notice qualifies only when both tests pass. For example, readtype 1 with an unread
        /// notice of a different type is skipped. The result is a new list, empty when nothing
        /// matches.
        /// </summary>
        public static List<Notice> GetNotice(int readtype, Notice.NoticeType noticeType)
        {
            List<Notice> list = new List<Notice>();
            using (List<NoticeClient>.Enumerator enumerator = _notice.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    bool matches = false;
                    NoticeClient current = enumerator.Current;
                    if (readtype == ALL)
                    {
                        matches = true;
                    }
                    else if ((readtype == NoRead) && !current.hasRead)
                    {
                        matches = true;
                    }
                    else if ((readtype == Readed) && current.hasRead)
                    {
                        matches = true;
                    }
                    if (matches)
                    {
                        matches = false;
                        if (current.notice.type == noticeType)
                        {
                            matches = true;
                        }
                    }
                    if (matches)
                    {
                        list.Add(current.notice);
                    }
                }
            }
            return list;
        }

        public static void ReadNoticeLocal(params Notice[] reads)
        {
            for (short i = 0; i < reads.Length; i = (short) (i + 1))
            {
                Notice read = reads[i];
                // Walking backwards keeps the indexes of entries not yet visited valid as matches
                // are removed, so every wrapper with the same uid goes.
                for (int j = _notice.Count - 1; j >= 0; j--)
                {
                    NoticeClient item = _notice[j];
                    if (item.uid == read.uid)
                    {
                        _notice.Remove(item);
                    }
                }
            }
        }
    }
}
