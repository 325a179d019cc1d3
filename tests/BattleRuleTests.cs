/*
 * Checks battle rules on bare objects, with no scene: hero hp, attack and size from level and
 * growth, hit, crit, miss and dodge, healing and recovery, buff timing, refresh and replacement,
 * and group ranking and enmity. Each test builds HeroData, BuffSystem or GroupCtrl directly from
 * hand-made IUnit values and buff sources. The constructor runs before each test, fixing the
 * random seed and installing a battle parameter with unit recovery on. Tests that replace
 * LSBattleManager's parameter or change iScene depend on that reset for the next test.
 */
using System.Collections.Generic;
using Lockstep;
using msgmodel;
using obneto.game.ls;
using obneto.game.model;
using Xunit;

// The battle's rules without a scene: hero numbers and damage, buffs, groups.
public class BattleRuleTests
{
    /// <summary>
    /// The minimal IBuffParams that BuffSystem is given; the tests tell sources apart only by
    /// idHash.
    /// </summary>
    private class Source : IBuffParams
    {
        public int idHash { get; set; }
        public List<BuffParam> buffParams { get; } = new List<BuffParam>();
    }

    /// <summary>
    /// Builds a source with one buff. seconds and value are passed on unchanged as fixed-point
    /// numbers, so callers pass FixedMath.One for 1.
    /// </summary>
    private static Source Buff(int id, BuffType type, long seconds, long value)
    {
        var source = new Source { idHash = id };
        source.buffParams.Add(new BuffParam { type = type, duration = seconds, value = value });
        return source;
    }

    private static HeroData Hero(IUnit unit, int level = 1)
    {
        return new HeroData(new HeroParam { iUnit = unit, level = level });
    }

    /// <summary>
    /// All upgrade factors and attack speed are 1 in fixed point. target "OurLessBlood" gives the
    /// healer in the heal test.
    /// </summary>
    private static IUnit Unit(int hp, int attack, string target = "Enemy")
    {
        return new IUnit { hp = hp, attack = attack, hpUpgrade = FixedMath.One, attackUpgrade = FixedMath.One, attackSpeed = FixedMath.One, target = target };
    }

    private static long Fixed(int n)
    {
        return FixedMath.Create(n);
    }

    /// <summary>
    /// The seed and the parameter are static, so they are set again for each test.
    /// </summary>
    public BattleRuleTests()
    {
        LSUtility.SetSeed(7);
        LSBattleManager.SetParam(new LSBattleParam { iScene = new IScene { isUnitRecovery = true } });
    }

    [Fact]
    public void HpAndAttackGrowWithLevelAndSize()
    {
        IUnit unit = Unit(100, 10);
        unit.hpUpgrade = FixedMath.One * 3 / 2;
        unit.attackUpgrade = FixedMath.One * 2;
        unit.hpGrow = Fixed(10);
        unit.attackGrow = Fixed(1);
        unit.radius = FixedMath.One / 2;
        unit.scaleGrow = FixedMath.One / 4;
        HeroData hero = Hero(unit, 3);
        // The asserted numbers match base × upgrade once per level above 1: 100 × 1.5² = 225 and
        // 10 × 2² = 40. Full hp starts equal to hpMax.
        Assert.Equal((Fixed(225), Fixed(225), Fixed(40)), (hero.hpMax, hero.hpCur, hero.curAttack));
        Assert.Equal(15, hero.curAttackInterval);

        // a hero that grows gains the added hp at once, hits harder and gets wider
        HeroDamage d;
        // Takes 25 first, so the grow step can show hpCur rising by the same 20 as hpMax rather
        // than being reset to full.
        HeroDamage.Create(out d, "x", Fixed(25), 0);
        hero.OnDamage(ref d);
        hero.AddBigger(2);
        // After 25 damage hp is 200. Two grow steps give 245 = 225 + 2×10, 220 = 200 + 2×10 and 42
        // = 40 + 2×1, and the radius becomes 0.75 = 0.5 × (1 + 2×0.25).
        Assert.Equal((Fixed(245), Fixed(220), Fixed(42)), (hero.hpMax, hero.hpCur, hero.curAttack));
        Assert.Equal(FixedMath.One * 3 / 4, hero.curRadius);
    }

    [Fact]
    public void AnAttackHitsCritsMissesOrIsDodgedAndHpStopsAtZero()
    {
        IUnit attackerUnit = Unit(10, 10), victimUnit = Unit(100, 1);
        HeroData attacker = Hero(attackerUnit), victim = Hero(victimUnit);
        HeroDamage d;

        HeroDamage.Create(out d, null, attacker);
        // OnDamage returns the signed hp change, negative for harm. It is 10 here, 20 once crit is
        // 1, and 30 once critDamage is 3.
        Assert.Equal(-Fixed(10), victim.OnDamage(ref d));
        attackerUnit.crit = FixedMath.One;
        HeroDamage.Create(out d, null, attacker);
        Assert.True(d.isCrit);
        Assert.Equal(-Fixed(20), victim.OnDamage(ref d));
        attackerUnit.critDamage = Fixed(3);
        HeroDamage.Create(out d, null, attacker);
        Assert.Equal(-Fixed(30), victim.OnDamage(ref d));

        attackerUnit.hitrate = 1;
        HeroDamage.Create(out d, null, attacker);
        Assert.True(d.isMiss);
        Assert.Equal(0, victim.OnDamage(ref d));
        attackerUnit.hitrate = 0;
        // Dodge is decided by the victim inside OnDamage, so isMiss is checked after that call.
        // The hitrate miss above was already set by Create.
        victimUnit.miss = FixedMath.One;
        HeroDamage.Create(out d, null, attacker);
        Assert.Equal(0, victim.OnDamage(ref d));
        Assert.True(d.isMiss);
        // 100 − 10 − 20 − 30 = 40; the miss and the dodge took nothing.
        Assert.Equal(Fixed(40), victim.hpCur);

        // a damage by name (fog, skill) with a share of hp max is not dodged and leaves no less than 0
        HeroDamage.Create(out d, "fog", Fixed(30), FixedMath.One / 2);
        // 30 + 100/2 = 80 is asked for, but only the 40 left is taken.
        Assert.Equal(-Fixed(40), victim.OnDamage(ref d));
        Assert.True(victim.isDead);
        victim.OnHealPercent(FixedMath.One);
        // A dead hero is not healed, so hp stays 0.
        Assert.Equal(0, victim.hpCur);
    }

    [Fact]
    public void HealersHealAndHpRecoversEachTickUpToMax()
    {
        HeroData healer = Hero(Unit(10, 5, "OurLessBlood"));
        IUnit unit = Unit(100, 1);
        unit.hpRecovery = FixedMath.One * 3 / 8;
        HeroData hero = Hero(unit);
        HeroDamage hit, heal;
        HeroDamage.Create(out hit, "x", Fixed(10), 0);
        hero.OnDamage(ref hit);

        HeroDamage.Create(out heal, null, healer);
        // Damage from a healer adds the healer's attack of 5, so hp goes from 90 to 95.
        Assert.Equal(Fixed(5), hero.OnDamage(ref heal));
        // Recovery returns whether it healed; one call takes hp from 95 to 97.5.
        Assert.True(hero.Recovery());
        Assert.Equal(FixedMath.One * 195 / 2, hero.hpCur);
        // Half of 100 more is capped at the 100 maximum.
        hero.OnHealPercent(FixedMath.One / 2);
        Assert.True(hero.hpFull);
        Assert.False(hero.Recovery());

        hero.OnDamage(ref hit);
        // Turning recovery off stops healing even below max.
        LSBattleManager.iScene.isUnitRecovery = false;
        Assert.False(hero.Recovery());
    }

    [Fact]
    public void ABuffLastsItsLevelledTimeAndItsSourceRefreshesIt()
    {
        var buffs = new BuffSystem();
        var log = new List<string>();
        buffs.onBuffChange = (b, add) => log.Add((add ? "+" : "-") + b.type + " " + b.value);
        Source slow = Buff(1, BuffType.huansu, FixedMath.One, FixedMath.One / 4);
        slow.buffParams[0].durationUpgrade = FixedMath.One;
        slow.buffParams[0].valueUpgrade = FixedMath.One / 4;

        // At level 3 the asserted value is 0.75, built from value 0.25 and valueUpgrade 0.25.
        buffs.Add(slow, 3, null);
        Assert.Equal(new[] { "+huansu " + (FixedMath.One * 3 / 4) }, log);
        for (int i = 0; i < 40; i++) buffs.Simulate();
        // A second Add from the same source logs nothing but restarts the timer. The buff lasts 45
        // ticks after this Add, to tick 85 in all. Without the restart it would end 5 ticks after
        // the Add.
        buffs.Add(slow, 3, null);
        for (int i = 0; i < 44; i++) buffs.Simulate();
        Assert.Single(log);
        buffs.Simulate();
        Assert.Equal("-huansu " + (FixedMath.One * 3 / 4), log[1]);
        Assert.Empty(buffs.buffs);

        // a damage buff acts on each add and is gone the next tick; Remove ends a type at once
        Source hit = Buff(2, BuffType.zaochengshanghai, 0, Fixed(5));
        buffs.Add(hit, 1, null);
        buffs.Add(hit, 1, null);
        // This buff has duration 0 too, yet it is still present after the tick; only the damage
        // buffs are dropped.
        buffs.Add(Buff(3, BuffType.wudi, 0, 0), 1, null);
        buffs.Simulate();
        Assert.Equal(BuffType.wudi, Assert.Single(buffs.buffs).type);
        buffs.Remove(BuffType.wudi);
        Assert.Empty(buffs.buffs);
        // The 2 slow entries, plus 2 damage adds and 1 wudi add, plus 2 damage removals on the
        // tick and 1 wudi removal, make 8.
        Assert.Equal(8, log.Count);
    }

    [Fact]
    public void AnotherSourceReplacesABuffAndAttackBonusesStack()
    {
        var buffs = new BuffSystem();
        var log = new List<string>();
        buffs.onBuffChange = (b, add) => log.Add((add ? "+" : "-") + b.sourceHash);
        buffs.Add(Buff(1, BuffType.huansu, FixedMath.One, FixedMath.One / 4), 1, null);
        buffs.Add(Buff(2, BuffType.huansu, FixedMath.One, FixedMath.One / 2), 1, null);
        // The old source's buff is removed before the new one is added.
        Assert.Equal(new[] { "+1", "-1", "+2" }, log);

        Source bonus = Buff(3, BuffType.chixujiagong, FixedMath.One, 1);
        buffs.Add(bonus, 1, null);
        buffs.Add(bonus, 1, null);
        // The same source twice still gives two entries: 1 huansu + 2 chixujiagong = 3.
        Assert.Equal(3, buffs.buffs.Count);
    }

    [Fact]
    public void GroupsRankByScoreThenUid()
    {
        GroupCtrl a = new GroupCtrl(1), b = new GroupCtrl(2), c = new GroupCtrl(3);
        int changes = 0;
        a.onScoreChange += g => changes++;
        a.AddScore(5, null);
        a.AddScore(0, null);
        c.AddScore(5, null);
        b.AddScore(9, null);
        var list = new List<GroupCtrl> { c, a, b };
        // b (9) comes first. a and c tie at 5, and a's uid 1 sorts before c's 3.
        list.Sort();
        Assert.Equal(new[] { b, a, c }, list);
        // AddScore(0) raised no onScoreChange, and scoreMax keeps the highest score reached.
        Assert.Equal((5, 1), (a.scoreMax, changes));
    }

    [Fact]
    public void GroupsAreEnemiesUnlessOnOneTeamInTeamMode()
    {
        // The second argument is the team: a and b share 0, and c has 1.
        GroupCtrl a = new GroupCtrl(1, 0), b = new GroupCtrl(2, 0), c = new GroupCtrl(3, 1);
        LSBattleManager.SetParam(new LSBattleParam { fightType = CSReqFight.Type.SingleMode });
        // Neither null nor the group itself is ever an enemy.
        Assert.Equal((false, false, true), (a.IsEnemy(null), a.IsEnemy(a), a.IsEnemy(b)));
        LSBattleManager.SetParam(new LSBattleParam { fightType = CSReqFight.Type.TeamMode });
        Assert.Equal((false, true), (a.IsEnemy(b), a.IsEnemy(c)));
    }
}
