/*
 * Exercises the static NoticeManager: added notices are filtered by read state and type, and
 * reading removes them. ClearNotices comes first because the static list keeps what earlier tests
 * added.
 */
using msgmodel;
using obneto.game;
using Xunit;

public class NoticeManagerTests
{
    [Fact]
    public void NoticesFilterByReadStateAndTypeAndReadingRemoves()
    {
        NoticeManager.ClearNotices();
        var system = new Notice { uid = 1, type = Notice.NoticeType.System };
        var friend = new Notice { uid = 2, type = Notice.NoticeType.Friend };
        NoticeManager.AddNotice(system);
        NoticeManager.AddNotice(friend);

        Assert.Equal(new[] { system }, NoticeManager.GetNotice(NoticeManager.ALL, Notice.NoticeType.System));
        Assert.Equal(new[] { friend }, NoticeManager.GetNotice(NoticeManager.NoRead, Notice.NoticeType.Friend));
        Assert.Empty(NoticeManager.GetNotice(NoticeManager.Readed, Notice.NoticeType.Friend));

        // Reading removes the notice, so even the ALL filter no longer finds it.
        NoticeManager.ReadNoticeLocal(friend);
        Assert.Empty(NoticeManager.GetNotice(NoticeManager.ALL, Notice.NoticeType.Friend));
        Assert.Single(NoticeManager.GetNotice(NoticeManager.ALL, Notice.NoticeType.System));
    }
}
