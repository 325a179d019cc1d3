/*
 * Runs a train battle headless on the real config and battle UI, driving frames through Play and
 * Engine. Enter resets the engine and user, reloads items, sets static debug settings for group
 * count, seed and enemy AI, and waits until the manager has its groups. Tests then steer it
 * through manager commands or UI clicks and wait on lockstep frames with Ticks or on conditions
 * with Play.Until. Dispose restores the settings and resets the engine, so the static state does
 * not leak between tests.
 */
using System;
using System.Collections.Generic;
using Lockstep;
using msgmodel;
using obneto.game;
using obneto.game.ls;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;
using Xunit;

// A train battle on the real config and views, run headless: frames unpaced, no server.
public class BattleTests : IDisposable
{
    /// <summary>
    /// A snapshot of the static debug settings, taken before any test changes them and put back in
    /// Dispose.
    /// </summary>
    private readonly (int, uint, bool) _settings = (LSSetting.DebugGroupCount, LSSetting.DebugSeed, LSSetting.DebugCloseEnemyAi);

    public void Dispose()
    {
        (LSSetting.DebugGroupCount, LSSetting.DebugSeed, LSSetting.DebugCloseEnemyAi) = _settings;
        Engine.Reset();
    }

    private static LSBattleManager Enter(int groups, bool enemyAi = true)
    {
        Engine.Reset();
        UserManager.Clear();
        ProtoItemManager.LoadAll();
        LSSetting.DebugGroupCount = groups;
        LSSetting.DebugSeed = 1234;
        LSSetting.DebugCloseEnemyAi = !enemyAi;
        LSBattleManager.EnterTrainMode();
        // The wait ends only when a group under control exists and the group count matches, so
        // callers can use groupCtrlInCtrl at once.
        Assert.True(Play.Until(() => LSBattleManager.instance && LSBattleManager.instance.groupCtrlInCtrl != null
            && LSBattleManager.instance.groupCtrls._Count == groups, 5f, false));
        return LSBattleManager.instance;
    }

    private static void Ticks(int ticks)
    {
        // Waits for lockstep frames, not rendered frames, and passes the tick count as the wait
        // limit too.
        int end = LockstepManager.FrameCount + ticks;
        Assert.True(Play.Until(() => LockstepManager.FrameCount >= end, ticks, false));
    }

    private static float Distance(Vector2d a, Vector2d b)
    {
        // Compares fixed-point positions as float vectors.
        return Vector3.Distance(a.ToVector3(0), b.ToVector3(0));
    }

    [Fact]
    public void ATrainBattleWithOneSeedEndsInTheSameState()
    {
        var hashes = new List<int>();
        for (int run = 0; run < 2; run++)
        {
            LSBattleManager m = Enter(4);
            Ticks(30);
            hashes.Add(Play.StateHash(m));
            Ticks(300);
            hashes.Add(Play.StateHash(m));
        }
        // hashes holds run 0 at tick 30, run 0 at tick 330, run 1 at tick 30 and run 1 at tick
        // 330, so equal indices 0/2 and 1/3 mean the same seed gave the same state.
        Assert.Equal(hashes[0], hashes[2]);
        Assert.Equal(hashes[1], hashes[3]);
        // This shows the hash actually changes as the battle goes on.
        Assert.NotEqual(hashes[0], hashes[1]);
    }

    [Fact]
    public void AClickMovesTheGroupThere()
    {
        LSBattleManager m = Enter(1);
        GroupCtrl g = m.groupCtrlInCtrl;
        Vector2d start = g.captain.Body.Position, toCentre = Vector2d.zero - start;
        toCentre.Normalize();
        // A point 4 units from the captain toward the centre, so it stays inside the map.
        Vector2d target = start + toCentre * FixedMath.Create(4);
        m.SendCommandPos(g, target, CommandPos.Type.Click);
        Ticks(60);
        Assert.True(Distance(g.captain.Body.Position, target) < 0.5f);
    }

    [Fact]
    public void EatingASoulGrowsTheGroupAndItsScore()
    {
        LSBattleManager m = Enter(1);
        GroupCtrl g = m.groupCtrlInCtrl;
        HunAgent nearest = null;
        // The pool keeps free slots between used ones, so every slot up to PeakCount is scanned
        // and only allocated ones count.
        for (int i = 0; i < m.allHun.PeakCount; i++)
            if (m.allHun.arrayAllocation[i] && (nearest == null || Distance(m.allHun[i].Body.Position, g.captain.Body.Position) < Distance(nearest.Body.Position, g.captain.Body.Position)))
                nearest = m.allHun[i];
        Assert.Equal((1, 0), (g.heroCount, g.scoreCur));
        m.SendCommandPos(g, nearest.Body.Position, CommandPos.Type.Click);
        Assert.True(Play.Until(() => g.eatHunCount > 0, 10f, false));
        // Each soul eaten adds exactly one hero, and each one adds at least soulScoreAdd to the
        // score.
        Assert.Equal(1 + g.eatHunCount, g.heroCount);
        Assert.True(g.scoreCur >= g.eatHunCount * LSBattleManager.iScene.soulScoreAdd);
    }

    [Fact]
    public void TwoGroupsFightAndADeadCaptainsGroupRevives()
    {
        // Passing false sets DebugCloseEnemyAi, so the enemy group does not act on its own.
        LSBattleManager m = Enter(2, false);
        GroupCtrl me = m.groupCtrlInCtrl, enemy = m.groupCtrlsSorts.Find(x => x != me);
        int enemyScore = enemy.scoreCur;
        m.SendCommandPos(me, enemy.captain.Body.Position, CommandPos.Type.Click);
        var hits = new List<int>();
        long hp = enemy.captain.heroData.hpCur;
        Assert.True(Play.Until(() =>
        {
            if (enemy.isActive && enemy.captain.heroData.hpCur < hp) hits.Add(LockstepManager.FrameCount);
            // hp is reset to 0 once the enemy is gone, so a revived captain is not counted as hit.
            hp = enemy.isActive ? enemy.captain.heroData.hpCur : 0;
            return !enemy.isActive;
        }, 30f, false));
        // after the first, each hit comes one attack interval after the last
        Assert.True(hits.Count > 3);
        for (int i = 2; i < hits.Count; i++) Assert.Equal(me.captain.heroData.curAttackInterval, hits[i] - hits[i - 1]);
        Assert.Equal((1, 1, 1, 0), (me.killHeroCount, me.killCount, enemy.beKillCount, enemy.scoreCur));
        // The killer gets the captain's killScore plus half the victim's score, and the victim
        // drops to 0.
        Assert.Equal(LSData.captainUnit.killScore + enemyScore / 2, me.scoreCur);
        Assert.True(me.damageValue > 0 && enemy.beDamagedValue == me.damageValue);
        Ticks(2);
        // Two ticks after the kill the group has no heroes left.
        Assert.Equal(0, enemy.heroCount);
        m.SendRevive(enemy, false);
        Ticks(2);
        Assert.True(enemy.isActive && enemy.captain && enemy.buff_wudi);

        // the player's own captain: the death screen's revive button brings the group back
        HeroDamage hit;
        // The enemy is the damage source, so the kill is credited to it.
        HeroDamage.Create(out hit, enemy, me.captain.heroData.hpMax);
        me.captain.OnDamage(ref hit);
        Assert.Equal((false, 1), (me.isActive, enemy.killCount));
        // Gives the death screen a second of frames to appear before its buttons are clicked.
        Play.Frames(1f);
        // a lineup tab picks the lineup the group comes back with
        Play.Click("anim/tabs/1");
        // The tab sets unitsCur to that lineup's own list, the same reference.
        Assert.Same(me.lineup.lineups[1].iUnitsLv, me.lineup.unitsCur);
        Play.Click("anim/fuhuo");
        Ticks(2);
        Assert.True(me.isActive && me.captain);
    }

    [Fact]
    public void ASlowBuffSlowsTheHeroUntilItEnds()
    {
        LSBattleManager m = Enter(1);
        HeroAgent captain = m.groupCtrlInCtrl.captain;
        long speed = captain.move.Speed;
        ISkill blizzard = ProtoItemManager.getIItem<ISkill>("暴雪术");
        captain.AddBuffs(blizzard, 1);
        // Fixed-point Mul: the speed is cut by the skill's hitBuffParam share.
        Assert.Equal(speed.Mul(FixedMath.One - blizzard.hitBuffParam), captain.move.Speed);
        // The buff is still present one tick before hitBuffTime in frames and gone on that frame.
        Ticks(blizzard.hitBuffTime.ToFrame() - 1);
        Assert.NotNull(captain.GetBuff(BuffType.huansu));
        Ticks(1);
        Assert.Null(captain.GetBuff(BuffType.huansu));
        Assert.Equal(speed, captain.move.Speed);

        // an air hero that a hook lets go still flies over the ground layer
        captain.iUnit.amType = (int) obneto.game.ls.AmType.Air;
        BuffUserData hook = BuffUserData.Spawn();
        hook.heroData = captain.heroData;
        captain.AddBuffs(ProtoItemManager.getIItem<ISkill>("飞钩术"), 1, hook);
        captain.RemoveBuff(BuffType.goudaoshenbian);
        captain.iUnit.amType = (int) obneto.game.ls.AmType.Ground;
        // amType goes back to Ground only after the buff is removed, so this checks the layer
        // setting made while the hero was Air.
        Assert.True(captain.Body.ignoreLayer0);
    }

    [Fact]
    public void TheSkillButtonCastsAndItsCooldownShows()
    {
        Enter(1);
        UISprite fill = Play.Find("bottomRight/skill/fill").GetComponent<UISprite>();
        Assert.Equal(0f, fill.fillAmount);
        Play.Click("bottomRight/skill/button");
        Ticks(2);
        Assert.True(fill.fillAmount > 0f);
        // The fill returns to 0 when the cooldown ends.
        Assert.True(Play.Until(() => fill.fillAmount == 0f, 30f, false));
    }

    [Fact]
    public void ATapOnTheFormationButtonFormsTheNextTypeAndItsIconShows()
    {
        LSBattleManager m = Enter(1);
        Assert.Equal(FormationType.Circle, m.groupCtrlInCtrl.formationType);
        Play.Click("bottomRight/zhenxing/touch");
        Ticks(2);
        Assert.Equal(FormationType.Line, m.groupCtrlInCtrl.formationType);
        Assert.Null(Play.Find("zhenxing/touch/0"));
        // The null-conditional turns a missing icon into a failed assertion rather than an
        // exception.
        Assert.Equal("zhenxing_xian", Play.Find("zhenxing/touch/1")?.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void WhenTimeRunsOutTheResultScreenShows()
    {
        LSBattleManager m = Enter(2);
        // Ends the room 15 lockstep frames from now.
        LSBattleManager.curParam.roomTime = LockstepManager.FrameCount + 15;
        Assert.True(Play.Until(() => Play.Find("battlels/ui/ui_zhandoujieshu") != null, 3f, false));
        Assert.True(m.isGameFinish);
        Assert.Equal(0, LSNetwork.instance.localCommand.Count);
        int tick = LockstepManager.FrameCount;
        Play.Frames(1f);
        // A second of frames after the end adds no lockstep frame, so the simulation has stopped.
        Assert.Equal(tick, LockstepManager.FrameCount);
    }
}
