/*
 * Holds one hero's fixed-point combat numbers: base HP and attack scaled by level from the unit
 * config, plus growth from biggerCount and personal and group buffs. Derived values such as max
 * HP, attack, scale, speed and attack interval are computed on every read, so a change to
 * biggerCount, a buff field or the group's buffs applies at once. Current HP sits in __hpCur.
 * AddBigger, UpdateHpMax, OnDamage, OnHealPercent and Recovery change it, and all but AddBigger
 * cap it at hpMax.
 */
using System;
using Lockstep;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    /// <summary>
    /// 英雄的数值 (定点数)
    /// </summary>
    public class HeroData
    {
        public HeroAgent heroAgent;
        public readonly IUnit iUnit;
        public readonly IUnitSkin iUnitSkin;
        public readonly ISkill iSkill;
        public readonly GroupCtrl groupCtrl;
        public readonly int level;
        public readonly bool isCaptain;
        public readonly TargetType targetType;

        public long __hpCur;
        long _hpBase;
        long _hpBonus;
        long _attackBase;

        public int biggerCount;
        public int formationCount;
        public bool isAttacking;
        public int shucongId = -1;

        /// <summary>
        /// FixedMath.One here is a neutral 1.0 starting value, as for buff_fengkou and
        /// buff_chaofengJiansu, while the other long buffs start at 0.
        /// </summary>
        public long buff_huansu = FixedMath.One;
        public long buff_huifutisheng;
        public long buff_fengkou = FixedMath.One;
        public long buff_tixingbianda;
        public long buff_attackSpeedUp;
        public long buff_attackAdd;
        public long buff_chaofengJiansu = FixedMath.One;
        public bool buff_yinbi;
        public bool buff_yinshen;
        public bool buff_group_yinshen;
        public bool buff_yaundidazhuan;
        public bool buff_yidongxianzhi;
        public bool buff_xuanyun;
        public HeroData buff_chaofengAgent;
        public HeroData buff_goudaoshenbianAgent;
        public HeroData buff_chixujiagongLock;
        public long buff_chixujiagong;
        public long buff_chixujiagongLockValue;
        public int buff_chixujiagongCount;

        public HeroData(HeroParam param)
        {
            iUnit = param.iUnit;
            // Clamped to at least 1, so LevelValue applies no upgrade steps for a level of 0 or
            // below.
            level = Math.Max(1, param.level);
            groupCtrl = param.agentCtrl as GroupCtrl;
            iUnitSkin = groupCtrl != null ? groupCtrl.iSkin : null;
            // An empty attackSkill leaves iSkill null, which makes hitRange 0 and hasBullet false.
            iSkill = string.IsNullOrEmpty(iUnit.attackSkill) ? null : ProtoItemManager.getIItem<ISkill>(iUnit.attackSkill);
            isCaptain = iUnit.isCaptain;
            TargetType t;
            // Parsing ignores case, and an unknown or null target string falls back to Enemy.
            targetType = Enum.TryParse(iUnit.target, true, out t) ? t : TargetType.Enemy;
            _hpBase = LevelValue(iUnit.hp, iUnit.hpUpgrade);
            _attackBase = LevelValue(iUnit.attack, iUnit.attackUpgrade);
            _hpBonus = groupCtrl != null ? groupCtrl.buff_shengmingtisheng : 0;
            // Must come last, because hpMax reads _hpBase and _hpBonus, which are set just above.
            __hpCur = hpMax;
        }

        // 每升一级乘以 upgrade
        long LevelValue(int baseValue, long upgrade)
        {
            // Multiplies by upgrade once per level above 1: base 100, upgrade 1.1 and level 3 give
            // 100 × 1.1 × 1.1 = 121.
            long v = FixedMath.Create(baseValue);
            for (int i = 1; i < level; i++)
            {
                v = v.Mul(upgrade);
            }
            return v;
        }

        public bool isActive { get { return heroAgent != null && __hpCur > 0; } }
        public long hpCur { get { return __hpCur; } }
        /// <summary>
        /// Example: base 100, hpGrow 10, biggerCount 2 and bonus 0.2 give (100 + 20) × 1.2 = 144.
        /// </summary>
        public long hpMax { get { return (_hpBase + iUnit.hpGrow.Mul(biggerCount)).Mul(FixedMath.One + _hpBonus); } }
        public bool hpFull { get { return __hpCur >= hpMax; } }
        public bool isDead { get { return __hpCur <= 0; } }
        public bool isTreat { get { return targetType == TargetType.OurLessBlood; } }

        public bool isHpLess(long percent)
        {
            // percent is a fixed-point fraction, so 0.3 means below 30% of max HP.
            return __hpCur < hpMax.Mul(percent);
        }

        public long curScale { get { return FixedMath.One + iUnit.scaleGrow.Mul(biggerCount) + buff_tixingbianda; } }
        public long curRadius { get { return iUnit.radius.Mul(curScale); } }
        public float curEffectScale { get { return iUnit.baseEffectScale.Mul(curScale).ToFloat(); } }
        /// <summary>
        /// Floored at 0, so a negative growth term can't produce a negative speed.
        /// </summary>
        public long curSpeed { get { return Math.Max(0, iUnit.moveSpeed + iUnit.moveSpeedGrow.Mul(biggerCount)); } }

        public long curAttack
        {
            get
            {
                long atk = _attackBase + iUnit.attackGrow.Mul(biggerCount);
                long add = buff_attackAdd + (groupCtrl != null ? groupCtrl.buff_gongjitisheng : 0);
                // The multiplier scales base plus growth only, and buff_chixujiagong is added flat
                // afterwards: atk 50 with add 0.2 gives 60 plus that flat value.
                return atk.Mul(FixedMath.One + add) + buff_chixujiagong;
            }
        }

        /// <summary>
        /// 攻击间隔 (帧)
        /// </summary>
        public int curAttackInterval
        {
            // The buff divides the interval: buff_attackSpeedUp 1.0 halves it. It never drops
            // below one frame.
            get { return Math.Max(1, FixedMath.Div(iUnit.attackSpeed, FixedMath.One + buff_attackSpeedUp).ToFrame()); }
        }

        public int attackLength { get { return iUnit.attackLengthFrame; } }
        public long attackRange { get { return iUnit.attackRange; } }
        public long attackRangeMin { get { return iUnit.attackRangeMin; } }
        public long hitRange { get { return iSkill != null ? iSkill.hitRange : 0; } }
        public bool hasBullet { get { return !iUnit.isMelee && iSkill != null && !string.IsNullOrEmpty(iSkill.bullet); } }

        public void AddBigger(int bigger)
        {
            // Current HP moves by the same amount as max HP, so missing HP stays the same: max
            // 100→120 takes current from 70 to 90.
            long old = hpMax;
            biggerCount += bigger;
            __hpCur += hpMax - old;
        }

        public void UpdateHpMax(long groupBonus)
        {
            long old = hpMax;
            _hpBonus = groupBonus;
            long max = hpMax;
            // A higher max grants the difference. A lower max only clips current HP down to it.
            if (max > old)
                __hpCur += max - old;
            if (__hpCur > max)
                __hpCur = max;
        }

        /// <summary>
        /// 返回血量变化 (负数为掉血)
        /// </summary>
        public long OnDamage(ref HeroDamage value)
        {
            // A miss or a dead hero changes nothing and reports 0.
            if (value.isMiss || isDead)
                return 0;
            long damage = value.damage + value.percent.Mul(hpMax);
            var attacker = value.attackHeroData;
            // The dodge roll and the lock bonus run only for positive damage with a known
            // attacker. Negative damage heals through the clamp below.
            if (damage > 0 && attacker != null)
            {
                // 闪避
                if (iUnit.miss > 0 && LSUtility.GetRandomOne() < iUnit.miss)
                {
                    // Written through ref, so the caller sees the dodge.
                    value.isMiss = true;
                    return 0;
                }
                if (attacker.buff_chixujiagongLock == this)
                    damage += attacker.buff_chixujiagongLockValue;
            }
            long old = __hpCur;
            __hpCur = Math.Min(hpMax, Math.Max(0, __hpCur - damage));
            // Signed change: 30 HP taking 50 damage ends at 0 and returns -30.
            return __hpCur - old;
        }

        public void OnHealPercent(long percent)
        {
            if (isDead)
                return;
            __hpCur = Math.Min(hpMax, __hpCur + hpMax.Mul(percent));
        }

        /// <summary>
        /// 每帧回血 (hpRecovery为每秒回复最大血量的比例)
        /// </summary>
        public bool Recovery()
        {
            if (isDead || hpFull || !LSBattleManager.iScene.isUnitRecovery)
                return false;
            // The per-second rate is divided by FrameRate. Integer division can make tiny amounts
            // 0, which counts as no recovery.
            long add = hpMax.Mul(iUnit.hpRecovery + buff_huifutisheng) / LockstepManager.FrameRate;
            if (add <= 0)
                return false;
            __hpCur = Math.Min(hpMax, __hpCur + add);
            return true;
        }
    }
}
