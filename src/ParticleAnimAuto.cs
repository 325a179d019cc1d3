using UnityEngine;

namespace obneto.game
{
    // like ParticleAuto, for effects played by an Animation: the effect lasts as long as its clip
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
