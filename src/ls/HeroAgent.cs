/*
 * Runs one pooled hero unit in the lockstep battle, linking its simulation state in HeroData to
 * the physics body, the buff system, animations, the overhead tip and visual effects. The
 * lifecycle overrides spawn the visual prefab, build HeroData from the hero parameter, reset
 * per-activation state and hand pooled objects back on deactivation. Each simulation tick advances
 * the buff system and regeneration. Buff add and remove callbacks, damage, soul pickups and touch
 * commands all write into HeroData and then refresh dependent values such as speed, radius,
 * collision priority, alpha and the HP bar. Almost every member reads through heroData, so they
 * need it set between OnSetParam and OnDeactivate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BehaviorDesigner.Runtime;
using obneto.game.model;
using Lockstep;
using msgmodel;
using UnityEngine;
using AmType = obneto.game.model.AmType;
using Vector2d = Lockstep.Vector2d;

namespace obneto.game.ls
{
    /// <summary>
    /// A hero agent whose gameplay numbers live in heroData, while this class handles the body,
    /// visuals, UI and reactions to buffs, damage and contacts.
    /// </summary>
    public class HeroAgent : Agent
    {
        /// <summary>
        /// Behaviour tree component found on setup; it is enabled on each initialize and disabled
        /// on deactivate.
        /// </summary>
        private BehaviorTree _btTree;
        /// <summary>
        /// Rebuilt from heroParam in OnSetParam and set to null in OnDeactivate, so the many
        /// properties that read it fail outside an active lifetime.
        /// </summary>
        public HeroData heroData;
        private Move _move;
        /// <summary>
        /// Taken from a pool on initialize only when hasBuffSystem is true, and returned on
        /// deactivate; it stays null otherwise, which is why every buff call checks it first.
        /// </summary>
        private BuffSystem _buffSystem;
        private IAi _ai;
        /// <summary>
        /// 透明度
        /// </summary>
        public const float yinshenAlpha = 0.5f;
        /// <summary>
        /// 平均速度
        /// </summary>
        private long _speedAveraging = 0;

        private HeroAgent _target;

        /// <summary>
        /// Nesting depth of OnDamage; death handling and HP bar updates run only when it is 1, so a
        /// damage call started while another is in progress does not repeat them.
        /// </summary>
        private int _inDamgeDepth = 0;
        /// <summary>
        /// 残血比例
        /// </summary>
        private const long canxuePercent = 13107;
        /// <summary>
        /// 每级 对应1HP
        /// </summary>
        public const int BaseBattleNum = 5;

        /// <summary>
        /// Position of the last click command, written by Execute and handed out once by
        /// TouchClickPop.
        /// </summary>
        private Vector2d _clickPos;
        /// <summary>
        /// LSPlay status
        /// </summary>
        [NonSerialized]
        private MoveState _moveState;
        [NonSerialized]
        private AttackState _attackState;

        protected const string AnimAttack = "attack";
        protected const string AnimAttack1 = "attack1";
        protected const string AnimStand = "stand";
        protected const string AnimRun = "run";
        /// <summary>
        /// Interpolation factor passed to Lerp by the three turning methods.
        /// </summary>
        public const long turningSpeed = (FixedMath.One - 39322);
        public HeroAgent()
        {
        }
        /// <summary>
        /// Controls whether OnSetup subscribes OnContactEnter to body contacts; subclasses may
        /// override it.
        /// </summary>
        public virtual bool needContact { get { return true; } }

        /// <summary>
        /// Visual prefab instance from the agent pools, parented under this transform;
        /// OnAgentDestroy returns it to the pool that matches the unit's AmType.
        /// </summary>
        private Transform _spawned;

        /// <summary>
        /// Component on the spawned prefab holding the animator, alpha, scale and colour; several
        /// methods skip work when it is missing.
        /// </summary>
        protected HeroFields _heroFields;
        protected HeroTip _heroTip;
        /// <summary>
        /// 变鬼王的特效
        /// </summary>
        private ParticleFields _xftBianguowang;

        /// <summary>
        /// Looping particle effect per buff instance, so one buff never spawns two; entries are
        /// despawned when the buff is removed or in ClearBuffParticles.
        /// </summary>
        private Dictionary<Buff, ParticleFields> _buffParticles = new Dictionary<Buff, ParticleFields>();

        /// <summary>
        /// Runs once per agent: grabs the behaviour tree and Move ability and wires contact and
        /// move events, so none of these are re-subscribed on later activations.
        /// </summary>
        protected override void OnSetup()
        {
            _btTree = gameObject.GetComponent<BehaviorTree>();
            if (needContact)
            {
                Body.onContactEnter += OnContactEnter;
            }
            _move = GetAbility<Move>();
            if (_move)
            {
                // Collision priority depends on whether the hero is moving, so it is recomputed
                // whenever movement starts or stops.
                _move.onStartMove += UpdatePriorty;
                _move.onStopMove += UpdatePriorty;
            }
        }

        /// <summary>
        /// Builds fresh HeroData for the current parameter and sets a back-reference to this agent,
        /// which OnDeactivate clears.
        /// </summary>
        protected override void OnSetParam()
        {
            heroData = new HeroData(heroParam);
            heroData.heroAgent = this;
        }

        public Move move { get { return _move; } }

        public int formationIndex { get { return heroParam.formationIndex; } }

        public virtual bool hasBuffSystem { get { return true; } }
        public virtual AssetName deadPrefabPath { get { return BattleLSScene.xft_dead; } }

        public IAi ai { get { return _ai; } }

        public bool isSummon { get { return heroParam.bornType == HeroBornType.Summon; } }

        public int level { get { return heroParam.level; } }

        /// <summary>
        /// Formation speed multiplier, FixedMath.One outside formation moves, so the multiplication
        /// in UpdateSpeed leaves speed unchanged.
        /// </summary>
        long _formationSpeed = FixedMath.One;
        /// <summary>
        /// Resets everything per activation; it reads heroData, so OnSetParam must already have run
        /// for this activation.
        /// </summary>
        protected override void OnInitialize()
        {
            Body.contactId = iUnit.contactId;
            if (_btTree)
            {
                _btTree.EnableBehavior();
            }
            // Air units ignore layer 0 on their body and fly; ground units use the same layer
            // again, since a pooled body may carry the previous owner's setting.
            if (iUnit.amTypeEnum == AmType.Air)
            {
                Body.ignoreLayer0 = true;
                if (move)
                {
                    move.isFly = true;
                }
            }
            else
            {
                Body.ignoreLayer0 = false;
                if (move)
                {
                    move.isFly = false;
                }
            }
            SetRadius(heroData.curRadius);
            // _speedAveraging is zeroed first and SetSpeedAveraging then stores the current speed
            // and pushes the combined speed to Move straight away.
            _speedAveraging = 0;
            SetSpeedAveraging(heroData.curSpeed);
            Body.Priority = 0;
            Body.hasColliderId = true;
            moveNeedRotation = true;
            Play(Anim.Stand);
            if (hasBuffSystem)
            {
                // Each activation gets a buff system from the pool and routes its add and remove
                // notifications to OnBuffChange.
                _buffSystem = Pools.pools.buffSystems.Spawn();
                _buffSystem.onBuffChange = OnBuffChange;
            }
            _formationSpeed = FixedMath.One;
            isMovingFormation = false;
            cannotUpdatePriorty = false;
            breakBehaviorTreeOnce = false;
            _clickPos = Vector2d.zero;
            touchClick = false;
            touchDragPoint = Vector2d.zero;
            touchDrag = false;
            _moveState = MoveState.Stay;
            _attackState = AttackState.Stay;
            // The tip must exist before GroupBuffChixuInitialize, which writes to
            // _heroTip.heroPropTip.
            AddTip(groupCtrl.name);
            GroupBuffChixuInitialize();
        }

        /// <summary>
        /// Undoes OnInitialize; GroupBuffChixuDeactivate runs first because it reads isCaptain
        /// through heroData, which is set to null further down.
        /// </summary>
        protected override void OnDeactivate()
        {
            GroupBuffChixuDeactivate();
            if (_buffSystem != null)
            {
                // Returns the buff system to the pool; clearing the field stops later AddBuffs or
                // RemoveBuff calls from reaching a pooled instance.
                Pools.pools.buffSystems.Despawn(_buffSystem);
                _buffSystem = null;
            }
            if (_btTree)
            {
                _btTree.DisableBehavior();
            }
            // Breaks the link both ways so the stale HeroData no longer points at this reused
            // agent.
            heroData.heroAgent = null;
            heroData = null;
            _clickPos = Vector2d.zero;
            touchClick = false;
            touchDrag = false;
            touchDragPoint = Vector2d.zero;
            _moveState = MoveState.Stay;
            _attackState = AttackState.Stay;
            _target = null;
            moveNeedRotation = true;
            breakBehaviorTreeOnce = false;
            _xftBianguowang = null;
            _inDamgeDepth = 0;
            ClearNeedPlaySkill();
            // Despawns looping buff effects still attached, because their buffs are dropped with
            // the buff system and will never send a remove callback here.
            ClearBuffParticles();
            RemoveTip();
        }

        /// <summary>
        /// A contact with a soul body is eaten only when both sides are active and
        /// LSBattleManager.RemoveHun accepts the removal; RemoveHun is tested last, so it runs only
        /// after the activity checks pass, and a false result leaves the soul for others. Prop
        /// contacts apply the prop's buff to this hero.
        /// </summary>
        protected virtual void OnContactEnter(LSBody other)
        {
            if (other.Layer == (int)LayerEnum.Hun)
            {
                var hun = (HunAgent)other.Agent;
                if (IsActive && hun.IsActive && groupCtrl.isActive && LSBattleManager.instance.RemoveHun(hun))
                {
                    OnEatHun(other);
                    hun.Destroy();
                }
            }
            else if (other.Layer == (int)LayerEnum.Prop)
            {
                var prop = (PropAgent)other.Agent;
                prop.AddBuff(this);
            }
        }

        /// <summary>
        /// Per lockstep tick: buff timers advance first, then HP regeneration.
        /// </summary>
        protected override void OnSimulate()
        {
            if (_buffSystem != null)
            {
                _buffSystem.Simulate();
            }
            Recovery();
        }
        #region 杂项
        /// <summary>
        /// Debug text of name, group name and unit id, for example "Hero(GroupA,12)".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}({1},{2})", name, groupCtrl.name, heroData.iUnit.id);
        }

        #endregion
        #region 行为树
        /// <summary>
        /// Set by BreakBehaviorTree and cleared on initialize and deactivate.
        /// </summary>
        public bool breakBehaviorTreeOnce { get; set; }

        /// <summary>
        /// 直接打断行为树
        /// </summary>
        public void BreakBehaviorTree()
        {
            breakBehaviorTreeOnce = true;
        }
        #endregion
        #region 碰撞优先级
        /// <summary>
        /// When true, UpdatePriorty leaves Body.Priority unchanged.
        /// </summary>
        public bool cannotUpdatePriorty { get; set; }
        /// <summary>
        /// Sets Body.Priority according to the collision mode in LSSetting; a higher value
        /// presumably wins the push between two bodies.
        /// </summary>
        public void UpdatePriorty()
        {
            if (cannotUpdatePriorty)
                return;
            switch (LSSetting.SettingHeroCollideType)
            {
                // In this mode a moving hero yields to a standing one: yuandidazhuan 40, standing
                // captain 30, standing hero 20, moving captain 10, moving hero 0.
                case HeroCollideType.PushWithoutStand:
                    {
                        //行走状态优先级小，反弹状态优先级大，队长状态优先
                        if (buff_yaundidazhuan)
                        {
                            Body.Priority = 40;
                        }
                        else if (move && move.IsMoving)
                        {
                            if (isCaptain)
                            {
                                Body.Priority = 10;
                            }
                            else
                            {
                                Body.Priority = 0;
                            }
                        }
                        else
                        {
                            if (isCaptain)
                            {
                                Body.Priority = 30;
                            }
                            else
                            {
                                Body.Priority = 20;
                            }
                        }
                        break;
                    }
                case HeroCollideType.HeroPriorty:
                    {
                        // Priority comes straight from the unit's configured weight.
                        Body.Priority = iUnit.weight;
                        break;
                    }
                default:// 队长优先，强碰撞
                    {
                        // Default mode: the captain gets 50 and every other hero 0, whether moving
                        // or not.
                        if (isCaptain)
                        {
                            Body.Priority = 50;
                        }
                        else
                        {
                            Body.Priority = 0;
                        }
                        break;
                    }
            }
        }
        #endregion
        #region 透明度
        /// <summary>
        /// Current animated alpha of the visual, or 0 when there is no HeroFields.
        /// </summary>
        public float alphaAnim
        {
            get
            {
                return _heroFields ? _heroFields.alphaAnim : 0;
            }
        }

        public float alphaFinal { get { return _heroFields ? _heroFields.alphaFinal : 0; } }

        /// <summary>
        /// True when the locally controlled group is not an enemy of this hero's group, or when it
        /// can see into the bush with this hero's shucongId; false when no group is controlled.
        /// </summary>
        public bool CanSeeByGroupCtrlInCtrl()
        {
            var ctrl = LSBattleManager.instance.groupCtrlInCtrl;
            if (ctrl != null && (!ctrl.IsEnemy(groupCtrl) || ctrl.CanSeeShucong(shucongId)))
                return true;
            return false;
        }

        /// <summary>
        /// Picks the hero's alpha and tip visibility for the local viewer: own and allied heroes
        /// stay visible but go half transparent under yinshen or when hidden in a bush without
        /// attacking; enemies under buff_yinshen vanish; enemies hidden in a bush show half
        /// transparent only while attacking or when the viewer can see that bush.
        /// </summary>
        public void UpdateAlpha()
        {
            float alpha;
            var ctrl = LSBattleManager.instance.groupCtrlInCtrl;
            if (groupCtrl.inControl || (ctrl != null && !ctrl.IsEnemy(groupCtrl)))
            {
                alpha = buff_yinshen || buff_yinbi_noattack ? yinshenAlpha : 1.0f;
                // For the viewer's own side the tip is always shown, even while the hero is half
                // transparent.
                SetTipVisible(true);
            }
            else if (buff_yinshen)
            {
                alpha = 0;
                SetTipVisible(false);
            }
            else if (buff_yinbi && shucongId != -1)
            {
                if (isAttacking || CanSeeByGroupCtrlInCtrl())
                {
                    alpha = yinshenAlpha;
                    SetTipVisible(true);
                }
                else
                {
                    alpha = 0;
                    SetTipVisible(false);

                }
            }
            else
            {
                alpha = 1.0f; SetTipVisible(true);
            }
            // The same alpha goes to the hero, its buff particles and the bianguowang effect so
            // they fade together.
            _heroFields.SetAlpha(alpha, 0.15f);
            UpdateBuffParticlesAlpha(alpha);
            if (_xftBianguowang)
            {
                _xftBianguowang.alpha = alpha;
            }
        }
        #endregion
        #region 攻击
        /// <summary>
        /// Lives in heroData; reads false and writes are ignored once heroData has been cleared.
        /// </summary>
        public bool isAttacking
        {
            get
            {
                return heroData != null && heroData.isAttacking;
            }
            protected set
            {
                if (heroData != null)
                {
                    heroData.isAttacking = value;
                }
            }
        }

        /// <summary>
        /// Visibility in a bush depends on isAttacking, so alpha is recomputed as soon as an attack
        /// starts and again when it ends.
        /// </summary>
        public void StartAttack()
        {
            isAttacking = true;
            UpdateAlpha();
        }

        public void EndAttack()
        {
            isAttacking = false;
            UpdateAlpha();
        }

        #endregion
        #region buff

        /// <summary>
        /// Buffs are ignored on dead heroes and on agents without a buff system.
        /// </summary>
        public void AddBuffs(IBuffParams buffParams, int level, BuffUserData userData = null)
        {
            if (isDead)
                return;
            if (_buffSystem != null)
            {
                _buffSystem.Add(buffParams, level, userData);
            }
        }


        public void RemoveBuff(BuffType type)
        {
            if (_buffSystem != null)
            {
                _buffSystem.Remove(type);
            }
        }

        public Buff GetBuff(BuffType type)
        {
            if (_buffSystem != null)
            {
                return _buffSystem.GetBuff(type);
            }
            return null;
        }

        public long buff_huansu { get { return heroData.buff_huansu; } protected set { heroData.buff_huansu = value; } }
        public bool buff_chaofeng { get { return heroData.buff_chaofengAgent != null && heroData.buff_chaofengAgent.isActive; } }
        public long buff_huifutisheng { get { return heroData.buff_huifutisheng; } protected set { heroData.buff_huifutisheng = value; } }
        /// <summary>
        /// True only while the hero has yinbi, is inside a bush (shucongId not -1) and is not
        /// attacking.
        /// </summary>
        public bool buff_yinbi_noattack { get { return buff_yinbi && !isAttacking && shucongId != -1; } }
        public bool buff_yinbi { get { return heroData.buff_yinbi; } protected set { heroData.buff_yinbi = value; } }
        /// <summary>
        /// True when either the hero's own yinshen or the group-wide yinshen is active.
        /// </summary>
        public bool buff_yinshen { get { return heroData.buff_yinshen || heroData.buff_group_yinshen; } }
        public long buff_fengkou { get { return heroData.buff_fengkou; } set { heroData.buff_fengkou = value; } }
        public bool buff_yaundidazhuan { get { return heroData.buff_yaundidazhuan; } set { heroData.buff_yaundidazhuan = value; } }
        public long buff_tixingbianda { get { return heroData.buff_tixingbianda; } set { heroData.buff_tixingbianda = value; } }
        public long buff_attackSpeedUp { get { return heroData.buff_attackSpeedUp; } set { heroData.buff_attackSpeedUp = value; } }
        public long buff_attackAdd { get { return heroData.buff_attackAdd; } set { heroData.buff_attackAdd = value; } }
        public bool buff_yidongxianzhi { get { return heroData.buff_yidongxianzhi; } set { heroData.buff_yidongxianzhi = value; } }
        public bool buff_xuanyun { get { return heroData.buff_xuanyun; } }
        public bool buff_goudaoshenbian { get { return heroData.buff_goudaoshenbianAgent != null; } }

        /// <summary>
        /// Callback from the buff system with add true when a buff starts and false when it ends;
        /// each case undoes on removal what it did on add, then refreshes whichever derived value
        /// depends on it.
        /// </summary>
        public void OnBuffChange(Buff buff, bool add)
        {
            switch (buff.type)
            {
                case BuffType.huansu:
                    {
                        if (add)
                        {
                            // Adding subtracts the buff value from the huansu multiplier and
                            // removing adds it back, so stacked buffs cancel exactly; UpdateSpeed
                            // then applies the new multiplier.
                            buff_huansu = FixedMath.Sub(buff_huansu, buff.value);
                        }
                        else
                        {
                            buff_huansu = FixedMath.Add(buff_huansu, buff.value);
                        }
                        UpdateSpeed();
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.huifu:
                    {
                        if (add)
                        {
                            // Heals once on add; nothing is reversed on removal.
                            OnHealPercent(buff.value);
                        }
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.chaofeng:
                    {

                        if (add)
                        {
                            // The buff's sender is stored as the chaofeng source and the speed
                            // factor drops to half of One until removal restores One.
                            var heroData = buff.userData.heroData;
                            this.heroData.buff_chaofengAgent = heroData;
                            this.heroData.buff_chaofengJiansu = FixedMath.One / 2;
                        }
                        else
                        {
                            this.heroData.buff_chaofengAgent = null;
                            this.heroData.buff_chaofengJiansu = FixedMath.One;
                        }
                        UpdateSpeed();
                        ChangeBuffEffect(buff, add);
                        // The local captain also triggers the beikong UI notice; the same check
                        // appears in the other crowd-control cases.
                        if (add && groupCtrl.inControl && isCaptain)
                        {
                            LSBattleManager.instance.uiZhandou.ShowBeikong();
                        }
                        break;
                    }
                case BuffType.huifutisheng:
                    {
                        if (add)
                        {
                            buff_huifutisheng = buff.value;
                        }
                        else
                        {
                            buff_huifutisheng = 0;
                        }
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.yinbi:
                    {
                        // Alpha is recomputed only when the flag actually changes.
                        if (buff_yinbi != add)
                        {
                            buff_yinbi = add;
                            UpdateAlpha();
                        }
                        break;
                    }
                case BuffType.fengkoujiajiansu:
                    {
                        if (add)
                        {
                            // The userData flag picks the direction: speed-up sets One plus value,
                            // slow-down sets One minus value2, and removal resets to One.
                            var speedUp = buff.userData.fengkoujiajiansu;
                            if (speedUp)
                            {
                                buff_fengkou = FixedMath.One + buff.value;
                            }
                            else
                            {
                                buff_fengkou = FixedMath.One - buff.value2;
                            }
                        }
                        else
                        {
                            buff_fengkou = FixedMath.One;
                        }
                        UpdateSpeed();
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.yinshen:
                    {
                        heroData.buff_yinshen = add;
                        UpdateAlpha();
                        break;
                    }
                case BuffType.yuandidazhuan:
                    {
                        // While the group has buff_wudi this buff can never set the flag; a remove
                        // callback clears it as well.
                        if (groupCtrl.buff_wudi)
                            this.buff_yaundidazhuan = false;
                        else
                        {
                            this.buff_yaundidazhuan = add;
                            if (add && groupCtrl.inControl && isCaptain)
                            {
                                LSBattleManager.instance.uiZhandou.ShowBeikong();
                            }
                        }
                        break;
                    }
                case BuffType.zaochengshanghai:
                    {
                        if (add)
                        {
                            // Damage is value plus value2 times the stored attack, for example 100
                            // plus half of 80 gives 140, credited to the sender's group when known
                            // and otherwise to the attack name.
                            var userData = buff.userData;
                            HeroDamage value;
                            if (userData.groupCtrl != null)
                            {
                                HeroDamage.Create(out value, userData.groupCtrl, buff.value + FixedMath.Mul(buff.value2, userData.attackValue));
                            }
                            else
                            {
                                HeroDamage.Create(out value, userData.attackName, buff.value + FixedMath.Mul(buff.value2, userData.attackValue), 0);
                            }
                            OnDamage(ref value);
                        }
                        break;
                    }
                case BuffType.zaochengshanghaiPercent:
                    {
                        if (add)
                        {
                            var userData = buff.userData;
                            HeroDamage value;
                            if (userData.groupCtrl != null)
                            {
                                // Damage is buff.value times this hero's hpMax, so it scales with
                                // the target's own maximum HP.
                                HeroDamage.Create(out value, userData.groupCtrl, FixedMath.Mul(buff.value, heroData.hpMax));
                            }
                            else
                            {
                                HeroDamage.Create(out value, userData.attackName, FixedMath.Mul(buff.value, heroData.hpMax), 0);
                            }
                            OnDamage(ref value);
                        }
                        break;
                    }
                case BuffType.yidongxianzhi:
                    {
                        buff_yidongxianzhi = add;
                        if (add && groupCtrl.inControl && isCaptain)
                        {
                            LSBattleManager.instance.uiZhandou.ShowBeikong();
                        }
                        break;
                    }
                case BuffType.chixujiagong:
                    {
                        // Each stack adds the sender's current attack and stores it in userData,
                        // so removal subtracts the amount once added even if the sender's attack
                        // has changed since. Stacks of 10 and 15 give count 2 and total 25;
                        // removing the first leaves count 1 and total 15, and the last removal
                        // resets to 0.
                        var sender = buff.userData.heroData;
                        if (add)
                        {
                            heroData.buff_chixujiagongCount++;
                            buff.userData.attackValue = sender.curAttack;
                            heroData.buff_chixujiagong += buff.userData.attackValue;
                        }
                        else
                        {
                            heroData.buff_chixujiagongCount--;
                            if (heroData.buff_chixujiagongCount <= 0)
                            {
                                heroData.buff_chixujiagong = 0;
                            }
                            else
                            {
                                if (sender != null)
                                {
                                    heroData.buff_chixujiagong -= buff.userData.attackValue;
                                }
                                else
                                {
                                    heroData.buff_chixujiagong = 0;
                                }
                            }
                        }
                        UpdateChixujiagongTip();
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.chixujiagongsuodingmubiao:
                    {
                        // Stacks from one sender accumulate curAttack times value; a stack from a
                        // different sender resets the total and switches the lock to that sender,
                        // and any removal clears both.
                        var sender = buff.userData.heroData;
                        if (add)
                        {
                            if (sender != heroData.buff_chixujiagongLock)
                            {
                                heroData.buff_chixujiagongLockValue = 0;
                                heroData.buff_chixujiagongLock = sender;
                            }
                            heroData.buff_chixujiagongLockValue += FixedMath.Mul(heroData.curAttack, buff.value);
                        }
                        else
                        {
                            heroData.buff_chixujiagongLockValue = 0;
                            heroData.buff_chixujiagongLock = null;
                        }
                        break;
                    }
                case BuffType.xuanyun:
                    {
                        heroData.buff_xuanyun = add;
                        if (add && groupCtrl.inControl && isCaptain)
                        {
                            LSBattleManager.instance.uiZhandou.ShowBeikong();
                        }
                        ChangeBuffEffect(buff, add);
                        break;
                    }
                case BuffType.goudaoshenbian:
                    {
                        if (add)
                        {
                            var userData = buff.userData;
                            heroData.buff_goudaoshenbianAgent = userData.heroData;
                            // Ignores layer 0 while active; removal restores the air-or-ground
                            // setting used in OnInitialize.
                            Body.ignoreLayer0 = true;
                        }
                        else
                        {
                            heroData.buff_goudaoshenbianAgent = null;
                            Body.ignoreLayer0 = iUnit.amTypeEnum == AmType.Air;
                        }
                        if (add && groupCtrl.inControl && isCaptain)
                        {
                            LSBattleManager.instance.uiZhandou.ShowBeikong();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// On add, a buff with a trigger effect plays it once, and only when CanBeSeeHealXffect
        /// allows it; otherwise a looping effect is spawned from the buff's own effect or, for
        /// fengkoujiajiansu, the speed-up or slow-down asset, and stored so removal can despawn it.
        /// </summary>
        private void ChangeBuffEffect(Buff buff, bool add)
        {
            var iBuff = buff.iBuff;
            if (add)
            {
                if (!string.IsNullOrEmpty(iBuff.triggerEffect))
                {
                    if (CanBeSeeHealXffect())
                    {
                        HeroXffect.SpawnBuff(iBuff.triggerEffectPath, this, true, iBuff.isRot,iBuff.effectPointEnum);
                    }
                }
                else if (!_buffParticles.ContainsKey(buff))
                {
                    AssetName name = null;
                    if (!string.IsNullOrEmpty(iBuff.effect))
                    {
                        name = iBuff.effectPath;
                    }
                    else if (buff.type == BuffType.fengkoujiajiansu)
                    {
                        var speedUp = buff.userData.fengkoujiajiansu;
                        if (speedUp)
                        {
                            name = BattleLSScene.buff_jiasu;
                        }
                        else
                        {
                            name = BattleLSScene.buff_jiansu;
                        }
                    }
                    if (name != null)
                    {
                        ParticleFields fx = HeroXffect.SpawnBuff(name, this, false, iBuff.isRot, iBuff.effectPointEnum);
                        if (fx)
                        {
                            _buffParticles[buff] = fx;
                            // The new effect starts at the hero's current final alpha so a hidden
                            // hero does not reveal itself through its buff effect.
                            fx.alpha = alphaFinal;
                        }
                    }
                }
            }
            else
            {
                ParticleFields fields;
                if (_buffParticles.TryGetValue(buff, out fields))
                {
                    HeroXffect.Despawn(fields);
                    _buffParticles.Remove(buff);
                }
            }
        }

        /// <summary>
        /// Despawns every tracked looping effect and empties the map; the early return skips
        /// enumerator creation when nothing is tracked.
        /// </summary>
        private void ClearBuffParticles()
        {
            if (_buffParticles.Count == 0)
                return;
            var iter = _buffParticles.GetEnumerator();
            while (iter.MoveNext())
            {
                var particle = iter.Current.Value;
                HeroXffect.Despawn(particle);
            }
            _buffParticles.Clear();
        }

        /// <summary>
        /// Keeps all looping buff effects at the alpha chosen in UpdateAlpha.
        /// </summary>
        private void UpdateBuffParticlesAlpha(float alpha)
        {
            var iter = _buffParticles.GetEnumerator();
            while (iter.MoveNext())
            {
                var particle = iter.Current.Value;
                particle.alpha = alpha;
            }
        }

        /// <summary>
        /// Handles a buff applied to the whole group; several cases skip the visual effect when
        /// onHeroAdd is set while still applying the stat change.
        /// </summary>
        public void OnGroupBuffChange(Buff buff, bool add, bool onHeroAdd)
        {
            switch (buff.type)
            {
                case BuffType.jiasu:
                    {
                        //胶水疾跑药水，满屏英雄动态特效显示
                        if (buff.iBuff == LSData.yidongjiasuYaoshui)
                        {
                            if (!onHeroAdd)
                            {
                                ChangeBuffEffect(buff, add);
                            }
                        }
                        else
                        {
                            ChangeBuffEffect(buff, add);
                        }
                        break;
                    }
                case BuffType.wudi:
                    {
                        // Group wudi only makes the visual blink here.
                        _heroFields.blink = add;
                        break;
                    }
                case BuffType.yinshen:
                    {
                        heroData.buff_group_yinshen = add;
                        UpdateAlpha();
                        break;
                    }
                case BuffType.huifu:
                    {
                        if (!onHeroAdd)
                        {
                            ChangeBuffEffect(buff, add);
                        }
                        break;
                    }
                // kuangbao writes its two values straight into the attack bonuses and resets both
                // to 0 on removal, so it does not stack with itself.
                case BuffType.kuangbao:
                    {
                        if (add)
                        {
                            buff_attackSpeedUp = buff.value;
                            buff_attackAdd = buff.value2;
                        }
                        else
                        {
                            buff_attackSpeedUp = 0;
                            buff_attackAdd = 0;
                        }
                        break;
                    }
                case BuffType.tixingbianda:
                    {
                        if (add)
                        {
                            buff_tixingbianda = buff.value;
                            
                        }
                        else
                        {
                            buff_tixingbianda = 0;
                        }
                        // The size bonus changes curRadius, so the collider and visual scale are
                        // refreshed.
                        UpdateRadius();
                        break;
                    }
                case BuffType.gongjitisheng:
                    {
                        if (!onHeroAdd)
                        {
                            ChangeBuffEffect(buff, add);
                        }
                        break;
                    }
                case BuffType.shengmingtisheng:
                    {
                        // Max HP is recomputed from the group's current bonus on both add and
                        // remove, then the HP bar is redrawn.
                        heroData.UpdateHpMax(groupCtrl.buff_shengmingtisheng);
                        UpdateBloodSlider();
                        if (!onHeroAdd)
                        {
                            ChangeBuffEffect(buff, add);
                        }
                        break;

                    }                
            }
        }
        #endregion
        #region 树丛buff
        public int shucongId
        {
            get
            {
                return heroData.shucongId;
            }
            protected set
            {
                heroData.shucongId = value;
            }
        }

        /// <summary>
        /// shucongId is set to the bush's group id whatever the group returns; the return value
        /// only reports the group's own bookkeeping.
        /// </summary>
        public bool EnterShucong(BlockAgent block)
        {
            var bid = block.groupId;
            var isOk = groupCtrl.EnterShucong(bid, this);
            shucongId = bid;
            return isOk;
        }
        /// <summary>
        /// Leaving always resets shucongId to -1, which the yinbi checks treat as not in a bush.
        /// </summary>
        public bool LeaveShucong(BlockAgent block)
        {
            var bid = block.groupId;
            var isOk = groupCtrl.LeaveShucong(bid, this);
            shucongId = -1;
            return isOk;
        }

        #endregion
        #region 速度

        /// <summary>
        /// Stores a new base speed and reapplies all multipliers to Move at once.
        /// </summary>
        public void SetSpeedAveraging(long speed)
        {
            _speedAveraging = speed;
            UpdateSpeed();
        }

        /// <summary>
        /// Final speed is base times huansu times fengkou times formation speed times the chaofeng
        /// factor, capped at SettingHeroSpeedMax.
        /// </summary>
        void UpdateSpeed()
        {
            long speed;
            // When both the formation factor and fengkou exceed One, fengkou is left out, so a
            // fengkou speed-up does not stack with a formation speed-up while a fengkou slow-down
            // still applies.
            if (_formationSpeed > FixedMath.One && buff_fengkou > FixedMath.One)
            {
                speed = FixedMath.Mul(FixedMath.Mul(FixedMath.Mul(_speedAveraging, buff_huansu), _formationSpeed), heroData.buff_chaofengJiansu);
            }
            else
            {
                speed = FixedMath.Mul(FixedMath.Mul(FixedMath.Mul(FixedMath.Mul(_speedAveraging, buff_huansu), buff_fengkou), _formationSpeed), heroData.buff_chaofengJiansu);
            }
            // Upper cap only; no lower bound is applied.
            speed = FixedMath.Min(speed, LSSetting.SettingHeroSpeedMax);
            if (move)
            {
                move.Speed = speed;
            }
        }

        
        #endregion
        #region 阵型移动
        public bool isMovingFormation { get; set; }
        /// <summary>
        /// Switches to formation speed, sets the body's collider id to the group's uid and stops
        /// collisions from halting movement; EndMoveFormation reverses each step.
        /// </summary>
        public void StartMoveFormation()
        {
            _formationSpeed = LSSetting.SettingHeroFormationSpeed;
            UpdateSpeed();
            Body.colliderId = groupCtrl.uid;
            if (move)
            {
                move.CanCollisionStop = false;
            }
            isMovingFormation = true;
        }

        public void EndMoveFormation()
        {
            _formationSpeed = FixedMath.One;
            UpdateSpeed();
            Body.colliderId = -1;
            if (move)
            {
                move.CanCollisionStop = true;
            }
            isMovingFormation = false;
        }
        #endregion

        public HeroAgent target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }
        #region 属性

        /// <summary>
        /// Current simulation radius, also added to ranges by the range checks below.
        /// </summary>
        public long radius { get { return heroData.curRadius; } }
        public IUnit iUnit { get { return heroData.iUnit; } }
        public override bool createInfluencer
        {
            get
            {
                return true;
            }
        }

        public bool isDead { get { return heroData.isDead; } }

        public bool isNotDead { get { return !heroData.isDead; } }
        #endregion

        #region 攻击相关

        /// <summary>
        /// Compares squared distance (FastDistance against range squared) so no square root is
        /// needed; only this hero's radius is added to distance.
        /// </summary>
        public bool IsInBeAttackedRange(Vector2d pos, long distance)
        {
            long range = distance + radius;
            //自己的范围是否在 mSkillOwner的攻击范围内
            return Body.Position.FastDistance(pos) < range * range;
        }

        public bool IsInAttackRange(HeroAgent enemy,out long fastdistance)
        {
            return IsInAttackRange(enemy,out fastdistance,heroData.attackRange,heroData.attackRangeMin);
        }
        /// <summary>
        /// With a non-positive attack range the result is false and fastdistance is 0. Both radii
        /// are added to the range; a positive minimum range adds the same radii, turning the test
        /// into a ring. With range 2 and radii 1 and 1 the hero hits when the squared distance is
        /// at most 16.
        /// </summary>
        public bool IsInAttackRange(HeroAgent enemy, out long fastdistance, long cacheAttackRange, long cacheAttackRangeMin)
        {
            if (cacheAttackRange <= 0)
            {
                fastdistance = 0;
                return false;
            }
            //自己的攻击范围是否在 enemy 的范围内
            fastdistance = Body.Position.FastDistance(enemy.Body.Position);
            var theirRadius = enemy.radius;
            var myRadius = radius;
            //自己的攻击是否在 敌人的被攻击范围
            var range = cacheAttackRange + theirRadius + myRadius;
            if (cacheAttackRangeMin <= 0)
            {
                return fastdistance <= (range * range);
            }
            else
            {
                var rangeMin = cacheAttackRangeMin + theirRadius + myRadius;
                return fastdistance <= (range * range) && fastdistance >= (rangeMin * rangeMin);
            }
        }

        /// <summary>
        /// Same squared test as IsInAttackRange, with a caller-supplied distance and no minimum.
        /// </summary>
        public bool IsInRange(HeroAgent enemy, long distance)
        {
            var theirRadius = enemy.radius;
            var myRadius = radius;
            long range = (distance + theirRadius + myRadius);
            return Body.Position.FastDistance(enemy.Body.Position) <= (range * range);
        }
        #endregion




        /// <summary>
        /// buff_yinshen makes the hero untargetable by any group; a hero hidden in a bush can be
        /// targeted only by a group that sees that bush.
        /// </summary>
        public bool CanBeAttacked(GroupCtrl group)
        {
            if (buff_yinshen)
                return false;
            if (buff_yinbi_noattack)
            {
                if (group.CanSeeShucong(shucongId))
                    return true;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 是否可以看到技能
        /// </summary>
        public bool CanBeSeeHealXffect()
        {
            var ctrl = LSBattleManager.instance.groupCtrlInCtrl;
            if (buff_yinbi_noattack || buff_yinshen)
            {
                if (ctrl != null)
                {
                    if (ctrl.IsEnemy(groupCtrl))
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 树丛残影
        /// </summary>
        public bool CanBeSeeFollowXffect()
        {
            // Own heroes always show the follow effect; others only while their animated alpha is
            // above 0.
            if (groupCtrl.inControl)
                return true;
            if (alphaAnim > 0)
                return true;
            return false;
        }

        public bool CanAttack()
        {
            //隐身英雄不能攻击
            if (buff_yinshen && !heroData.isTreat)
                return false;
            return true;
        }

        public bool CanBeAttacked(HeroAgent hero)
        {
            return CanBeAttacked(hero.heroData.iSkill.validTargetEnum);
        }

        public bool CanBeAttacked(ValidTarget validTarget)
        {
            // Bitmask test: the skill's valid-target flags must share at least one bit with this
            // unit's amType.
            if ((((int)validTarget & iUnit.amType) != 0))
            {
                return true;
            }
            return false;
        }

        public ValidTarget validTarget { get { return heroData.iSkill.validTargetEnum; } }
        public bool CanMove()
        {
            // Any one of chaofeng, yuandidazhuan, yidongxianzhi, xuanyun or goudaoshenbian blocks
            // movement.
            if (buff_chaofeng || buff_yaundidazhuan || buff_yidongxianzhi || buff_xuanyun || buff_goudaoshenbian)
                return false;
            return true;
        }
        public bool isHpLess(long percent)
        {
            return heroData.isHpLess(percent);
        }
        public void GetDamageValue(out HeroDamage value)
        {
            // Builds a damage record from this hero's data, credited to its group.
            HeroDamage.Create(out value, groupCtrl, heroData);
        }
        public void OnDamage(HeroAgent enemy)
        {
            HeroDamage value;
            OnDamage(enemy, out value);
        }
        public void OnDamage(HeroAgent enemy, out HeroDamage damage)
        {
            // The damage record comes from the attacker, then is applied to this hero with the
            // attacker passed on for hit buffs.
            enemy.GetDamageValue(out damage);
            OnDamage(ref damage, enemy);
        }
        /// <summary>
        /// Applies damage through heroData, updates damage statistics, handles death and UI in the
        /// outermost call, then applies the attacker skill's hit buff.
        /// </summary>
        public void OnDamage(ref HeroDamage value,HeroAgent attacker = null)
        {
            // Damage is switched off globally while canDamage is false.
            if (!LSBattleManager.instance.canDamage)
            {
                return;
            }
            var attackHeroData = value.attackHeroData;
            if (!groupCtrl.CanBeSubHp())
            {
                // When the group cannot lose HP, only damage from a StealSoul skill is let
                // through.
                if (attackHeroData == null || attackHeroData.iSkill.skillType != (int)SkillType.StealSoul)
                    return;
            }
            _inDamgeDepth++;
            bool isDeadBefor = heroData.isDead;
            var hpCurOld = heroData.hpCur;
            var subHp = heroData.OnDamage(ref value);
            // A negative subHp is HP lost; its magnitude is added to this group's damage-taken and
            // to the attacking group's damage-dealt totals.
            if (subHp < 0)
            {
                groupCtrl.AddBeDamagedValue(-subHp);
                if (value.attackGroupCtrl!=null)
                {
                    value.attackGroupCtrl.AddDamageValue(-subHp);
                }
            }
            var battle = LSBattleManager.instance;
            if (groupCtrl.inControl)
            {
                // Cheat-style rules for the controlled group: it can be restored to full HP, or a
                // killing blow leaves it at one HP.
                if (!battle.inCtrlCanBeHurt)
                    heroData.__hpCur = heroData.hpMax;
                if (battle.inCtrlDamageToOneBlood)
                    if (heroData.isDead)
                        heroData.__hpCur = FixedMath.One;
            }
            if (_inDamgeDepth == 1)
            {
                // Death is handled only on the transition from alive to dead in this call; a hero
                // that survives refreshes the low-HP warning instead.
                if (!isDeadBefor && heroData.isDead)
                {
                    groupCtrl.DeadFromDamage(this, ref value);
                    if (isCaptain && groupCtrl.inControl)
                    {
                        battle.HideCanxue();
                    }
                }
                else
                {
                    UpdateCanxue();
                }
                // An HP change redraws the bar with a blink, and an actual loss also plays the
                // hurt effect and red flash; otherwise the bar is redrawn without blinking.
                if (hpCurOld != heroData.hpCur)
                {
                    UpdateBloodSlider(true);
                    if (subHp < 0)
                    { 
                        // 特效
                        PlayHurt();
                        // 闪烁
                        PlayBlinkRed();
                    }
                }
                else
                {
                    UpdateBloodSlider();
                }
            }
            _inDamgeDepth--;
            // Hit buffs need a living target, a buff system and a known attacker skill with
            // hitBuff above 0.
            if (!heroData.isDead && _buffSystem != null && attackHeroData!=null)
            {
                var skill = attackHeroData.iSkill;
                if (skill != null && skill.hitBuff > 0)
                {
                    // Self-targeted hit buffs go to a living, active attacker with this hero as
                    // sender; all others go to this hero with the attacker as sender.
                    if(skill.hitBuffTaragetEnum==HitBuffTarget.Self)
                    {
                        if (attacker && !attacker.isDead && attacker.IsActive && attacker._buffSystem != null)
                        {
                            var userData = BuffUserData.Spawn();
                            userData.heroData = this.heroData;
                            attacker._buffSystem.Add(skill, attackHeroData.level, userData);
                        }
                    }
                    else
                    {
                        var userData = BuffUserData.Spawn();
                        userData.heroData = attackHeroData;
                        _buffSystem.Add(skill, attackHeroData.level, userData);
                    }
                }
            }
        }
        /// <summary>
        /// 播放被打受伤的特效
        /// </summary>
        public virtual void PlayHurt()
        {
        }
        /// <summary>
        /// 播放受伤闪红
        /// </summary>
        protected void PlayBlinkRed()
        {
            // The red flash runs only when the hero is in camera and frame rate allows.
            if (_heroFields && Pools.InCameraAndFPSOK(transform.position, Culling.Camera))
            {
                _heroFields.BlinkRed();
            }
        }
        /// <summary>
        /// Only the locally controlled captain drives the low-HP warning: shown when hpCur is at
        /// most canxuePercent times hpMax, hidden otherwise.
        /// </summary>
        private void UpdateCanxue()
        {
            if (isCaptain && groupCtrl.inControl)
            {
                if (heroData.hpCur <= FixedMath.Mul(canxuePercent, heroData.hpMax))
                {
                    var battle = LSBattleManager.instance;
                    battle.ShowCanxue();
                }
                else
                {
                    var battle = LSBattleManager.instance;
                    battle.HideCanxue();
                }
            }
        }

        public void OnHealPercent(long percent)
        {
            // The heal goes through heroData; the bar blinks and the low-HP warning is
            // re-evaluated.
            heroData.OnHealPercent(percent);
            UpdateBloodSlider(true);
            UpdateCanxue();
        }

        public void Recovery()
        {
            // No regeneration inside fog; the UI is refreshed only when heroData.Recovery reports
            // a change.
            if (!IsInFog())
            {
                if (heroData.Recovery())
                {
                    UpdateBloodSlider();
                    UpdateCanxue();
                }
            }
        }

        public bool IsInFog()
        {
            return LSBattleManager.instance.IsInFog(this);
        }
        #region 经验 技能

        public bool isCaptain
        {
            get
            {
                return heroData.isCaptain;
            }
        }

        public GroupCtrl groupCtrl
        {
            get
            {
                return (GroupCtrl)agentCtrl;
            }
        }

        public HeroParam heroParam
        {
            get
            {
                return (HeroParam)param;
            }
        }

        public int battleNum
        {
            // For example a biggerCount of 3 gives 3 + 5 = 8.
            get { return heroData.biggerCount + BaseBattleNum; }
        }

        /// <summary>
        /// Grows the hero, tells the group, then resizes the collider and visual.
        /// </summary>
        public void AddBigger(int bigger)
        {
            heroData.AddBigger(bigger);
            groupCtrl.OnHeroBigger(this, bigger);
            UpdateRadius();
        }


        /// <summary>
        /// The simulation radius changes at once, while the visual and tip scale tween over 0.2
        /// seconds to curScale.
        /// </summary>
        public void UpdateRadius()
        {
            SetRadius(heroData.curRadius);
            var scale = LSData.ToVector3_2d(new Vector2d(heroData.curScale, heroData.curScale), 1);
            _heroFields.heroScale.Begin(0.2f, scale);
            if (_heroTip)
            {
                _heroTip.BeginScale(0.2f, scale);
            }
        }
        #endregion


        #region 交互

        /// <summary>
        /// Grows an existing hero when the group is full, spawns a new one otherwise, and then adds
        /// score and the eat count.
        /// </summary>
        protected void OnEatHun(LSBody other)
        {
            var hun = (HunAgent)other.Agent;
            GroupCtrl ctrl = groupCtrl;
            var heroAgents = ctrl.heroAgents;//hero
            int lv;
            int count = 0;
            Pools.SpawnSound(BattleLSScene.sound_eat, transform.position);
            // When full and the scene allows level-ups, the captain grows if its biggerCount is
            // not above the smallest among the other heroes; otherwise the least-grown hero of the
            // next type grows. Captain 2 with others at least 1 sends growth to another hero;
            // captain 1 and others 1 picks the captain. With no other heroes the minimum stays
            // int.MaxValue and the captain always grows.
            if (ctrl.heroCount >= LSBattleManager.iScene.unitMax)//英雄已满
            {
                if (LSBattleManager.iScene.isUnitLevelup)
                {
                    var target = ctrl.captain;
                    if (target != null)
                    {
                        var maxBigger = target.heroData.biggerCount;
                        int minBigger = int.MaxValue;
                        // Slots up to PeakCount may be empty, so arrayAllocation is checked before
                        // each read.
                        for (int i = 0; i < heroAgents.PeakCount; i++)
                        {
                            if (heroAgents.arrayAllocation[i])
                            {
                                var hero = heroAgents[i];
                                if (hero != target)
                                {
                                    minBigger = Mathf.Min(minBigger, hero.heroData.biggerCount);
                                }
                            }
                        }
                        // 队长或者英雄
                        HeroAgent takenHero = null;
                        if (maxBigger <= minBigger)//先声明这里把队长进化
                        {
                            takenHero = target;
                            count = hun.biggerCount + 1;
                            // Growth is the soul's biggerCount plus one, and the same amount
                            // becomes the score multiplier.
                            target.AddBigger(hun.biggerCount + 1);


                        }
                        else
                        {
                    #region 随机英雄进化
                            var next = ctrl.GetNextHeroType(out lv);

                            HeroAgent agent = null;
                            int biggerValue = int.MaxValue;
                            for (int i = 0; i < heroAgents.PeakCount; i++)
                            {
                                if (heroAgents.arrayAllocation[i])
                                {
                                    var hero = heroAgents[i];
                                    //英雄类型一样，小于biggerValue
                                    if (hero != null && hero.heroParam.iUnit == next.iUnit && hero.heroData.biggerCount < biggerValue)
                                    {
                                        agent = hero;
                                        biggerValue = hero.heroData.biggerCount;
                                    }
                                }
                            }
                            if (agent)
                            {
                                takenHero = agent;
                                count = hun.biggerCount + 1;
                                agent.AddBigger(hun.biggerCount + 1);
                            }
                    #endregion
                        }
                        // The growth particle is attached to the hero that grew and follows it.
                        if (takenHero)
                        {
                            var bigger = Pools.SpawnParticleAutoInCamera(BattleLSScene.xft_bigger, takenHero.transform.position);
                            if (bigger)
                            {
                                bigger.follow.Follow(takenHero);
                            }
                        }
                    }
                }
            }
            else//英雄未满
            {
                // A new hero uses the group's next type, replaced by GetMinUnit's choice, with its
                // level, when that returns one.
                var next = ctrl.GetNextHeroType(out lv);
                int lv2;
                var min = ctrl.GetMinUnit(out lv2);
                if (min != null)
                {
                    next = min;
                    lv = lv2;
                }

                var agent = HeroCreator.Create(hun, this, next.iUnit, next.level, lv);

                // A soul with biggerCount 2 creates a hero grown by 2 and scores 3, the new hero
                // counting as one.
                if (hun.biggerCount > 0)
                {
                    count = hun.biggerCount + 1;
                    agent.AddBigger(hun.biggerCount);
                }
                else
                {
                    count = 1;
                }

            }
            //基础分数乘以这次吃到的魂的数量
            ctrl.AddScore(LSBattleManager.iScene.soulScoreAdd * count, hun);
            ctrl.AddEatHunCount();
        }


        #region 触摸
        /// <summary>
        /// Copies another hero's pending click and drag state onto this one.
        /// </summary>
        public void CloneTouchState(HeroAgent ctrl)
        {
            _clickPos = ctrl._clickPos;
            touchClick = ctrl.touchClick;
            touchDrag = ctrl.touchDrag;
            touchDragPoint = ctrl.touchDragPoint;
        }

        public void ClearTouch()
        {
            touchClick = false;
            touchDrag = false;
        }

        public bool touchClick { get; protected set; }

        /// <summary>
        /// Hands out the pending click once: returns true and writes clickPos, then clears the flag
        /// so the next call returns false.
        /// </summary>
        public bool TouchClickPop(ref Vector2d clickPos)
        {
            if (touchClick)
            {
                clickPos = _clickPos;
                touchClick = false;
                return true;
            }
            return false;
        }
        public void ClearClick()
        {
            touchClick = false;
        }
        public Vector2d touchDragPoint { get; protected set; }

        public bool touchDrag { get; protected set; }

        /// <summary>
        /// Records a position command for later reading: Click stores a pending click, Drag starts
        /// or moves the drag, and DragCancel stops the drag and drops any pending click.
        /// </summary>
        public void Execute(Vector2d pos, CommandPos.Type type)
        {
            switch (type)
            {
                case CommandPos.Type.Click:
                    _clickPos = pos;
                    touchClick = true;
                    break;
                case CommandPos.Type.Drag:
                    touchDrag = true;
                    touchDragPoint = pos;
                    break;
                case CommandPos.Type.DragCancel:
                    touchDrag = false;
                    touchDragPoint = pos;
                    ClearClick();
                    break;
            }
        }
        #endregion
        #endregion
        #region 攻击时间
        /// <summary>
        /// 攻击时间
        /// </summary>
        public int GetAttackTime()
        {
            // Length of one attack, as stored in heroData.
            return heroData.attackLength;
        }
        /// <summary>
        /// 攻击触发公式的时间
        /// </summary>
        public int GetAttackHitTime()
        {
            // Frame of the attack animation on which the hit applies, taken from the unit config.
            return heroData.iUnit.attackKeyFrameFrame;
        }
        public void PlayCaptainSkillAnim()
        {
            // 播放主角技能动画
            if (_heroFields)
            {
                // Blends into the attack clip on the visual's animator.
                _heroFields.heroAnim.Blend(AnimAttack, true);
            }
        }
        #endregion
        #region 动画
        /// <returns>持续时间</returns>
        public int SetMoveState(MoveState state)
        {
            // 整体持续时间
            int timeOnpleyState = 0;

            _moveState = state;
            // While an attack is running the attack animation is kept; only from Stay or Wait does
            // the move state switch between run and stand.
            if (_attackState == AttackState.Stay || _attackState == AttackState.Wait)
            {
                if (state == MoveState.Move)
                {
                    Play(Anim.Run);
                }
                else
                {
                    Play(Anim.Stand);
                }
            }
            return timeOnpleyState;
        }

        /// <summary>
        /// Attack plays the attack clip; any other state falls back to run or stand according to
        /// the current move state.
        /// </summary>
        public void SetAttackState(AttackState state)
        {
            _attackState = state;
            if (state == AttackState.Attack)
            {
                Play(Anim.Attack);
            }
            else if (_moveState == MoveState.Move)
            {
                Play(Anim.Run);
            }
            else
            {
                Play(Anim.Stand);
            }
        }

        public void Play(Anim type)
        {
            switch (type)
            {
                case Anim.Attack:
                    {
                        Play(AnimAttack, true);
                        var skill = heroData.iSkill;
                        // Only link-type skills play the cast sound and cast effect with the
                        // attack; the effect uses the skin's path, the hero's scale and its z
                        // rotation, and follows the hero.
                        if (skill.bulletLinkTypeEnum == SkillBulletLinkType.Link)
                        {
                            // 释放技能特效
                            if (!string.IsNullOrEmpty(skill.castSound))
                            {
                                Pools.SpawnSound(skill.castSoundAssetName, transform.position);
                            }
                            if (!string.IsNullOrEmpty(skill.castEffect))
                            {
                                var xft = Pools.SpawnParticleAutoInCamera(skill.GetCastEffectPath(heroData.iUnitSkin), transform.position, transform.localScale.x, new Vector3(0, -transform.localEulerAngles.z, 0));
                                if (xft)
                                {
                                    xft.follow.Follow(this);
                                }
                            }
                        }
                        break;
                    }
                case Anim.Attack1:
                    {
                        Play(AnimAttack1, true);
                        break;
                    }
                case Anim.Stand:
                    {
                        Play(AnimStand, false);
                        break;
                    }
                case Anim.Run:
                    {
                        Play(AnimRun, false);
                        break;
                    }
            }
        }

        public void PlayQueue(Anim type)
        {
            switch (type)
            {
                case Anim.Stand:
                    {
                        PlayQueue(AnimStand);
                        break;
                    }
            }
        }

        protected void Play(string name, bool stop)
        {
            // The clip name and stop flag go to the visual's animator; nothing happens before a
            // HeroFields exists.
            if (_heroFields)
                _heroFields.heroAnim.Play(name, stop, true);
        }
        protected void PlayQueue(string name)
        {
            if (_heroFields)
                _heroFields.heroAnim.PlayQueue(name);
        }
        #endregion
        #region 旋转
        /// <summary>
        /// 跑步时的摇摆
        /// </summary>
        [NonSerialized]
        public bool moveNeedRotation = true;
        /// <summary>
        /// 转向 跑步转向 方向转向
        /// </summary>
        /// <param name="targetDirection"></param>
        public void StartTurnDirection(Vector2d targetDirection)
        {
            // Each call moves the rotation part of the way toward the direction by turningSpeed,
            // so repeated calls over ticks converge and do not snap.
            if (!moveNeedRotation)
                return;

            var rotate = Body.Rotation;
            // 旋转
            rotate.Lerp(targetDirection.y, targetDirection.x, turningSpeed);
            Body.Rotation = rotate;
        }

        public void AttackTurnDirection(HeroAgent target)
        {
            // Turns toward the target's position regardless of moveNeedRotation.
            var dir = target.Body.Position - Body.Position;
            var rotate = Body.Rotation;
            // 旋转
            rotate.Lerp(dir.y, dir.x, turningSpeed);
            Body.Rotation = rotate;
        }
         

        public void StartTurnRotation(Vector2d dst)
        {
            if (!moveNeedRotation)
                return;
            var rotate = Body.Rotation;
            rotate.Lerp(dst, turningSpeed);
            Body.Rotation = rotate;
        }
        #endregion


        public Transform pointChushou
        {
            get
            {
                // Point on the visual from which effects are launched, falling back to the agent's
                // own transform.
                if (_heroFields && _heroFields.pointChushou)
                {
                    return _heroFields.pointChushou;
                }
                return transform;
            }
        }

        /// <summary>
        /// Spawns the visual prefab from the air or ground pool, parents it and resets colour to
        /// the group's and scale to one before any tween.
        /// </summary>
        protected override void OnAgentSetup()
        {
            var ctrl = (GroupCtrl)Controller;
            var param = (HeroParam)this.param;
            if (param.iUnit.amTypeEnum == AmType.Air)
            {
                _spawned = Pools.SpawnAgentAir(param.GetPrefabPath());
            }
            else
            {
                _spawned = Pools.SpawnAgent(param.GetPrefabPath());
            }
            XLUITools.ResetParent(_spawned, transform);
            _heroFields = _spawned.gameObject.GetComponent<HeroFields>();
            _heroFields.ResetColor();
            _heroFields.SetColor(ctrl.GetColor());
            _heroFields.heroScale.enabled = false;
            _heroFields.heroScale.value = Vector3.one;
        }

        protected override void OnAgentDestroy()
        {
            if (_spawned)
            {
                // The pool is chosen by the same AmType test as at spawn so the instance returns
                // to the pool it came from.
                if (heroParam.iUnit.amTypeEnum == AmType.Air)
                {
                    Pools.DespawnAgentAir(_spawned);
                }
                else
                {
                    Pools.DespawnAgent(_spawned);
                }
                _spawned = null;
            }
        }

        public HeroTip heroTip
        {
            get
            {
                return _heroTip;
            }
        }

        public void AddTip(string name)
        {
            // The tip is spawned only once and reused across activations; RemoveTip only
            // deactivates it.
            if(_heroTip == null)
            {
                var obj = Pools.SpawnOverlap(BattleLSScene.ls_herotip);
                 XLUITools.ResetLocal(obj); 
                var tip = obj.GetComponent<HeroTip>();
                 tip.Init();
                _heroTip = tip;
            }
            // Binds the tip to this hero on every activation and resets its chixujiagong display
            // for the unit.
            _heroTip.Active(this);
            InitChixujiagongTip();
        }

        /// <summary>
        /// Called when group relations change; alpha and tip colour both depend on the controlled
        /// group.
        /// </summary>
        public void UpdateWithGroupCtrlChange()
        {
            UpdateAlpha();
            UpdateTipColor();
        }

        private void UpdateTipColor()
        {
            if (_heroTip)
            {
                _heroTip.UpdateColor(groupCtrl);
            }
        }

        public void RemoveTip()
        {
            if (_heroTip)
            {
                _heroTip.DeActive();
            }
        }

        public void SetTipVisible(bool value)
        {
            if (_heroTip)
            {
                _heroTip.SetVisible(value);
            }
        }

        public void ShowAddScore(int score, LSAgent agent)
        {
            // Shown only to the controlled group and only when the scored agent is on screen.
            if (!groupCtrl.inControl || !agent)
                return;
            var pos = agent.Body.Position;
            var pos3d = pos.ToVector3(0);
            if (!Pools.InCameraAndFPSOK(pos3d, Culling.Camera))
                return;
            LSBattleManager.instance.scene.ShowScore(LSData.ToVector3_2d(pos, 0), score);
        }

        public void ShowEmoji(int id)
        {
            //只有可以看见时，才显示emoji
            if (!(Pools.InCameraAndFPSOK(this.transform.position, Culling.Camera11)))
            {
                return;
            }
            var hasBianguowang = _xftBianguowang ? true : false;
            _heroTip.PlayBiaoqing(hasBianguowang, id);
        }

        protected virtual void UpdateBloodSlider(bool blink = false)
        {
            if (_heroTip)
            {
                _heroTip.SetBlood(GetBloodSliderPercent(), blink);
            }
        }

        protected float GetBloodSliderPercent()
        {
            // hpCur divided by hpMax in fixed point, converted to float for the slider, for
            // example 30 of 120 gives 0.25.
            return FixedMath.ToFloat(FixedMath.Div(heroData.hpCur, heroData.hpMax));
        }

        #region GroupBuffChixu

        /// <summary>
        /// Only the captain listens for group chixu buff changes; GroupBuffChixuDeactivate
        /// unsubscribes only while isCaptain still reads true.
        /// </summary>
        private void GroupBuffChixuInitialize()
        {
            UpdateGroupBuffChixu();
            if (isCaptain)
            {
                groupCtrl.onGroupBuffChixuChange += OnGroupBuffChixuChange;
            }
        }

        private void GroupBuffChixuDeactivate()
        {
            if (isCaptain)
            {
                _heroTip.heroPropTip.Clear();
                groupCtrl.onGroupBuffChixuChange -= OnGroupBuffChixuChange;
            }
        }

        protected void UpdateGroupBuffChixu()
        {
            // The prop tip is activated for every hero, but only the captain shows the group's
            // chixu buffs and the others have it cleared.
            LSUtility.SetActiveIfNot(_heroTip.heroPropTip.gameObject, true);

            if (isCaptain)
            {
                //正常情况，只刷新队长的样子
                _heroTip.heroPropTip.UpdateGroupBuffChixu(groupCtrl.buff_chixu);
            }
            else
            {
                //英雄不会显示buff
                _heroTip.heroPropTip.Clear();
            }
        }

        protected void OnGroupBuffChixuChange(IBuff iBuff, bool add, int count)
        {
            _heroTip.heroPropTip.OnGroupBuffChixuChange(iBuff, add, count);
        }

        #endregion
        /// <summary>
        /// Folds current HP into the base state hash, so HP differences change the hash.
        /// </summary>
        public override int GetStateHash()
        {
            int result = base.GetStateHash();
            result = result * 23 + heroData.hpCur.GetHashCode();
            return result;
        }
        public override void GetStateHashString(StringBuilder sb)
        {
            base.GetStateHashString(sb);
            sb.Append(",hp(");
            // Adds the HP as an integer to the readable state string, for example ",hp(42)".
            sb.Append(Lockstep.FixedMath.ToInt(heroData.hpCur));
            sb.Append(")");
        }
        #region 变鬼王释放技能
        public int formationCount
        {
            get { return heroData.formationCount; }
            set { heroData.formationCount = value; }
        }
        //怪物需要阵型
        public bool needFormation
        {
            // A hero needs formation while it has a positive formationCount or its group has
            // formation turned on.
            get { return formationCount > 0 || groupCtrl.formationOpen; }
        }

        public bool formationOpen
        {
            get{return groupCtrl.formationOpen;}
        }
        /// <summary>
        /// 设置变鬼王特效
        /// </summary>
        /// <param name="xftBianguowang"></param>
        public void SetXftBianguowang(ParticleFields xftBianguowang)
        {
            // Stores the bianguowang effect, matches it to the hero's alpha and shifts the prop
            // tip; passing null shifts it back.
            _xftBianguowang = xftBianguowang;
            if (_xftBianguowang)
            {
                _xftBianguowang.alpha = alphaFinal;
                _heroTip.heroPropTip.SetOffset(true);
            }
            else
            {
                _heroTip.heroPropTip.SetOffset(false);
            }
        }

        /// <summary>
        /// 从英雄死亡掉落道具
        /// </summary> 
        public virtual void CreatePropFromHeroDead()
        {
            // Non-captain heroes drop a soul when a random roll is below the scene's dropRate.
            if (LSUtility.GetRandomOne() < LSBattleManager.iScene.dropRate && !isCaptain)
            {
                HunCreator.CreateHunFromHeroDead(this);
            }
        }
        #endregion

        #region 持续攻击动态特效展示
        private void InitChixujiagongTip()
        {
            if (_heroTip)
            {
                _heroTip.InitChixujiagong(iUnit);
            }
        }

        private void UpdateChixujiagongTip()
        {
            if (_heroTip)
            {
                // Shows the current number of chixujiagong stacks on the tip.
                _heroTip.SetChixujiagong(heroData.buff_chixujiagongCount);
            }
        }
        #endregion

        /// <summary>
        /// A pending skill request: SetNeedPlaySkill stores it and GetNeedPlaySkill reads it once
        /// and clears it, so a request is acted on only once.
        /// </summary>
        public bool needPlaySkill { get { return _needPlaySkill != null; } }
        private ISkill _needPlaySkill;
        private Vector2d _needPlaySkillPos;
        public void GetNeedPlaySkill(out ISkill skill, out Vector2d pos)
        {
            skill = _needPlaySkill;
            pos = _needPlaySkillPos;
            ClearNeedPlaySkill();
        }

        public void ClearNeedPlaySkill()
        {
            // Clears only the skill; the stored position stays until the next SetNeedPlaySkill.
            _needPlaySkill = null;
        }

        public void SetNeedPlaySkill(ISkill skill, ref Vector2d pos)
        {
            _needPlaySkill = skill;
            _needPlaySkillPos = pos;
        }
    }
}
