/*
 * Checks the settings screen and what is reached from it: the music switch and its saved state,
 * the language switch, gift codes, the share and season-reward pages, and English texts after the
 * switch. Each instance starts a server for a user with guideVar 3, starts the game and opens
 * settings. OpenSettings is called again after a language change, since that sends the game back
 * through the cover. Toast looks up the text for a ResponseCode and waits for a tip label that
 * shows it.
 */
using System;
using System.Linq;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Server;
using UnityEngine;
using Xunit;

public class SettingsTests : IDisposable
{
    private readonly GameServer _server = Play.Serve(3);

    public SettingsTests()
    {
        Play.Start();
        OpenSettings();
    }

    public void Dispose()
    {
        _server.Stop();
    }

    private static void OpenSettings()
    {
        Assert.True(Play.Until(() => Manager.curType == SceneType.MAIN && Play.Find("ui_main/bottom/anniu_shezhi") != null, 15f));
        Play.Click("ui_main/bottom/anniu_shezhi");
        Assert.True(Play.Until(() => Play.Find("anim_center/anniu_tuichu") != null));
    }

    private static bool Toast(ResponseCode code)
    {
        string msg;
        // Taking the text from ResponseCodeMes ties the wait to its table rather than to a fixed
        // string.
        ResponseCodeUtil.ResponseCodeMes(null, code, out msg);
        return Play.Until(() => Play.Find("tip/tip", msg) != null);
    }

    [Fact]
    public void ASwitchKeepsItsStateThroughSave()
    {
        Play.Click("switchyinyue/ui_switch/button");
        Assert.False(Const.IsYinyueOn);
        Assert.NotNull(Play.Find("switchyinyue/ui_switch/off"));
        Assert.Null(Play.Find("switchyinyue/ui_switch/on"));
        // Setting the flag back by hand and reloading checks that the off state was saved, not
        // only held in memory; sound effects stay on.
        Const.IsYinyueOn = true;
        UsernameUtil.LoadSoundSet();
        Assert.False(Const.IsYinyueOn);
        Assert.True(Const.IsYinxiaoOn);
    }

    [Fact]
    public void ALanguageChangeReachesTheLanguageAndTheTexts()
    {
        Assert.Equal(GMLanguageType.Chinese, Const.Language);
        Play.Click("yuyan/anniu_yuyan");
        // The second language row selects English, and the pick sends the game back to the cover.
        Play.Click("item(Clone)/butn#2");
        Assert.True(Play.Until(() => Manager.curType == SceneType.COVER));
        // The settings screen is opened again, since the scene changed.
        OpenSettings();
        Assert.Equal(GMLanguageType.English, Const.Language);
        Assert.Equal("Log out", Play.Text("anim_center/anniu_tuichu"));
        Assert.Equal("English", Play.Text("yuyan/yuyan"));
        // The server's stored language changes as well.
        lock (_server.sync) Assert.Equal(GMLanguageType.English, _server.FindAccount(UserManager.GetUserProfile().player_guid).user.lang);
    }

    [Fact]
    public void AGiftCodeIsCheckedTakenOnceAndRefusedTheSecondTime()
    {
        UserProfile user = UserManager.GetUserProfile();
        Play.Click("anniu_duihuanma");
        // An empty input is refused with the empty-content tip.
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Play.Until(() => Play.Find("tip/tip", LanguageUtil.GetText("内容不能为空")) != null));
        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "NOPE";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Toast(ResponseCode.gift_code_err));

        // A valid code shows x100 in the reward popup, closes the gift dialog and leaves 300
        // diamonds.
        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "G6GIFT";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Play.Until(() => Play.Find("ui_jiangli_tanchu/jiangli/1/icon0/text", "x100") != null));
        Assert.Null(Play.Find("ui_tanchu_duihuanma/anim"));
        Assert.Equal(300, user.diamond);
        // The popup has to be gone before the gift dialog is opened again.
        Assert.True(Play.Until(() => Play.Find("ui_jiangli_tanchu") == null));

        Play.Click("anniu_duihuanma");
        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "G6GIFT";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        // The second use is refused, and diamonds stay at 300 on both the client and the server.
        Assert.True(Toast(ResponseCode.gift_code_used));
        Assert.Equal(300, user.diamond);
        lock (_server.sync) Assert.Equal(300, _server.FindAccount(user.player_guid).user.diamond);
    }

    [Fact]
    public void TheSharePageShowsTheLinkAndCountsAndTheSeasonRowsFollowTheTable()
    {
        // Back to the main scene, where the events button is.
        Play.Click("ui_main/top/an_fanhui");
        Assert.True(Play.Until(() => Play.Find("ui_main/bottom/anniu_huodong") != null));
        Play.Click("ui_main/bottom/anniu_huodong");
        // A new account's today and total share counts both read x0.
        Assert.True(Play.Until(() => Play.Text("jiangli/jinri/jiangli/shu") == "x0" && Play.Text("jiangli/leiji/jiangli/shu") == "x0"));
        // The share link carries the player's guid.
        Assert.Contains("guid=" + UserManager.GetUserProfile().player_guid, Play.Text("anim_center/http/txt"));
        Play.Click("ui_main/bottom/anniu_duizhan");
        Assert.True(Play.Until(() => Play.Find("anim_center/anniu_saiji") != null));
        Play.Click("anim_center/anniu_saiji");
        Transform grid = Play.Find("ui_duanweisaijijiangli/anim/center/scrollview/scrollview/grid").transform;
        // Eight season rows; index 2 is the third, counted from zero.
        Assert.Equal(8, grid.childCount);
        // 白银: 600 gold, 30 diamonds, 15 shards
        Transform silver = grid.GetChild(2);
        Assert.Equal("x600 x30 x15", string.Join(" ", new[] { 0, 1, 2 }.Select(i => silver.Find("reward" + i + "/nums").GetComponent<UILabel>().text)));
    }

    [Fact]
    public void InEnglishTheMainBottomBarAndATwoButtonConfirmShowEnglish()
    {
        Play.Click("yuyan/anniu_yuyan");
        Play.Click("item(Clone)/butn#2");
        Assert.True(Play.Until(() => Manager.curType == SceneType.COVER));
        // A second wait is needed because the cover comes first, then the main scene rebuilt with
        // English texts.
        Assert.True(Play.Until(() => Manager.curType == SceneType.MAIN && Play.Text("ui_main/bottom/anniu_shezhi") == "Settings", 15f));
        Assert.Equal("Battle", Play.Text("ui_main/bottom/anniu_duizhan"));
        Assert.Equal("Army", Play.Text("ui_main/bottom/anniu_budui"));
        Assert.Equal("Store", Play.Text("ui_main/bottom/anniu_shangcheng"));
        Assert.Equal("Friends", Play.Text("ui_main/bottom/anniu_haoyou"));
        Assert.Equal("Chat", Play.Text("ui_main/bottom/anniu_liaotian"));
        Assert.Equal("Events", Play.Text("ui_main/bottom/anniu_huodong"));

        // Two callbacks give the two-button confirm, whose buttons sit under anniu_2 and anniu_3.
        Manager.ShowMessage(LanguageUtil.GetText("网络连接失败提示"), () => { }, () => { });
        Assert.True(Play.Until(() => Play.Text("anniu_2/anniu_queren") == "OK"));
        Assert.Equal("Cancel", Play.Text("anniu_3/anniu_quxiao"));
    }
}
