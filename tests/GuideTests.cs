using System;
using msgmodel;
using obneto.game;
using obneto.game.ls;
using obneto.game.tcp.pro;
using Server;
using Xunit;

public class GuideTests : IDisposable
{
    private GameServer _server;

    public void Dispose()
    {
        _server.Stop();
    }

    [Fact]
    public void TheGuideBattlesEndRaisesGuideVar()
    {
        _server = Play.Serve();
        Play.Start();
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlInCtrl != null && LSBattleGuide.instance, 20f), "guide battle");
        LSBattleManager manager = LSBattleManager.instance;
        var end = new Command { uid = manager.groupCtrlInCtrl.uid };
        end.SetCommand(new CommandGroupOperation { type = CommandGroupOperation.Type.End });
        LSNetwork.instance.SendCommand(end);
        User kept = _server.FindAccount(UserManager.GetUserProfile().player_guid).user;
        Assert.True(Play.Until(() => { lock (_server.sync) return kept.guideVar == UIMainGuide.Var_FirstSetname; }, 20f));
        Assert.Equal(UIMainGuide.Var_FirstSetname, UserManager.GetUserProfile().guideVar);
    }

    [Fact]
    public void TheTutorialShowsItsStepByTheTroopsButtonAndATapGoesOn()
    {
        _server = Play.Serve(UIMainGuide.Var_FirstSetname);
        Play.Start();
        Assert.True(Play.Until(() => Play.Text("ui_main_guide/msgPerD/txt") == LanguageUtil.GetText("导弹战利品提示_主界面引导"), 15f));
        Assert.True(UIMainGuide.IsGuiding);
        Play.Click("ui_main_guide/swallow");
        Assert.True(Play.Until(() => Play.Find("ui_main_guide/buttonAssist") != null && Play.Text("ui_main_guide/msgPerD/txt") == LanguageUtil.GetText("进部队界面_主界面引导"), 5f));
        Play.Click("ui_main_guide/buttonAssist");
        Assert.True(Play.Until(() => Play.Find("ui_bingzhong") != null && Play.Text("ui_main_guide/msgPerL/txt") == LanguageUtil.GetText("进队长界面_主界面引导"), 5f));
    }
}
