/*
 * Describes one hit as a value struct: its source, a name, a fixed-point amount, a percent, and
 * crit or miss flags. The first Create rolls a normal attack from the attacker's unit stats. The
 * other two only fill in a flat amount or a named percent hit.
 */
using Lockstep;

namespace obneto.game.ls
{
    /// <summary>
    /// 一次伤害 (damage为负数时是治疗)
    /// </summary>
    public struct HeroDamage
    {
        public HeroData attackHeroData;
        public GroupCtrl attackGroupCtrl;
        public string attackName;
        public long damage;
        public long percent;
        public bool isCrit;
        public bool isMiss;

        /// <summary>
        /// 普通攻击: 命中率, 暴击, 暴击伤害
        /// </summary>
        public static void Create(out HeroDamage value, GroupCtrl group, HeroData attacker)
        {
            value = new HeroDamage { attackHeroData = attacker, attackGroupCtrl = group };
            // An attacker aimed at its own side leaves the value with zero damage and no flags.
            if (attacker.targetType == TargetType.Our)
                return;
            long atk = attacker.curAttack;
            if (attacker.isTreat)
            {
                value.damage = -atk;
                return;
            }
            var iUnit = attacker.iUnit;
            // hitrate and crit are compared with draws from LSUtility.GetRandomOne. A rate of zero
            // or less skips its roll, so the attack then always lands, or never crits.
            if (iUnit.hitrate > 0 && LSUtility.GetRandomOne() >= iUnit.hitrate)
            {
                value.isMiss = true;
                return;
            }
            if (iUnit.crit > 0 && LSUtility.GetRandomOne() < iUnit.crit)
            {
                value.isCrit = true;
                // Without a critDamage multiplier the crit doubles atk, since FixedMath.One * 2 is
                // 2.0 in fixed point: atk 100 becomes 200.
                atk = atk.Mul(iUnit.critDamage > 0 ? iUnit.critDamage : FixedMath.One * 2);
            }
            value.damage = atk;
        }

        public static void Create(out HeroDamage value, GroupCtrl group, long damage)
        {
            value = new HeroDamage { attackGroupCtrl = group, damage = damage };
        }

        public static void Create(out HeroDamage value, string name, long damage, long percent)
        {
            value = new HeroDamage { attackName = name, damage = damage, percent = percent };
        }
    }
}
