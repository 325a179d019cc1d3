using System;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Server;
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
        Play.Click("item(Clone)/butn#2");
        Assert.True(Play.Until(() => Manager.curType == SceneType.COVER));
        OpenSettings();
        Assert.Equal(GMLanguageType.English, Const.Language);
        Assert.Equal("Log out", Play.Text("anim_center/anniu_tuichu"));
        Assert.Equal("English", Play.Text("yuyan/yuyan"));
        lock (_server.sync) Assert.Equal(GMLanguageType.English, _server.FindAccount(UserManager.GetUserProfile().player_guid).user.lang);
    }

    [Fact]
    public void AGiftCodeIsCheckedTakenOnceAndRefusedTheSecondTime()
    {
        UserProfile user = UserManager.GetUserProfile();
        Play.Click("anniu_duihuanma");
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Play.Until(() => Play.Find("tip/tip", LanguageUtil.GetText("内容不能为空")) != null));
        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "NOPE";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Toast(ResponseCode.gift_code_err));

        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "G6GIFT";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Play.Until(() => Play.Find("ui_jiangli_tanchu/jiangli/1/icon0/text", "x100") != null));
        Assert.Null(Play.Find("ui_tanchu_duihuanma/anim"));
        Assert.Equal(300, user.diamond);
        Assert.True(Play.Until(() => Play.Find("ui_jiangli_tanchu") == null));

        Play.Click("anniu_duihuanma");
        Play.Find("ui_tanchu_duihuanma/anim/pannel/input").GetComponent<UIInput>().value = "G6GIFT";
        Play.Click("ui_tanchu_duihuanma/anim/pannel/anniu_shiyong");
        Assert.True(Toast(ResponseCode.gift_code_used));
        Assert.Equal(300, user.diamond);
        lock (_server.sync) Assert.Equal(300, _server.FindAccount(user.player_guid).user.diamond);
    }
}
