/*
 * Buys and uses skins and opens a chest through the store UI against a fake GameServer, then
 * compares the client's UserProfile with the server's stored User. xUnit builds a new instance per
 * test, so each test gets its own server, a fresh client start that waits for the main screen's
 * store button, and a Stop in Dispose.
 */
using System;
using System.Linq;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Server;
using Xunit;

public class StoreTests : IDisposable
{
    private const string Skins = "scrollviewpifu/scrollview/grid/item(Clone)";
    private readonly GameServer _server = Play.Serve(3);
    private readonly UserProfile _user;

    public StoreTests()
    {
        Play.Start();
        Assert.True(Play.Until(() => Play.Find("ui_main/bottom/anniu_shangcheng") != null, 15f));
        _user = UserManager.GetUserProfile();
    }

    public void Dispose()
    {
        _server.Stop();
    }

    private User ServerUser()
    {
        // Reads the account by the client's player_guid while holding the server's sync lock.
        lock (_server.sync) return _server.FindAccount(_user.player_guid).user;
    }

    // the n-th skin row shows this mark (shiyongzhong in use, yigoumai owned, goumai the price)
    private static bool Shows(int row, string mark)
    {
        return Play.Find(Skins + "#" + row).transform.Find(mark).gameObject.activeSelf;
    }

    private static void OpenStore()
    {
        Play.Click("ui_main/bottom/anniu_shangcheng");
        // Waiting for row 2 ensures the list has been filled past the default skin before any row
        // is clicked.
        Assert.True(Play.Until(() => Play.Find(Skins + "#2") != null));
    }

    // the panda skin (2nd row) costs 100 diamonds; a new user owns and uses the default skin (1st row)
    [Fact]
    public void BuyingASkinTakesItsPriceAndUsingItMarksItInUse()
    {
        OpenStore();
        Assert.True(Shows(1, "shiyongzhong") && Shows(2, "goumai"));
        Assert.Equal("100", Play.Text(Skins + "/goumai/num"));
        Play.Click(Skins + "#2");
        Play.Click("anniu_goumai");
        Assert.True(Play.Until(() => Shows(2, "yigoumai") && !Shows(2, "goumai")));
        // The 200 starting diamonds minus the 100 price leave 100, on the client and the server
        // alike.
        Assert.Equal(100, _user.diamond);
        Assert.Equal(100, ServerUser().diamond);
        Assert.Contains(ServerUser().unitSkins, k => k.itemId == 2);

        Play.Click(Skins + "#2");
        Play.Click("anniu_shiyong");
        Assert.True(Play.Until(() => _user.skinId == 2 && Shows(2, "shiyongzhong")));
        Assert.True(Shows(1, "yigoumai") && !Shows(1, "shiyongzhong"));
        Assert.Equal(2, ServerUser().skinId);
    }

    [Fact]
    public void APurchaseWithoutTheMoneyShowsTheMessageAndChangesNothing()
    {
        // Set on the server before the store opens; 50 is below the 100 price.
        Play.Change(_server, u => u.diamond = 50);
        OpenStore();
        Play.Click(Skins + "#2");
        Play.Click("anniu_goumai");
        string msg;
        // The expected tip text comes from ResponseCodeUtil in the current language rather than
        // from a fixed string.
        ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.not_enough_diamond, out msg);
        Assert.True(Play.Until(() => Play.Find("tip/tip", msg) != null));
        Assert.Equal(50, ServerUser().diamond);
        Assert.DoesNotContain(ServerUser().unitSkins, k => k.itemId == 2);
        Assert.True(Shows(2, "goumai"));
    }

    // the silver chest: 60 diamonds for 200 gold and 20 chips
    [Fact]
    public void AChestGrantsItsRewards()
    {
        int chips = _user.items.Sum(i => i.num);
        OpenStore();
        Play.Click("tag_baoxiang");
        Play.Click("scrollviewbaoxiang/scrollview/grid/item0");
        Play.Click("an_goumai");
        // left counts the rewards still to reveal: 2 here, dropping by one per tap on swallow, and
        // 0 after the chips.
        Assert.True(Play.Until(() => Play.Text("ui_kaixiang/anim/left") == "2"));
        // Worked: 200 - 60 = 140 diamonds, 1000 + 200 = 1200 gold, and chips + 20 items.
        Assert.Equal((140, 1200, chips + 20), (_user.diamond, _user.gold, _user.items.Sum(i => i.num)));
        Assert.Equal((140, 1200, chips + 20), (ServerUser().diamond, ServerUser().gold, ServerUser().items.Sum(i => i.num)));
        Play.Click("ui_kaixiang/swallow");
        Assert.Equal("x200", Play.Text("ui_kaixiang/anim/reward/num"));
        Play.Click("ui_kaixiang/swallow");
        Assert.Equal("x20", Play.Text("ui_kaixiang/anim/reward/num"));
        Assert.Equal("0", Play.Text("ui_kaixiang/anim/left"));
        Play.Click("ui_kaixiang/swallow");
        // The third tap, with nothing left to reveal, closes the chest screen.
        Assert.True(Play.Until(() => Play.Find("ui_kaixiang/anim") == null));
    }
}
