/*
 * Points the client at a loopback listener that never replies, so start-up stops at the cover
 * scene. It then checks the popups shown there: confirm dialogs, the older indexed confirm, the
 * input lock, toasts, the waiting indicator and response-code text. Every test calls Cover first,
 * and because the listener is static, all tests share its port.
 */
using System.Net;
using System.Net.Sockets;
using msgmodel;
using obneto.game;
using obneto.game.tcp.pro;
using Xunit;

public class StartTests
{
    // a server that takes the connection and never answers: the cover's login waits, and no failure dialog comes
    private static readonly TcpListener _silent = new TcpListener(IPAddress.Loopback, 0);

    private static void Cover()
    {
        _silent.Start();
        // Port 0 asks the OS for a free port, and the real port is known only after Start. That is
        // why Start comes before LocalEndpoint is read.
        TCPConfig.server = "127.0.0.1:" + ((IPEndPoint) _silent.LocalEndpoint).Port;
        Play.Start();
        // The wait needs both the COVER scene type and the loading screen's jindu node, so it
        // passes only once the cover has been built and not merely when the scene type switches.
        Assert.True(Play.Until(() => Manager.curType == SceneType.COVER && Play.Find("uiroot_loading_fengmian(Clone)/loading/jindu") != null, 5f, false));
    }

    [Fact]
    public void StartReachesTheCoverSceneWithItsLoadingScreen()
    {
        Cover();
        Assert.NotNull(Play.Find("cover/ui/bg"));
    }

    private static void Click(UICtrl ctrl, string path)
    {
        // Clicks the child at path under ctrl through UICamera, then lets play run for a span so
        // callbacks and hides have happened before the caller asserts.
        UICamera.Click(ctrl.transform.Find(path).gameObject);
        Play.Frames(1f);
    }

    [Fact]
    public void ConfirmButtonRunsItsCallbackAndHides()
    {
        Cover();
        int ok = 0;
        UIConfirm confirm = Manager.ShowMessage("第一", () => ok++);
        Play.Frames(0.1f);
        Assert.Equal("第一", confirm.transform.Find("anim/ban/neirong").GetComponent<UILabel>().text);
        Assert.False(confirm.transform.Find("anim/ban/anniu_2").gameObject.activeSelf);
        Click(confirm, "anim/ban/anniu_1/anniu_queren");
        Assert.Equal(1, ok);
        // Uses == rather than Assert.Null because Unity's overloaded equality reports a destroyed
        // component as null while the C# reference itself stays set.
        Assert.True(confirm == null);
    }

    [Fact]
    public void ConfirmWithTwoCallbacksRunsEachButtonsOwn()
    {
        Cover();
        int ok = 0, cancel = 0;
        UIConfirm confirm = Manager.ShowMessage("两个", () => ok++, () => cancel++);
        Play.Frames(0.1f);
        Click(confirm, "anim/ban/anniu_3/anniu_quxiao");
        // Cancel sits under anniu_3 and the two-callback confirm sits under anniu_2, and each runs
        // only its own callback: (0, 1) after cancel, (1, 1) after confirm.
        Assert.Equal((0, 1), (ok, cancel));
        confirm = Manager.ShowMessage("两个", () => ok++, () => cancel++);
        Play.Frames(0.1f);
        Click(confirm, "anim/ban/anniu_2/anniu_queren");
        Assert.Equal((1, 1), (ok, cancel));
    }

    [Fact]
    public void OldConfirmGivesTheTappedButtonsIndexAndATapOutsideCancels()
    {
        Cover();
        var picked = new System.Collections.Generic.List<int>();
        // Taps button2 first, then the swallow area outside the buttons. The callback reports 1
        // for button2 and 0 for the outside tap, which gives [1, 0] in loop order.
        foreach (string path in new[] { "node/grid/button2", "swallow" })
        {
            UIConfirmOld confirm = UIConfirmOld.Create();
            confirm.callback = picked.Add;
            confirm.Show();
            Play.Frames(0.1f);
            Click(confirm, path);
        }
        Assert.Equal(new[] { 1, 0 }, picked);
    }

    [Fact]
    public void LockTakesTapsMeantForTheScreenBelowUntilItGoes()
    {
        Cover();
        int ok = 0;
        UIConfirm confirm = Manager.ShowMessage("锁", () => ok++);
        UILock lockUI = UILock.Create();
        lockUI.Show();
        Play.Frames(0.1f);
        Click(confirm, "anim/ban/anniu_1/anniu_queren");
        Assert.Equal(0, ok);
        lockUI.Hide();
        Play.Frames(0.1f);
        Click(confirm, "anim/ban/anniu_1/anniu_queren");
        Assert.Equal(1, ok);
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
        // With a 0.5 delay, the node is still absent at 0.2 and exists by 0.7 in total.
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
        // Const.Language is global, so each lookup sets it first and the expected text does not
        // depend on earlier tests.
        Const.Language = GMLanguageType.Chinese;
        Assert.True(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.success, out msg));
        Assert.False(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.password_err, out msg));
        Assert.Equal("密码错误", msg);
        Const.Language = GMLanguageType.English;
        Assert.False(ResponseCodeUtil.ResponseCodeMes(null, ResponseCode.password_err, out msg));
        Assert.Equal("Wrong password", msg);
    }
}
