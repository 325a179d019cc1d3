using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Xunit;

public class StartTests
{
    private static void Cover()
    {
        Play.Start();
        Assert.True(Play.Until(() => Manager.curType == SceneType.COVER && Play.Find("uiroot_loading_fengmian(Clone)/loading/jindu") != null, 5f, false));
    }

    [Fact]
    public void StartReachesTheCoverSceneWithItsLoadingScreen()
    {
        Cover();
        Assert.NotNull(Play.Find("cover/ui/bg"));
    }

    [Fact]
    public void ConfirmButtonRunsItsCallbackAndHides()
    {
        Cover();
        int ok = 0;
        Manager.ShowMessage("第一", () => ok++);
        Play.Frames(0.1f);
        Assert.Equal("第一", Play.Text("anim/ban/neirong"));
        Assert.Null(Play.Find("anim/ban/anniu_2"));
        Play.Click("anim/ban/anniu_1/anniu_queren");
        Play.Frames(1f);
        Assert.Equal(1, ok);
        Assert.Null(Play.Find("anim/ban/neirong"));
    }

    [Fact]
    public void ConfirmWithTwoCallbacksRunsEachButtonsOwn()
    {
        Cover();
        int ok = 0, cancel = 0;
        Manager.ShowMessage("两个", () => ok++, () => cancel++);
        Play.Frames(0.1f);
        Play.Click("anim/ban/anniu_3/anniu_quxiao");
        Play.Frames(1f);
        Assert.Equal((0, 1), (ok, cancel));
        Manager.ShowMessage("两个", () => ok++, () => cancel++);
        Play.Frames(0.1f);
        Play.Click("anim/ban/anniu_2/anniu_queren");
        Play.Frames(1f);
        Assert.Equal((1, 1), (ok, cancel));
    }

    [Fact]
    public void ToastShowsItsTextAndGoesByItself()
    {
        Cover();
        Manager.ShowNewmessage("提示");
        Play.Frames(0.1f);
        Assert.Equal("提示", Play.Text("tip/tip"));
        Play.Frames(5f);
        Assert.Null(Play.Find("tip/tip"));
    }

    [Fact]
    public void WaitingShowsAfterItsDelayAndHides()
    {
        Cover();
        Manager.ShowWaiting(0.5f);
        Play.Frames(0.2f);
        Assert.Null(Play.Find("ui_waiting/node"));
        Play.Frames(0.5f);
        Assert.NotNull(Play.Find("ui_waiting/node"));
        Manager.HideWaiting();
        Play.Frames(0.1f);
        Assert.Null(Play.Find("ui_waiting/node"));
    }

    [Fact]
    public void ResponseCodesGiveTheirTextInTheLanguageConstNames()
    {
        Cover();
        string msg;
        Const.Language = GMLanguageType.Chinese;
        Assert.True(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.success, out msg));
        Assert.False(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.password_err, out msg));
        Assert.Equal("密码错误", msg);
        Const.Language = GMLanguageType.English;
        Assert.False(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.password_err, out msg));
        Assert.Equal("Wrong password", msg);
    }
}
