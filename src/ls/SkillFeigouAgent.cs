/*
 * Runs a hook as a state machine that advances once per simulation step. In Forward it moves speed
 * along the normalized direction and scans for the first attackable enemy within hitRadius; a hit
 * applies the skill's buffs and switches to Back, and so does reaching the skill's hitRange. In
 * Back it moves toward the owner, dragging the hooked hero with it, and switches to Destroy once
 * close, removing the goudaoshenbian buff. Losing the owner ends the hook early.
 */
using Lockstep;
using obneto.game.model;

namespace obneto.game.ls
{
    /// <summary>
    /// 飞钩: 向前飞出 hitRange, 钩住第一个敌人后拉回到队长身边
    /// </summary>
    public class SkillFeigouAgent : Agent
    {
        public enum State
        {
            Forward,
            Back,
            Destroy
        }

        /// <summary>
        /// Speed is three fifths of FixedMath.One per step, so a hitRange of three units takes
        /// about five steps.
        /// </summary>
        const long speed = FixedMath.One * 3 / 5;
        const long hitRadius = FixedMath.One / 2;
        const int triggerMask = 1 << 30;

        public State state { get; private set; }
        HeroAgent _owner;
        HeroAgent _hitAgent;
        ISkill _skill;
        int _level;
        Vector2d _dir;
        long _traveled;

        public void Init(HeroAgent owner, ISkill skill, int level, Vector2d dir)
        {
            _owner = owner;
            _skill = skill;
            _level = level;
            _dir = dir;
            // Normalizing keeps each step the length of speed, whatever the magnitude of dir.
            _dir.Normalize();
            _traveled = 0;
            _hitAgent = null;
            state = State.Forward;
            Body.contactMask = triggerMask;
            SetRadius(hitRadius);
        }

        protected override void OnSimulate()
        {
            if (state == State.Destroy)
                return;
            // If the owner is dead or gone, the hooked hero is released at once and loses the
            // goudaoshenbian buff.
            if (!_owner || !_owner.IsActive || _owner.isDead)
            {
                ClearHitAgent();
                state = State.Destroy;
                return;
            }
            if (state == State.Forward)
            {
                Body.Position = Body.Position + _dir * speed;
                _traveled += speed;
                var list = LSInfluenceManager.ScanEnemys(_owner.groupCtrl, _skill.validTargetEnum, Body.Position, hitRadius);
                for (int i = 0; i < list.Count; i++)
                {
                    var hero = list[i];
                    if (hero.isNotDead && hero.CanBeAttacked(_owner.groupCtrl))
                    {
                        Hit(hero);
                        break;
                    }
                }
                // The state check skips this when Hit has already turned the hook back.
                if (state == State.Forward && _traveled >= _skill.hitRange)
                    state = State.Back;
            }
            else
            {
                var ownerPos = _owner.Body.Position;
                var delta = ownerPos - Body.Position;
                // Within speed plus the owner's radius (both sides squared), one more step would
                // reach or pass the owner, so the hook ends here.
                if (Body.Position.FastDistance(ownerPos) <= (speed + _owner.radius) * (speed + _owner.radius))
                {
                    ClearHitAgent();
                    state = State.Destroy;
                    return;
                }
                delta.Normalize();
                Body.Position = Body.Position + delta * speed;
                // The hooked hero is pinned to the hook's position on every step.
                if (_hitAgent && _hitAgent.IsActive)
                    _hitAgent.Body.Position = Body.Position;
            }
        }

        void Hit(HeroAgent hero)
        {
            _hitAgent = hero;
            var userData = BuffUserData.Spawn();
            userData.heroData = _owner.heroData;
            userData.groupCtrl = _owner.groupCtrl;
            userData.attackValue = _owner.heroData.curAttack;
            hero.AddBuffs(_skill, _level, userData);
            state = State.Back;
        }

        public void ClearHitAgent()
        {
            if (_hitAgent && _hitAgent.IsActive)
                _hitAgent.RemoveBuff(BuffType.goudaoshenbian);
            _hitAgent = null;
        }

        protected override void OnDeactivate()
        {
            _owner = null;
            _hitAgent = null;
        }
    }
}
