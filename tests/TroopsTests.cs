using System;
using System.Linq;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Server;
using UnityEngine;
using Xunit;

public class TroopsTests : IDisposable
{
    private readonly GameServer _server = Play.Serve(3);
    private readonly UserProfile _user;

    public TroopsTests()
    {
        Play.Start();
        Assert.True(Play.Until(() => Play.Find("ui_main/bottom/anniu_budui") != null, 15f));
        _user = UserManager.GetUserProfile();
        Play.Click("ui_main/bottom/anniu_budui");
        Assert.True(Play.Until(() => Play.Find("scrollviewbingzhong/scrollview/grid/item(Clone)") != null));
    }

    public void Dispose()
    {
        _server.Stop();
    }

    private User ServerUser()
    {
        lock (_server.sync) return _server.FindAccount(_user.player_guid).user;
    }

    // a unit's row in the list opens its preview
    private static void Preview(string unit)
    {
        // A row is found by its cached unit name, taking the first active one.
        UICamera.Click(UnityEngine.Object.FindObjectsOfType<UIDataCachedStr>().First(c => c.cacheS == unit && c.gameObject.activeInHierarchy).gameObject);
    }

    /// <summary>
    /// Returning false keeps Until running frames, so the tap repeats each frame until the screen
    /// is gone.
    /// </summary>
    private static bool Tap(string path)
    {
        Play.Click(path);
        return false;
    }

    // 法师 (chip item 107, a new user has 5): recruit needs 10 chips, level 1 -> 2 needs 10 chips and 100 gold
    [Fact]
    public void RecruitingTakesTheChipsAndAddsTheUnitAndUpgradingRaisesItsLevel()
    {
        // Ten chips, the amount a recruit needs.
        Play.Change(_server, u => u.items.Find(i => i.itemId == 107).num = 10);
        Preview("法师");
        Play.Click("anniu_hecheng");
        Assert.True(Play.Until(() => _user.GetPSoldierbyItemid(7) != null && Play.Find("bgbutton") != null));
        // 10 chips less 10 for the recruit leaves 0.
        Assert.Equal(0, _user.GetPItembyItemid(107).num);
        Assert.Equal(1, ServerUser().soldiers.Find(s => s.itemId == 7).level);
        // a tap skips the celebration, one after it closes it
        Assert.True(Play.Until(() => Play.Find("bgbutton") == null || Tap("bgbutton")));

        // The recruit used the chips up, so ten more are set for the upgrade.
        Play.Change(_server, u => u.items.Find(i => i.itemId == 107).num = 10);
        Preview("法师");
        Play.Click("anniu_shengji");
        Assert.True(Play.Until(() => _user.GetPSoldierbyItemid(7).level == 2));
        // 10 chips and 100 gold spent: 0 chips and 900 gold left.
        Assert.Equal((0, 900), (_user.GetPItembyItemid(107).num, _user.gold));
        User server = ServerUser();
        Assert.Equal((2, 0, 900), (server.soldiers.Find(s => s.itemId == 7).level, server.items.Find(i => i.itemId == 107).num, server.gold));
    }

    // 步兵 (soldier uid 1, chip item 102) 1 -> 2 takes 10 chips; the celebration counts from the chips before (10/10)
    // to the chips left (0/10), as a commander's does
    [Fact]
    public void TheUpgradeCelebrationPlaysAndATapSkipsItThenTheNextClosesIt()
    {
        // The first item slot is overwritten with 10 of chip 102.
        Play.Change(_server, u => (u.items[0].itemId, u.items[0].num) = (102, 10));
        Preview("步兵");
        Play.Click("anniu_shengji");
        Assert.True(Play.Until(() => Play.Text("anim/tiao/shu") == "10/10"));
        // the first tap ends the clip and leaves the screen up
        Play.Click("bgbutton");
        // The first tap stops the clip and jumps the counter to its end.
        Assert.False(Play.Find("ui_bingzhong_shengji_anim").GetComponent<Animation>().isPlaying);
        Assert.Equal("0/10", Play.Text("anim/tiao/shu"));
        // 0.6 s of frames pass before the tap that closes the screen.
        Play.Frames(0.6f);
        Play.Click("bgbutton");
        Play.Frames(0.1f);
        Assert.Null(Play.Find("bgbutton"));
    }

    // a commander at levelMax 10 (its upgrade table has 9 entries) shows its top level in the list; 步兵 (soldier uid 1) at levelMax 10
    [Fact]
    public void AtTheTopLevelTheUpgradeIsRefused()
    {
        Play.Change(_server, u => u.kings[0].level = 10);
        Play.Click("tag_guowang");
        Assert.NotNull(Play.Find("soldier/shuliang", LanguageUtil.GetText("最高等级")));

        // At level 10, the preview shows anniu_manji in place of anniu_shengji.
        Play.Change(_server, u => u.soldiers.Find(s => s.itemId == 2).level = 10);
        Play.Click("tag_bingzhong");
        Preview("步兵");
        Assert.NotNull(Play.Find("anniu_manji"));
        Assert.Null(Play.Find("anniu_shengji"));
    }
}
