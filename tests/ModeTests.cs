/*
 * Enters each battle mode from the main scene and checks its outcome: robots in a single battle,
 * ladder stars after a first place, a survival rank, a replay that matches the battle, single mode
 * after a cancelled team match, a lineup kept across logins, and a team battle joined by a second
 * connection. The constructor waits for the main scene, and EnterSingle is the shared way into a
 * single battle. Several tests end a battle early by sending an End operation for the player's
 * group. Dispose stops the server and then any replay.
 */
using System;
using System.Linq;
using Lockstep;
using msgmodel;
using obneto.game;
using obneto.game.ls;
using Server;
using Xunit;

// The battle modes against the server stand-in, from the main scene of a user past the guide; paced in real time.
public class ModeTests : IDisposable
{
    private readonly GameServer _server = Play.Serve(3);

    public ModeTests()
    {
        Play.Start();
        Assert.True(Play.Until(() => Manager.curType == SceneType.MAIN && Play.Find("ui_main/top/userinfo/name") != null, 15f));
    }

    public void Dispose()
    {
        _server.Stop();
        // a replay plays on until the battle is left
        ReplayManager.Stop();
    }

    /// <summary>
    /// Starts a single battle and returns its manager once the player's own group exists.
    /// </summary>
    private static LSBattleManager EnterSingle()
    {
        LSBattle.EnterSingleMode();
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlInCtrl != null, 10f));
        return LSBattleManager.instance;
    }

    [Fact]
    public void ASingleBattleGetsFramesAndRobotsThatFight()
    {
        LSBattleManager m = EnterSingle();
        Assert.False(LSBattleManager.curParam.isLocalBattle);
        // The group count reaching playerMax means robots have filled the room.
        Assert.True(Play.Until(() => m.groupCtrlsSorts.Count == LSBattleManager.iScene.playerMax, 8f), "robots");
        // Any AI group with damageValue above zero has fought.
        Assert.True(Play.Until(() => m.groupCtrlsSorts.Exists(g => g.hasAi && g.damageValue > 0), 15f), "robots fight");
    }

    [Fact]
    public void AFirstPlaceRaisesTheLadderStars()
    {
        LSBattleManager m = EnterSingle();
        UserProfile user = UserManager.GetUserProfile();
        int star = user.ladderStar;
        // the server's time-up (battleTime 180 s) comes early; no robots yet, so the player is first
        var end = new Command { uid = m.groupCtrlInCtrl.uid };
        end.SetCommand(new CommandGroupOperation { type = CommandGroupOperation.Type.End });
        LSNetwork.instance.SendCommand(end);
        Assert.True(Play.Until(() => Play.Find("battlels/ui/ui_zhandoujieshu") != null && user.ladderStar != star, 5f), "result");
        // With no robots in yet, the own group is first, and first place adds 2 stars: a
        // ladderStar of 10 becomes 12.
        Assert.Equal(m.groupCtrlInCtrl, m.groupCtrlsSorts[0]);
        Assert.Equal(star + 2, user.ladderStar);
    }

    [Fact]
    public void SurvivalEndsWithARankWhenTheOwnGroupDies()
    {
        LSBattle.EnterSurvivalMode();
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlInCtrl != null
            && LSBattleManager.instance.groupCtrlsSorts.Count == LSBattleManager.iScene.playerMax, 10f), "survival battle");
        LSBattleManager m = LSBattleManager.instance;
        GroupCtrl me = m.groupCtrlInCtrl, enemy = m.groupCtrlsSorts.Find(g => g != me);
        // The hit is dealt only once buff_wudi has cleared on the own group.
        Assert.True(Play.Until(() => !me.buff_wudi, 10f), "birth ends");
        HeroDamage hit;
        // Damage equal to the captain's hpMax, credited to another group, is what ends the own
        // group.
        HeroDamage.Create(out hit, enemy, me.captain.heroData.hpMax);
        me.captain.OnDamage(ref hit);
        Assert.True(Play.Until(() => Play.Find("ui_zhandoujieshu_chiji/anim/mingci") != null, 5f), "rank screen");
        // the first of playerMax groups to die
        Assert.Equal(LSData.Local("第   {0}   名", LSBattleManager.iScene.playerMax), Play.Text("ui_zhandoujieshu_chiji/anim/mingci"));
    }

    [Fact]
    public void AReplayEndsInTheSameStateAsTheBattle()
    {
        LSBattleManager m = EnterSingle();
        // Past frame 120 with robots in, the replay has real play to reproduce.
        Assert.True(Play.Until(() => m.groupCtrlsSorts.Count > 1 && LockstepManager.FrameCount > 120, 10f), "robots");
        // Frame and hash are taken together, so the replay is compared at that exact frame.
        int tick = LockstepManager.FrameCount, hash = Play.StateHash(m);
        LSBattleManager.Replay();
        // The replay builds a new manager, and unpaced frames reach the recorded tick quickly; the
        // wait needs FrameCount to equal it exactly.
        Assert.True(Play.Until(() => LSBattleManager.isReplay && LSBattleManager.instance != m && LSBattleManager.instance
            && LockstepManager.GameStarted && LockstepManager.FrameCount == tick, 20f, false));
        // Equal hashes mean every group's score and every allocated hero's state hash match.
        Assert.Equal(hash, Play.StateHash(LSBattleManager.instance));
    }

    [Fact]
    public void AfterACancelledTeamMatchASingleBattleLoadsAsSingle()
    {
        LSBattle.LeaderRequestStart();
        Assert.True(Play.Until(() => Play.Find("ui_pipeizhong/anim/an_quxiao") != null, 5f), "matching");
        Play.Click("ui_pipeizhong/anim/an_quxiao");
        EnterSingle();
        // The cancelled team request must not carry over, so the fight type is SingleMode.
        Assert.Equal(CSReqFight.Type.SingleMode, LSBattleManager.curParam.fightType);
    }

    [Fact]
    public void ALineupChangedOnTheLineupScreenComesBackAtTheNextLogin()
    {
        // Run twice: once to change the lineup, and again after the relogin to read it back.
        static void Open()
        {
            Play.Click("ui_main/bottom/anniu_duizhan");
            Assert.True(Play.Until(() => Play.Find("anim_center/anniu_ziyou") != null));
            Play.Click("anim_center/anniu_ziyou");
            Assert.True(Play.Until(() => Play.Find("ui_peibing/Center/anim_Center/anniu_kaishi") != null));
        }
        Open();
        Play.Click("duiwu_touxiang/tags/tag2");
        // the units list by viewSort: 步兵, 弓手, 牧师; a unit picked goes to the first slot
        Play.Click("Right/anim_Right/scrollview/scrollview/grid/item(Clone)#3");
        // The wait covers the whole relogin until the main scene's battle button is back.
        Manager.QuitGame();
        Assert.True(Play.Until(() => UserManager.GetUserProfile() != null && Play.Find("ui_main/bottom/anniu_duizhan") != null, 15f));
        Open();
        // bing_3_s in slot 1 shows the picked unit survived the relogin.
        Assert.Equal("bing_3_s", Play.Find("bing_grid/bing_icon1").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void ATeamBattleTakesTheMemberIntoTheLeadersRoomAndShowsTeamScores()
    {
        // A second account on its own socket; using closes it when the test ends.
        using var member = new Other(_server);
        // no battle box, so the result goes straight on to the team table
        Play.Change(_server, u => u.boxCDTime = long.MaxValue);
        Play.Click("ui_main/bottom/anniu_duizhan");
        Assert.True(Play.Until(() => Play.Find("anim_center/anniu_tuanzhan") != null));
        Play.Click("anim_center/anniu_tuanzhan");
        Assert.True(Play.Until(() => Play.Find("center/anim_center/anniu_kaishi") != null));
        Play.Click("center/anim_center/anniu_kaishi");
        // The member reads on to the start push, then answers with the room and uid taken from it,
        // as a loading client does.
        DSCStartBattle start = member.Next<DSCStartBattle>();
        member.Ask<SCLoadMapDataOver>(new CSLoadMapDataOver { roomId = start.roomId, uid = start.uid });
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlsSorts.Count == LSBattleManager.iScene.playerMax, 10f), "battle");
        LSBattleManager m = LSBattleManager.instance;
        GroupCtrl me = m.groupCtrlInCtrl;
        // Ending only after four groups have scored gives the team table sums other than zero.
        Assert.True(Play.Until(() => m.groupCtrlsSorts.Count(g => g.scoreCur > 0) >= 4, 20f), "robots score");
        var end = new Command { uid = me.uid };
        end.SetCommand(new CommandGroupOperation { type = CommandGroupOperation.Type.End });
        LSNetwork.instance.SendCommand(end);
        Assert.True(Play.Until(() => Play.Find("battlels/ui/ui_zhandoujieshu/anim/jixu") != null, 5f), "result");
        // Moving on from the result screen brings up the team table that the next wait looks for.
        Play.Click("anim/jixu");
        // the leader and the member on one team's row
        Assert.True(Play.Until(() => Play.Find("ui_zhandoujieshu_tuanduizhanji/anim/list/item(Clone)/name", me.name + " other") != null, 10f), "team table");
        // a row a team, in the order of the teams' places, with the sum of its groups' scores in the result
        SCBattleResult result = Play.Find("ui_zhandoujieshu_tuanduizhanji").GetComponent<UILSZhanliyilanTuanzhan>().result;
        Assert.Equal(m.groupCtrlsSorts.Count, result.groups.Count);
        // The row index is teamIndex + 1: teamIndex 0 is read from fenshu#1 and must show the sum
        // of scoreCur over all groups with teamIndex 0.
        foreach (var g in result.groups)
            Assert.Equal(result.groups.Where(x => x.teamIndex == g.teamIndex).Sum(x => x.scoreCur).ToString(), Play.Text("list/item(Clone)/fenshu#" + (g.teamIndex + 1)));
    }
}
