/*
 * Protobuf contract for a skill definition with 36 required fields, plus derived views computed on
 * demand. Int codes are cast to ValidTarget, SkillBulletLinkType and HitBuffTarget. The sound and
 * trigger-effect paths are built once and cached, while the cast, emit, hit, bullet and fall paths
 * depend on the skin and are rebuilt per call. idHash caches the id's hash. buffParams turns the
 * two hit-buff slots into BuffParam entries by looking them up in LSData on first read.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using obneto.game.ls;

namespace obneto.game.model
{
    [Serializable, ProtoContract(Name = "ISkill")]
    public class ISkill : IBuffParams, IExtensible
    {
        [ProtoMember(1, IsRequired = true, Name = "id")] public string id { get; set; }
        [ProtoMember(2, IsRequired = true, Name = "shortId")] public int shortId { get; set; }
        [ProtoMember(3, IsRequired = true, Name = "name")] public string name { get; set; }
        [ProtoMember(4, IsRequired = true, Name = "icon")] public string icon { get; set; }
        [ProtoMember(5, IsRequired = true, Name = "description")] public string description { get; set; }
        [ProtoMember(6, IsRequired = true, Name = "cooldown")] public long cooldown { get; set; }
        [ProtoMember(7, IsRequired = true, Name = "cooldownUpgrade")] public long cooldownUpgrade { get; set; }
        [ProtoMember(8, IsRequired = true, Name = "storeCount")] public int storeCount { get; set; }
        [ProtoMember(9, IsRequired = true, Name = "skillType")] public int skillType { get; set; }
        [ProtoMember(10, IsRequired = true, Name = "aiType")] public int aiType { get; set; }
        [ProtoMember(11, IsRequired = true, Name = "validTarget")] public int validTarget { get; set; }
        [ProtoMember(12, IsRequired = true, Name = "bulletLinkType")] public int bulletLinkType { get; set; }
        [ProtoMember(13, IsRequired = true, Name = "hitBuffTaraget")] public int hitBuffTaraget { get; set; }
        [ProtoMember(14, IsRequired = true, Name = "hitRange")] public long hitRange { get; set; }
        [ProtoMember(15, IsRequired = true, Name = "triggerTime")] public long triggerTime { get; set; }
        [ProtoMember(16, IsRequired = true, Name = "castSound")] public string castSound { get; set; }
        [ProtoMember(17, IsRequired = true, Name = "castEffect")] public string castEffect { get; set; }
        [ProtoMember(18, IsRequired = true, Name = "emitEffect")] public string emitEffect { get; set; }
        [ProtoMember(19, IsRequired = true, Name = "hitEffect")] public string hitEffect { get; set; }
        [ProtoMember(20, IsRequired = true, Name = "bullet")] public string bullet { get; set; }
        [ProtoMember(21, IsRequired = true, Name = "fallEffect")] public string fallEffect { get; set; }
        [ProtoMember(22, IsRequired = true, Name = "triggerEffect")] public string triggerEffect { get; set; }
        [ProtoMember(23, IsRequired = true, Name = "hitBuff")] public int hitBuff { get; set; }
        /// <summary>
        /// Each hitBuff time or param has an Upgrade partner. buffParams copies each pair into
        /// duration/durationUpgrade, value/valueUpgrade or value2/value2Upgrade.
        /// </summary>
        [ProtoMember(24, IsRequired = true, Name = "hitBuffTime")] public long hitBuffTime { get; set; }
        [ProtoMember(25, IsRequired = true, Name = "hitBuffTimeUpgrade")] public long hitBuffTimeUpgrade { get; set; }
        [ProtoMember(26, IsRequired = true, Name = "hitBuffParam")] public long hitBuffParam { get; set; }
        [ProtoMember(27, IsRequired = true, Name = "hitBuffParamUpgrade")] public long hitBuffParamUpgrade { get; set; }
        [ProtoMember(28, IsRequired = true, Name = "hitBuffParam2")] public long hitBuffParam2 { get; set; }
        [ProtoMember(29, IsRequired = true, Name = "hitBuffParam2Upgrade")] public long hitBuffParam2Upgrade { get; set; }
        /// <summary>
        /// The second buff slot mirrors the first with the same seven-field layout on tags 30-36.
        /// </summary>
        [ProtoMember(30, IsRequired = true, Name = "hitBuff2")] public int hitBuff2 { get; set; }
        [ProtoMember(31, IsRequired = true, Name = "hitBuff2Time")] public long hitBuff2Time { get; set; }
        [ProtoMember(32, IsRequired = true, Name = "hitBuff2TimeUpgrade")] public long hitBuff2TimeUpgrade { get; set; }
        [ProtoMember(33, IsRequired = true, Name = "hitBuff2Param")] public long hitBuff2Param { get; set; }
        [ProtoMember(34, IsRequired = true, Name = "hitBuff2ParamUpgrade")] public long hitBuff2ParamUpgrade { get; set; }
        [ProtoMember(35, IsRequired = true, Name = "hitBuff2Param2")] public long hitBuff2Param2 { get; set; }
        [ProtoMember(36, IsRequired = true, Name = "hitBuff2Param2Upgrade")] public long hitBuff2Param2Upgrade { get; set; }

        /// <summary>
        /// These are plain casts with no range check, so a code without a named member still casts.
        /// For ValidTarget, 3 reads as Ground and Air together.
        /// </summary>
        public ValidTarget validTargetEnum => (ValidTarget)validTarget;
        public SkillBulletLinkType bulletLinkTypeEnum => (SkillBulletLinkType)bulletLinkType;
        public HitBuffTarget hitBuffTaragetEnum => (HitBuffTarget)hitBuffTaraget;

        private AssetName _castSoundAssetName;
        /// <summary>
        /// Cached on first read, so reassigning castSound afterwards does not change the returned
        /// AssetName.
        /// </summary>
        public AssetName castSoundAssetName => _castSoundAssetName ?? (_castSoundAssetName = new AssetName("battle/sound", castSound));
        private AssetName _triggerEffectPath;
        public AssetName triggerEffectPath => _triggerEffectPath ?? (_triggerEffectPath = new AssetName("battle/particle", triggerEffect));

        // 皮肤有 prefab 后缀时用皮肤包里的同名特效
        private static AssetName SkinPath(string effect, IUnitSkin skin) {
            // Example: effect "fire" with skin.prefab "_b" gives the name "fire_b" in the skin's
            // bundle. With no skin or an empty prefab, it stays "fire" under battle/particle.
            if (skin == null || string.IsNullOrEmpty(skin.prefab)) {
                return new AssetName("battle/particle", effect);
            }
            return new AssetName(skin.GetBundleName(), effect + skin.prefab);
        }
        /// <summary>
        /// Unlike the cached paths above, these build a fresh AssetName on every call because the
        /// result depends on the skin passed in.
        /// </summary>
        public AssetName GetCastEffectPath(IUnitSkin skin) { return SkinPath(castEffect, skin); }
        public AssetName GetEmitEffectPath(IUnitSkin skin) { return SkinPath(emitEffect, skin); }
        public AssetName GetHitEffectPath(IUnitSkin skin) { return SkinPath(hitEffect, skin); }
        public AssetName GetBulletPath(IUnitSkin skin) { return SkinPath(bullet, skin); }
        public string GetFallEffectPath(IUnitSkin skin) { return SkinPath(fallEffect, skin); }

        private int _hash;
        public int idHash {
            get {
                // Zero means not yet computed, so an id whose hash is exactly 0 is rehashed on
                // every read.
                if (_hash == 0)
                    _hash = id.GetHashCode();
                return _hash;
            }
        }

        private List<BuffParam> _buffParams;
        public List<BuffParam> buffParams {
            get {
                // Built once on first read with capacity 2. hitBuff fills the first entry and
                // hitBuff2 the second, each only if LSData.HasBuff accepts its index, so the list
                // holds zero, one or two entries in that order. Example: a valid hitBuff and an
                // invalid hitBuff2 give one entry built from the hitBuff fields. Field changes
                // after the first read are not picked up.
                if (_buffParams == null) {
                    _buffParams = new List<BuffParam>(2);
                    if (LSData.HasBuff(hitBuff)) {
                        IBuff iBuff = LSData.GetIBuffFromIndex(hitBuff);
                        // type is the looked-up buff's buffType cast to BuffType, while the times
                        // and params come from this skill, not from the buff.
                        _buffParams.Add(new BuffParam { type = (BuffType)iBuff.buffType, iBuff = iBuff,
                            duration = hitBuffTime, durationUpgrade = hitBuffTimeUpgrade,
                            value = hitBuffParam, valueUpgrade = hitBuffParamUpgrade,
                            value2 = hitBuffParam2, value2Upgrade = hitBuffParam2Upgrade });
                    }
                    if (LSData.HasBuff(hitBuff2)) {
                        IBuff iBuff = LSData.GetIBuffFromIndex(hitBuff2);
                        _buffParams.Add(new BuffParam { type = (BuffType)iBuff.buffType, iBuff = iBuff,
                            duration = hitBuff2Time, durationUpgrade = hitBuff2TimeUpgrade,
                            value = hitBuff2Param, valueUpgrade = hitBuff2ParamUpgrade,
                            value2 = hitBuff2Param2, value2Upgrade = hitBuff2Param2Upgrade });
                    }
                }
                return _buffParams;
            }
        }

        /// <summary>
        /// Keeps wire fields this contract does not declare, allocated by protobuf-net only when
        /// needed.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
