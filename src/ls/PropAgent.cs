/*
 * A pickup agent built from IBlock data. Create spawns it, and Init copies the contact mask, turns
 * the lifetime into frames and starts an idle effect; each simulation step then counts the
 * lifetime down. When a living, valid hero touches it, AddBuff gives the block's buffs to the hero
 * or to the hero's group, plays the effect and sound, and destroys the prop. OnDeactivate releases
 * the idle effect.
 */
using Lockstep;
using obneto.game.model;

namespace obneto.game.ls
{
    /// <summary>
    /// 道具: 英雄碰到后获得 buff, 超过 propTime 消失
    /// </summary>
    public class PropAgent : Agent
    {
        IBlock _iBlock;
        int _frameLeft;
        ParticleFields _effect;

        public IBlock iBlock { get { return _iBlock; } }

        public static PropAgent Create(IBlock iBlock, Vector2d pos)
        {
            var prop = (PropAgent)AgentCreator.Create(new AgentParam
            {
                bundleName = iBlock.prefabPath,
                spawnType = SpawnType.Hun,
                pos = pos,
            });
            prop.Init(iBlock);
            return prop;
        }

        void Init(IBlock iBlock)
        {
            _iBlock = iBlock;
            Body.contactMask = iBlock.contactMask;
            // A propTime of zero or less gives -1, which OnSimulate never counts down, so such
            // props last until picked up.
            _frameLeft = iBlock.propTime > 0 ? iBlock.propTime.ToFrame() : -1;
            if (!string.IsNullOrEmpty(iBlock.propEffect1))
            {
                _effect = Pools.SpawnParticle(iBlock.propEffect1Path);
                if (_effect)
                    _effect.position = transform.position;
            }
        }

        protected override void OnSimulate()
        {
            // With 3 frames left, the third step decrements to 0 and destroys the prop.
            if (_frameLeft > 0 && --_frameLeft == 0)
                Destroy();
        }

        /// <summary>
        /// 英雄碰到道具
        /// </summary>
        public void AddBuff(HeroAgent hero)
        {
            if (!IsActive || _iBlock == null || hero.isDead || !hero.CanBeAttacked(_iBlock.validTargetEnum))
                return;
            var userData = BuffUserData.Spawn();
            userData.heroData = hero.heroData;
            userData.groupCtrl = hero.groupCtrl;
            userData.attackName = _iBlock.name;
            var list = _iBlock.buffParams;
            // Only the type of the first buff parameter decides whether all the buffs go to the
            // group or to the hero.
            if (list.Count > 0 && GroupCtrl.IsGroupBuff(list[0].type))
                hero.groupCtrl.AddBuffs(_iBlock, 1, userData);
            else
                hero.AddBuffs(_iBlock, 1, userData);
            if (!string.IsNullOrEmpty(_iBlock.propEffect2))
                Pools.SpawnParticleAutoInCamera(_iBlock.propEffect2Path, transform.position);
            // The pickup sound plays only for the group under local control.
            if (!string.IsNullOrEmpty(_iBlock.effectSound) && hero.groupCtrl.inControl)
                Pools.SpawnSound(_iBlock.effectSoundAssetName, transform.position);
            Destroy();
        }

        protected override void OnDeactivate()
        {
            if (_effect)
            {
                Pools.DespawnParticle(_effect);
                _effect = null;
            }
            _iBlock = null;
        }
    }
}
