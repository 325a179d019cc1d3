/*
 * Uses the effect's Animation clip length as its lifetime and starts the clip as a side effect of
 * that lookup. Falls back to duration when there is no Animation or clip.
 */
using UnityEngine;

namespace obneto.game
{
    // 同 ParticleAuto, 用于 Animation 播放的特效: 特效时长就是动画片段的长度
    public class ParticleAnimAuto : ParticleAuto
    {
        protected override float GetDuration(ParticleFields fields)
        {
            var anim = fields ? fields.GetComponent<Animation>() : null;
            if (anim && anim.clip)
            {
                anim.Play();
                return anim.clip.length;
            }
            return base.GetDuration(fields);
        }
    }
}
