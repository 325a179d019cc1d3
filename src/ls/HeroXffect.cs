/*
 * Spawns pooled particle effects on heroes. SpawnBuff places a buff effect at the hero and makes
 * it follow. Despawn returns an effect to the pool. SendBeida picks the hit effect for a damage
 * value and plays it on the target.
 */
using obneto.game.model;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 英雄身上的特效
    /// </summary>
    public static class HeroXffect
    {
        static AssetName _beida = new AssetName(BattleLSScene.pack_xffect, BattleLSScene.asset_xft_pugong_beida);

        public static ParticleFields SpawnBuff(AssetName name, HeroAgent hero, bool trigger, bool isRot, BuffEffectPoint point)
        {
            var pos = hero.transform.position;
            // Triggered effects are spawned at the hero's position through
            // SpawnParticleAutoInCamera. The others are spawned without one, and the position is
            // set just below.
            var fx = trigger ? Pools.SpawnParticleAutoInCamera(name, pos) : Pools.SpawnParticle(name);
            if (fx)
            {
                fx.position = pos;
                // Only a Body effect with isRot set also follows pointChushou; every other case
                // passes null as the second argument.
                fx.follow.Follow(hero, point == BuffEffectPoint.Body && isRot ? hero.pointChushou : null);
            }
            return fx;
        }

        public static void Despawn(ParticleFields fields)
        {
            if (fields)
                Pools.DespawnParticle(fields);
        }

        /// <summary>
        /// 被打的特效 (暴击用兵种的暴击特效)
        /// </summary>
        public static void SendBeida(HeroAgent attacker, HeroAgent target, ref HeroDamage value)
        {
            if (value.isMiss)
                return;
            var data = attacker.heroData;
            // The choice runs in this order: a crit with a unit crit effect, then the skill's hit
            // effect for the attacker's skin, then the shared default. A miss has already returned
            // and shows nothing.
            AssetName name = _beida;
            if (value.isCrit && !string.IsNullOrEmpty(data.iUnit.critEffect))
                name = data.iUnit.critEffectPath;
            else if (data.iSkill != null && !string.IsNullOrEmpty(data.iSkill.hitEffect))
                name = data.iSkill.GetHitEffectPath(data.iUnitSkin);
            var fx = Pools.SpawnParticleAutoInCamera(name, target.transform.position);
            if (fx)
                fx.follow.Follow(target);
        }
    }
}
