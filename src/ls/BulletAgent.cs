/*
 * A homing projectile that moves one FixedMath.One step toward its target each simulated frame.
 * Once within reach, it applies the damage computed when it was fired. It destroys itself after
 * the hit, or earlier if the target is gone, inactive or dead.
 */
using Lockstep;

namespace obneto.game.ls
{
    /// <summary>
    /// 追踪目标的子弹
    /// </summary>
    public class BulletAgent : Agent
    {
        const long speed = FixedMath.One;
        const int triggerMask = 1 << 30;

        HeroAgent _attacker;
        HeroAgent _target;
        HeroDamage _damage;

        public void Init(HeroAgent attacker, HeroAgent target)
        {
            _attacker = attacker;
            _target = target;
            attacker.GetDamageValue(out _damage);
            Body.contactMask = triggerMask;
            var dir = target.Body.Position - Body.Position;
            // Skipped when the bullet spawns exactly on the target, where the direction is zero.
            if (dir != Vector2d.zero)
                Body.Rotation = dir.ToRotation();
        }

        protected override void OnSimulate()
        {
            if (!_target || !_target.IsActive || _target.isDead)
            {
                Destroy();
                return;
            }
            var pos = Body.Position;
            var targetPos = _target.Body.Position;
            long reach = speed + _target.radius;
            // Reach is the step plus the target radius, and FastDistance is compared against its
            // square. The hit test comes before the move, so the direction normalized below is
            // never zero.
            if (pos.FastDistance(targetPos) <= reach * reach)
            {
                // If the attacker is inactive, the stored damage still lands, with null passed as
                // the attacker.
                var attacker = _attacker && _attacker.IsActive ? _attacker : null;
                _target.OnDamage(ref _damage, attacker);
                if (attacker && !_target.isDead && _target.CanBeSeeFollowXffect())
                    HeroXffect.SendBeida(attacker, _target, ref _damage);
                Destroy();
                return;
            }
            var dir = targetPos - pos;
            dir.Normalize();
            Body.Rotation = dir.ToRotation();
            Body.Position = pos + dir * speed;
        }

        protected override void OnDeactivate()
        {
            _attacker = null;
            _target = null;
        }
    }
}
