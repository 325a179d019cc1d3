/*
 * Runs the client against a local server through the first battle's guide and the main-scene
 * tutorial after it. Each test starts its own server with Play.Serve, where a guideVar above zero
 * lets the new user begin past that battle. It then starts the game and runs frames with
 * Play.Until until the expected state appears, and Dispose stops that server. The checks read the
 * client's profile and the server's stored user, the latter only under the server's sync lock.
 */
using System;
using Lockstep;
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
        // Serve with no guideVar gives a new user at 0, so the game opens in the guide battle.
        _server = Play.Serve();
        Play.Start();
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlInCtrl != null && LSBattleGuide.instance, 20f), "guide battle");
        LSBattleManager manager = LSBattleManager.instance;
        // An End operation for the player's own group finishes the battle without playing it out.
        var end = new Command { uid = manager.groupCtrlInCtrl.uid };
        end.SetCommand(new CommandGroupOperation { type = CommandGroupOperation.Type.End });
        LSNetwork.instance.SendCommand(end);
        User kept = _server.FindAccount(UserManager.GetUserProfile().player_guid).user;
        // The server's stored user is read under its sync lock, and the client's copy is compared
        // only after the stored user holds Var_FirstSetname.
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

    [Fact]
    public void AtTheDeathStepTheArrowPointsAtTheFirstLineupsEntryAndTheTipFollows()
    {
        _server = Play.Serve();
        Play.Start();
        Assert.True(Play.Until(() => LSBattleGuide.instance && LSBattleManager.instance.groupCtrlInCtrl != null && LSBattleManager.instance.groupCtrlInCtrl.captain, 20f), "guide battle");
        LSBattleManager manager = LSBattleManager.instance;
        GroupCtrl self = manager.groupCtrlInCtrl;
        // move right onto the souls the guide drops, fight the enemy it brings, then cast the skill
        manager.SendCommandPos(self, self.captain.Body.Position + new Vector2d(5f, 0f), CommandPos.Type.Click);
        // paced is false, so frames run without waiting for real time and the 60 seconds of battle
        // pass quickly.
        Assert.True(Play.Until(() => LSBattleGuide.instance.step == LSBattleGuide.GuideType.技能 && self.captainSkillCDFinish, 60f, false), "skill step");
        Play.Click("bottomRight/skill/button");
        Assert.True(Play.Until(() => Play.Find("ui_yindao_jiantou(Clone)") != null, 20f, false), "arrow");
        // The arrow is placed as a child of the entry it points at, so its parent carries the
        // UIGuideButton.
        UIGuideButton entry = Play.Find("ui_yindao_jiantou(Clone)").transform.parent.GetComponent<UIGuideButton>();
        Assert.Equal("列表_" + self.lineup.lineups[0].iKingLv.id, entry.guideName);
        Assert.Equal(LSData.Local("弹出战斗死亡界面_提示语"), Play.Text("peibing/time (1)"));
    }
}
