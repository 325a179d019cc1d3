/*
 * Checks the main scene for a user who starts with guideVar 3. The constructor starts the game and
 * waits for the main scene with its name label, so every test begins there, and Dispose stops the
 * server. Tests click by hierarchy path, let half a second of frames pass, then read labels, the
 * views in MainViewDic and the server's stored user.
 */
using System;
using obneto.game;
using Server;
using Xunit;

public class MainTests : IDisposable
{
    private readonly GameServer _server = Play.Serve(3);

    public MainTests()
    {
        Play.Start();
        Assert.True(Play.Until(() => Manager.curType == SceneType.MAIN && Play.Find("ui_main/top/userinfo/name") != null, 15f));
    }

    public void Dispose()
    {
        _server.Stop();
    }

    [Fact]
    public void MainSceneShowsTheNameAndResources()
    {
        UserProfile user = UserManager.GetUserProfile();
        Assert.Equal(user.name, Play.Text("ui_main/top/userinfo/name"));
        // Gold and diamonds are formatted with GetNumSWithK before comparing, so large values
        // match in their shortened form.
        Assert.Equal(NumberUtil.GetNumSWithK(user.gold), Play.Text("ziyuan/jinbi/shu"));
        Assert.Equal(NumberUtil.GetNumSWithK(user.diamond), Play.Text("ziyuan/zuan/shu"));
        Assert.NotNull(Play.Find("ui_main/top/userinfo/duanwei/icon"));
    }

    [Fact]
    public void AButtonOpensItsScreenAndBackReturns()
    {
        Play.Click("ui_main/bottom/anniu_shezhi");
        Play.Frames(0.5f);
        // Opening setting hides the home view, and back reverses both.
        Assert.True(MainView.MainViewDic["setting"].gameObject.activeSelf);
        Assert.False(MainView.MainViewDic[UIMain.HomeView].gameObject.activeSelf);
        Play.Click("ui_main/top/an_fanhui");
        Play.Frames(0.5f);
        Assert.False(MainView.MainViewDic["setting"].gameObject.activeSelf);
        Assert.True(MainView.MainViewDic[UIMain.HomeView].gameObject.activeSelf);
    }

    [Fact]
    public void APickedAvatarShowsInOwnInfoAndOnTheMainScene()
    {
        Play.Click("ui_main/top/userinfo/touxiang");
        Play.Frames(0.5f);
        Play.Click("ui_xiugaixinxi/anim/ban/touxiang");
        Play.Frames(0.5f);
        Play.Click("ui_tanchu_xiugaitouxiang/anim/ban/touxiang/3");
        Assert.True(Play.Until(() => Play.Find("ui_main/top/userinfo/touxiang").GetComponent<UISprite>().spriteName == "touxiang_3", 5f));
        Assert.Equal("touxiang_3", Play.Find("ui_xiugaixinxi/anim/ban/touxiang").GetComponent<UISprite>().spriteName);
        // The pick reaches the server's stored header too, read under its lock.
        lock (_server.sync) Assert.Equal("touxiang_3", _server.FindAccount(UserManager.GetUserProfile().player_guid).user.header);
    }
}
