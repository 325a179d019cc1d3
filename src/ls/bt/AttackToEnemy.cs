/*
 * Runs a hero's attack on heroAgent.target as a behaviour-tree action. OnStart compares the time
 * since the last landed attack with curAttackInterval. It then either waits in place or starts the
 * attack animation right away. OnUpdate counts frames down to the hit, then fires one of three
 * attack kinds: a link beam, a delayed bomber blast or a normal hit. It returns Success once the
 * animation's frames run out. OnEnd copies the attack's start time into the cooldown only if the
 * hit landed, clears the target and releases any spawned effects.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using obneto.game.model;
using Lockstep;

namespace obneto.game.ls.bt
{
    [TaskCategory("ls")]
    public class AttackToEnemy : HeroAction
    {
        /// <summary>
        /// Set by the AfterStand and PrecedeMove subclass constructors; those constructors differ
        /// only in this value.
        /// </summary>
        protected AttackTrigger _trigger;
        /// <summary>
        /// Holds the LSTime.time at which the last attack that reached its hit began; it persists
        /// across runs of this task and feeds the interval check in OnStart.
        /// </summary>
        private int _lastAttackTime = 0;
        private int _stayTime = 0; // 等待时间 
        private int _attackTime = 0; // 攻击时间 
        private int _attackHitTime = 0; // 攻击HIT时间
        private bool _hasAttack = false; // 攻击过
        private bool _initAttack = false; // 初始化了攻击
        private int _newAttackTime = 0; // 开始攻击的时间

        // 轰炸机
        // 隔一段时间后，在敌人身上创建一个效果
        // 然后就，产生效果
        private bool _bomberStart = false;
        private int _bomberTime = 0;

        // 连接攻击
        // _linkAttackStart 表示连接攻击开始了的，会每帧都伤害到目标的
        // _linkStart 和 _linkEnd 是连接的起始 和 连接的结束
        private bool _linkAttackStart = false;
        private ParticleFields _bomberChufa = null;
        private ParticleFields _linkStart = null;
        private ParticleFields _linkEnd = null;
        private ParticleFields _linkLine = null;
        private bool _linkEffect = false;
        private int _linkAttackFrameCur = 0;

        public override void OnPause(bool paused)
        {
            // Pushes the last attack far into the past, so the next OnStart attacks at once unless
            // curAttackInterval exceeds LSTime.time + 3600.
            _lastAttackTime = -3600;
        }

        public override void OnStart()
        {
            _initAttack = false;
            // 攻击间隔
            int interval = heroData.curAttackInterval;
            // Example: interval 30, last attack at 100, now 110 gives time 10 < 30, so _stayTime
            // is 20 and the hero waits 20 updates before InitAttack.
            int time = LSTime.time - _lastAttackTime;

            if (time < interval)
            {
                _stayTime = interval - time;
                InitStay();
            }
            else
            {
                _stayTime = 0;
                InitAttack();
            }
            // Turned off for the whole attack and restored in OnEnd.
            heroAgent.moveNeedRotation = false;

            // One task instance is reused across runs, so the bomber and link flags from the
            // previous run must be reset here.
            _bomberStart = false;
            _bomberTime = 0;

            _linkAttackStart = false;
        }

        protected void InitAttack()
        {
            _hasAttack = false;
            // Both counters drop by one per attacking update: the hit fires when _attackHitTime
            // reaches 0, and the task succeeds once _attackTime goes below 0.
            _attackTime = heroAgent.GetAttackTime();
            _attackHitTime = heroAgent.GetAttackHitTime();
            heroAgent.SetAttackState(AttackState.Attack);
            heroAgent.StartAttack();
            _initAttack = true;
            // Copied into _lastAttackTime by OnEnd only if the hit actually happened.
            _newAttackTime = LSTime.time;
        }

        protected void InitStay()
        {
            heroAgent.SetAttackState(AttackState.Wait);
        }

        public override TaskStatus OnUpdate()
        {
            // 在轰炸机
            if (_bomberStart)
            {
                // 结束了
                if (_bomberTime-- <= 0)
                {
                    // Post-decrement means a countdown of N ends on update N+1. This branch runs
                    // before the target check, so the bomb still goes off if the target has died.
                    DoBomberBomb();
                    return TaskStatus.Success;
                }

                return TaskStatus.Running;
            }

            HeroAgent target = heroAgent.target;

            if (!target || !target.IsActive)
            {
                return TaskStatus.Success;
            }

            // 连接攻击
            if (_linkAttackStart)
            {
                // While a link beam is active, the usual hit/animation countdown is skipped
                // entirely.
                return UpdateLinkAttack();
            }

            // 首先令怪旋转到当前对象方向上
            if (_stayTime <= 0 && _initAttack)
            {
                // 没有攻击了
                if (_attackTime < 0)
                {
                    // Example: hit time 5 and attack time 10 give the hit on update 6 and Success
                    // on update 12, when _attackTime has become -1.
                    return TaskStatus.Success;
                }

                // 同一阵营，可以攻击到自己
                // 不同阵营，判断能否攻击，能否被攻击
                if (heroAgent.groupCtrl != target.groupCtrl)
                {
                    // A target in the same group is attacked without the CanAttack / CanBeAttacked
                    // checks.
                    if (!heroAgent.CanAttack() || !target.CanBeAttacked(groupCtrl))
                    {
                        return TaskStatus.Success;
                    }
                }

                // 攻击时间到了
                if (!_hasAttack && _attackHitTime <= 0)
                {
                    // Set before firing so that each InitAttack produces exactly one hit.
                    _hasAttack = true;
                    ISkill iSkill = heroData.iSkill;

                    // 连接类型的
                    if (iSkill.bulletLinkTypeEnum == SkillBulletLinkType.Link)
                    {
                        // The choice is ordered: link-type skills first, then a skill with
                        // triggerTime > 0 becomes a bomber, and anything else is a normal attack.
                        StartLinkAttack();
                    }
                    // 轰炸机
                    else if (heroData.iSkill.triggerTime > 0)
                    {
                        DoBomberAttack();
                    }
                    // 正常攻击
                    else
                    {
                        DoNormalAttack();
                    } 
                }

                heroAgent.AttackTurnDirection(target);

                _attackHitTime--;
                _attackTime--;
            }
            else
            {
                // 看对方是否在攻击范围内 在攻击范围内 站立 不能 则追
                long distanceToTarget;
                if (!heroAgent.IsInAttackRange(target, out distanceToTarget))
                {
                    // Only the waiting phase checks range; Failure lets the tree move the hero
                    // instead of waiting.
                    return TaskStatus.Failure;
                }

                heroAgent.AttackTurnDirection(target);

                // 到了攻击时间
                if (_stayTime <= 0)
                {
                    // 重新初始化攻击完成
                    InitAttack();
                }

                // After InitAttack runs at _stayTime 0, this makes it -1, so the next update
                // enters the attack branch. With _stayTime 20, InitAttack runs on update 21.
                _stayTime--;
            }


            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            if (_initAttack)
            {
                // EndAttack is only paired with a StartAttack that actually ran.
                heroAgent.EndAttack();
            }

            if (_hasAttack)
            {
                // An attack interrupted before its hit does not start a new cooldown.
                _lastAttackTime = _newAttackTime;
            }

            // The target is dropped on every exit, so an enemy-selection condition has to set it
            // again before the next attack.
            heroAgent.target = null;
            heroAgent.moveNeedRotation = true;
            heroAgent.SetAttackState(AttackState.Stay);

            // 取消标志
            if (_bomberStart && _bomberChufa)
            {
                Pools.DespawnParticle(_bomberChufa);
                _bomberChufa = null;
            }

            if (_linkAttackStart)
            {       
                EndLinkAttack();
            }
        }


        // 正常攻击 发射一个子弹或者直接伤害
        protected void DoNormalAttack()
        {
            HeroAgent target = heroAgent.target;

            // 计算一个子弹
            if (heroData.hasBullet)
            {
                // Bullets take precedence; direct damage is used only for units without a bullet,
                // either as an area hit when hitRange > 0 or as a single-target hit otherwise.
                BulletCreator.Create(heroAgent, target);
            }
            // 直接伤害
            else
            {
                // 隔范围+攻击
                if (heroData.hitRange > 0)
                {
                    RangeAttack(groupCtrl, heroAgent);
                }
                else
                {
                    HeroDamage hd;
                    target.OnDamage(heroAgent, out hd);

                    // The follow-up effect is sent only to a target that survived the damage and
                    // can show it.
                    if (!target.isDead && target.CanBeSeeFollowXffect())
                    {
                        HeroXffect.SendBeida(heroAgent, target, ref hd);
                    }
                }
            }

            // 攻击的时候发射一个特效
            ISkill iSkill = heroData.iSkill;

            if (!string.IsNullOrEmpty(iSkill.emitEffect))
            {
                // The sprite's negated z angle is passed as a y rotation for the 3D effect.
                Pools.SpawnParticleAutoInCamera(iSkill.GetEmitEffectPath(heroData.iUnitSkin), transform.position, transform.localScale.x, new UnityEngine.Vector3(0, -transform.localEulerAngles.z, 0));
            }
        }

        // 轰炸机攻击
        protected void DoBomberAttack()
        {
            _bomberStart = true;
            // The fixed-point triggerTime is converted to a frame count for the countdown in
            // OnUpdate. The marker effect is scaled by curEffectScale times hitRange.
            _bomberTime = LSExtends.ToFrame(heroData.iSkill.triggerTime);
            float scaling = heroData.curEffectScale * Lockstep.FixedMath.ToFloat(heroData.iSkill.hitRange);
            _bomberChufa = Pools.SpawnParticleInCamera(heroData.iSkill.triggerEffectPath, transform.position, false, scaling, new UnityEngine.Vector3(0, -transform.localEulerAngles.z, 0));
        }

        // 轰炸机爆炸
        protected void DoBomberBomb()
        {
            // 创建一个下落特效
            float scaling = heroData.curEffectScale * Lockstep.FixedMath.ToFloat(heroData.iSkill.hitRange);
            Vector3 rotation = new Vector3(0, -transform.localEulerAngles.z, 0);
            string path = heroData.iSkill.GetFallEffectPath(heroData.iUnitSkin);
            // Spawns the falling effect, deals area damage around this hero, and then kills the
            // bomber itself through DeadFromForce.
            Pools.SpawnParticleAutoInCamera(path, transform.position, scaling, rotation);

            // 伤害敌人 造成范围伤害
            RangeAttack(groupCtrl, heroAgent);

            // 自杀
            groupCtrl.DeadFromForce(heroAgent);
        }

        // 范围攻击 造成伤害+特效
        public static void RangeAttack(GroupCtrl groupCtrl, HeroAgent heroAgent)
        {
            HeroData heroData = heroAgent.heroData;
            // The search radius is hitRange plus the attacker's own curRadius, measured from its
            // body position. Every enemy found is damaged.
            FastList<HeroAgent> heroList = EnemyInRange.FindEnemys(groupCtrl, heroAgent.validTarget, heroAgent.Body.Position, heroData.hitRange + heroData.curRadius);
            
            for (int i = 0; i < heroList.Count; i++)
            {
                HeroAgent enemy = heroList[i];
                HeroDamage hd;
                enemy.OnDamage(heroAgent, out hd);
                if (!enemy.isDead && enemy.CanBeSeeFollowXffect())
                {
                    HeroXffect.SendBeida(heroAgent, enemy, ref hd);
                }
            }
        }

        protected void StartLinkAttack()
        {
            // 标识开始了连接攻击
            _linkAttackStart = true;

            // 不是一开始就播放的
            _linkEffect = false;
            // Starting the counter at the interval makes the first UpdateLinkAttack deal damage
            // immediately.
            _linkAttackFrameCur = heroData.curAttackInterval;
        }

        protected void EndLinkAttack()
        {
            // The effects exist only if UpdateLinkAttack managed to spawn them; the line is
            // unlinked before it is despawned.
            if (_linkEffect)
            { 
                Pools.DespawnParticle(_linkStart);
                Pools.DespawnParticle(_linkEnd);
                _linkLine.GetUserData<ParticleLink>().Unlink();
                Pools.DespawnParticle(_linkLine);

                _linkStart = null;
                _linkEnd = null;
                _linkLine = null;
            }
        }

        /// <summary>
        /// Runs every update while the beam lasts, handling the beam visuals, periodic damage and
        /// whether the current target is still the best choice.
        /// </summary>
        protected TaskStatus UpdateLinkAttack()
        {
            HeroAgent target = heroAgent.target;
            IUnit iUnit = heroData.iUnit;

            heroAgent.AttackTurnDirection(target);

            Vector3 curPos = transform.position;
            Vector3 tarPos = target.transform.position;

            // 显示子弹
            if (!_linkEffect && Pools.InCamera11(curPos))
            {
                ISkill iSkill = heroData.iSkill;

                _linkStart = Pools.SpawnParticle(iSkill.GetCastEffectPath(heroData.iUnitSkin));
                _linkEnd = Pools.SpawnParticle(iSkill.GetHitEffectPath(heroData.iUnitSkin));
                _linkLine = Pools.SpawnParticle(iSkill.GetBulletPath(heroData.iUnitSkin));

                _linkStart.follow.Follow(heroAgent, heroAgent.pointChushou);
                _linkEnd.follow.Follow(target);
                _linkLine.GetUserData<ParticleLink>().Link(heroAgent.pointChushou, target.transform);

                _linkEffect = true;
            }
            

            // 连接攻击只能单独攻击
            if (_linkAttackFrameCur++ >= heroData.curAttackInterval)
            {
                target.OnDamage(heroAgent);
                _linkAttackFrameCur = 0;
            }

            // 找到怪，如果怪是会社攻击到的
            HeroAgent nowEnemy = EnemyInRange.FindEnemy(groupCtrl, heroAgent);

            // 换过敌人了
            if (target != nowEnemy)
            {
                // FindEnemy is re-evaluated every update; a different best enemy, or none (null),
                // ends the beam.
                return TaskStatus.Success;
            }

            return TaskStatus.Running;
        }
    }

    [TaskCategory("ls")]
    public class AttackToEnemyAfterStand : AttackToEnemy
    {
        public AttackToEnemyAfterStand()
        {
            // Only _trigger differs from the base attack.
            _trigger = AttackTrigger.AfterStand;
        }

        
    }

    [TaskCategory("ls")]
    public class AttackToEnemyPrecedeMove : AttackToEnemy
    {
        public AttackToEnemyPrecedeMove()
        {
            _trigger = AttackTrigger.PrecedeMove;
        }

    }
}
