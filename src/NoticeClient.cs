/*
 * Pairs a notice with a uid and a read flag.
 */
namespace obneto.game
{
    using msgmodel;

    public class NoticeClient
    {
        public long uid;
        public Notice notice;
        public bool hasRead;
    }
}
