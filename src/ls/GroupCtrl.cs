/*
 * One player's or AI's battle group in the lockstep simulation. It tracks the group's hero agents
 * and captain, score and kill statistics, group-wide buffs, captain skill charges, formation and
 * bush visibility. Agents join and leave through OnAdd and OnRemove. SimulateGroup first removes
 * heroes that died in the previous frame, then ticks buffs, the skill cooldown, the converge
 * target and the AI. When the captain dies the whole group is knocked out and the killer gets the
 * credit. Input commands arrive in the Execute methods.
 */
using System;
using System.Collections.Generic;
using Lockstep;
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 一个玩家(或AI)的战斗组: 队长 + 英雄
    /// </summary>
    public class GroupCtrl : AgentCtrl, IComparable<GroupCtrl>
    {
        /// <summary>
        /// uid is the tie-break in CompareTo. teamId only matters in TeamMode, for IsEnemy and
        /// shared bush counts.
        /// </summary>
        public readonly int uid;
        public readonly int teamId;
        public string name;
        public Team team;
        public int num;
        public bool isFirst;
        public GroupLineup lineup;
        public IUnitSkin iSkin;
        public IAi iAi;
        Color _color;
        Ai _ai;

        /// <summary>
        /// Slot-based bucket: loops run from 0 to PeakCount and skip slots whose arrayAllocation is
        /// false. A hero's slot is stored in its fastId.
        /// </summary>
        public FastBucket<HeroAgent> heroAgents = new FastBucket<HeroAgent>();
        public HeroAgent captain;
        public bool isActive;
        /// <summary>
        /// Gates local-only feedback: sounds, formation UI, the converge marker and the revive
        /// screen.
        /// </summary>
        public bool inControl { get; set; }

        /// <summary>
        /// scoreCur resets to 0 on knockout and on revive; scoreMax keeps the highest value
        /// reached.
        /// </summary>
        public int scoreCur;
        public int scoreMax;
        public int killCount;
        public int killHeroCount;
        public int beKillCount;
        public int wushaCount;
        public int chaoshenCount;
        long _damageValue;
        long _beDamagedValue;
        public int eatHunCount;
        public bool isFirstBlood;
        public Dictionary<int, int> eatHun = new Dictionary<int, int>();

        public event Action<GroupCtrl> onScoreChange;
        public event Action onEatHun;
        public event Action onAddKillHeroCount;
        public event Action<IBuff, bool, int> onGroupBuffChixuChange;
        public Action<int, int, int> onCaptainSkillCDChange;

        // 连杀 多杀
        int _streak;
        /// <summary>
        /// _streak counts group kills since this group was last knocked out. _multiKill counts
        /// kills in a quick chain that began at _multiKillStartFrame. Knockout zeroes both
        /// counters.
        /// </summary>
        int _multiKill;
        int _multiKillStartFrame;

        /// <summary>
        /// Heroes already marked dead. It stops a death from being handled twice, and FlushDead
        /// drains it.
        /// </summary>
        readonly List<HeroAgent> _dead = new List<HeroAgent>();
        /// <summary>
        /// Round-robin cursor into lineup.unitsCur used by GetNextHeroType. It only grows and is
        /// taken modulo the list size.
        /// </summary>
        int _nextUnitIndex;

        public GroupCtrl(int uid)
        {
            this.uid = uid;
        }

        public GroupCtrl(int uid, int teamId)
        {
            this.uid = uid;
            this.teamId = teamId;
        }

        /// <summary>
        /// Must run before InitializeGroup, which reads iAi to decide whether to spawn an AI. An
        /// aiId of 0 or less means no AI.
        /// </summary>
        public void InitParam(CommandGroupCreate param, Color color)
        {
            lineup = new GroupLineup(param);
            name = param.name;
            _color = color;
            iSkin = ProtoItemManager.getIItem<IUnitSkin>(param.skinId);
            iAi = param.aiId > 0 ? ProtoItemManager.getIItem<IAi>(param.aiId) : null;
        }

        /// <summary>
        /// Creates the buff system that OnAdd, SimulateGroup and DeactivateGroup read, so it must
        /// run before any hero is added.
        /// </summary>
        public void InitializeGroup()
        {
            _buffSystem = new BuffSystem();
            _buffSystem.onBuffChange = OnGroupBuffChange;
            if (iAi != null)
            {
                _ai = Pools.aiPool.Spawn();
                _ai.Initialize(this);
            }
        }

        /// <summary>
        /// Returns the AI to its pool and clears the captain and the converge target. heroAgents is
        /// not emptied here.
        /// </summary>
        public void DeactivateGroup()
        {
            DeactivateAi();
            _buffSystem.OnDespawn();
            isActive = false;
            captain = null;
            convergeHero = null;
        }

        public bool hasAi { get { return iAi != null; } }

        public void DeactivateAi()
        {
            if (_ai != null)
            {
                _ai.Deactivate();
                Pools.aiPool.Despawn(_ai);
                _ai = null;
            }
        }

        public Color GetColor()
        {
            return _color;
        }

        public int heroCount { get { return heroAgents._Count; } }

        /// <summary>
        /// Sums battleNum over living heroes only.
        /// </summary>
        public int battleNum
        {
            get
            {
                int n = 0;
                for (int i = 0; i < heroAgents.PeakCount; i++)
                {
                    if (heroAgents.arrayAllocation[i] && heroAgents[i].isNotDead)
                        n += heroAgents[i].battleNum;
                }
                return n;
            }
        }

        /// <summary>
        /// In TeamMode only groups of another team are enemies; in every other mode every other
        /// group is one. A group is never its own enemy, and null is not an enemy.
        /// </summary>
        public bool IsEnemy(GroupCtrl other)
        {
            if (other == null || other == this)
                return false;
            if (LSBattleManager.fightType == CSReqFight.Type.TeamMode)
                return other.teamId != teamId;
            return true;
        }

        /// <summary>
        /// Sorts by higher score first, then lower uid. Example: this 30, other 50 gives 50 - 30 =
        /// 20 &gt; 0, so the 50-point group comes first.
        /// </summary>
        public int CompareTo(GroupCtrl other)
        {
            if (scoreCur != other.scoreCur)
                return other.scoreCur - scoreCur;
            return uid - other.uid;
        }

        #region 每帧
        public void SimulateGroup()
        {
            // Deaths recorded during the last frame are destroyed before buffs or the skill
            // cooldown tick.
            FlushDead();
            _buffSystem.Simulate();
            SimulateSkillCD();
            if (convergeHero != null)
            {
                // The converge target is dropped when it is inactive, when there is no captain, or
                // when the captain is beyond the cancel distance from it.
                if (!convergeHero.IsActive || captain == null ||
                    captain.Body.Position.FastDistance(convergeHero.Body.Position) > LSSetting.SettingConvergeHeroCancelDistance)
                {
                    SetConvergeHero(null);
                }
            }
            if (_ai != null)
            {
                _ai.OnSimlate();
            }
        }
        #endregion

        #region 英雄
        protected override void OnAdd(Agent agent)
        {
            // Only HeroAgent additions are tracked; other agents are ignored here and in OnRemove.
            var hero = agent as HeroAgent;
            if (hero == null)
                return;
            hero.fastId = heroAgents.Add(hero);
            // Adding the captain is what makes the group active again.
            if (hero.isCaptain)
            {
                captain = hero;
                isActive = true;
                // 出生或复活: 按当前国王重置技能
                ResetSkill();
            }
            // A new hero receives every active group buff, with the last argument true, while live
            // changes in OnGroupBuffChange pass false.
            var buffs = _buffSystem.buffs;
            for (int i = 0; i < buffs.Count; i++)
            {
                hero.OnGroupBuffChange(buffs[i], true, true);
            }
            // Speed is a group average, so any join or leave changes every member's speed.
            UpdateSpeed();
        }

        protected override void OnRemove(Agent agent)
        {
            var hero = agent as HeroAgent;
            if (hero == null)
                return;
            // Frees the hero's slot and drops its cached formation position.
            heroAgents.SafeRemoveAt(hero.fastId, hero);
            if (hero == captain)
                captain = null;
            _formationPos.Remove(hero);
            UpdateSpeed();
        }

        public void OnHeroBigger(HeroAgent hero, int bigger)
        {
            UpdateSpeed();
        }

        /// <summary>
        /// 组内英雄使用平均速度
        /// </summary>
        public void UpdateSpeed()
        {
            // Averages curSpeed over heroes that have data, then scales the average by 1 plus both
            // speed buffs in fixed point. Example: speeds 4 and 6 with a 0.5 jiasu buff give 5 *
            // 1.5 = 7.5. If no hero has data, speeds stay unchanged.
            long sum = 0;
            int count = 0;
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i] && heroAgents[i].heroData != null)
                {
                    sum += heroAgents[i].heroData.curSpeed;
                    count++;
                }
            }
            if (count == 0)
                return;
            long speed = (sum / count).Mul(FixedMath.One + buff_lastminute_jiasu + buff_jiasu);
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i] && heroAgents[i].heroData != null)
                    heroAgents[i].SetSpeedAveraging(speed);
            }
        }

        public List<IUnitLv> GetHeroTypeSeq()
        {
            return lineup.unitsCur;
        }

        int CountUnit(IUnit iUnit)
        {
            int n = 0;
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i] && heroAgents[i].heroParam.iUnit == iUnit)
                    n++;
            }
            return n;
        }

        /// <summary>
        /// 下一个空闲的阵形位置 (4 是队长)
        /// </summary>
        int NextFormationIndex()
        {
            // Returns the lowest index no hero holds, skipping 4. Example: heroes at 0, 1 and 3
            // give 2. The loop ends because only a finite number of heroes can hold indexes.
            for (int index = 0; ; index++)
            {
                if (index == 4)
                    continue;
                bool used = false;
                for (int i = 0; i < heroAgents.PeakCount && !used; i++)
                {
                    used = heroAgents.arrayAllocation[i] && heroAgents[i].formationIndex == index;
                }
                if (!used)
                    return index;
            }
        }

        /// <summary>
        /// 阵容中依次轮换的兵种
        /// </summary>
        public IUnitLv GetNextHeroType(out int formationIndex)
        {
            // Takes the next free slot, then walks lineup.unitsCur round-robin from the cursor,
            // skipping null entries. If every entry is null, or the list is empty, it falls back
            // to the captain unit at the king level.
            formationIndex = NextFormationIndex();
            var units = lineup.unitsCur;
            for (int i = 0; i < units.Count; i++)
            {
                // Example: with three units and the cursor at 4, the unit at index 1 is returned
                // and the cursor becomes 5.
                var unit = units[_nextUnitIndex++ % units.Count];
                if (unit != null)
                    return unit;
            }
            return new IUnitLv(LSData.captainUnit, lineup.kingLevel);
        }

        /// <summary>
        /// 阵容中还没有的兵种, 没有则返回null
        /// </summary>
        public IUnitLv GetMinUnit(out int formationIndex)
        {
            // Returns the first lineup entry whose unit type has no hero in the group, dead or
            // alive. formationIndex is set even when null is returned.
            formationIndex = NextFormationIndex();
            var units = lineup.unitsCur;
            for (int i = 0; i < units.Count; i++)
            {
                if (units[i] != null && CountUnit(units[i].iUnit) == 0)
                    return units[i];
            }
            return null;
        }

        public IKingLv kingCur { get { return lineup != null ? lineup.kingCur : null; } }

        public void RandomLineup()
        {
            lineup.Random();
        }

        public void SetReviveCommand(CommandGroupOperation value)
        {
            lineup.SetCommand(value);
        }
        #endregion

        #region 死亡
        public bool CanBeSubHp()
        {
            return !buff_wudi;
        }

        /// <summary>
        /// Credit goes to the attacking group, or else to the group of the attacking hero's data;
        /// both may be null.
        /// </summary>
        public void DeadFromDamage(HeroAgent hero, ref HeroDamage value)
        {
            var killer = value.attackGroupCtrl;
            if (killer == null && value.attackHeroData != null)
                killer = value.attackHeroData.groupCtrl;
            OnHeroDead(hero, killer, value.attackName);
        }

        public void DeadFromForce(HeroAgent hero)
        {
            // Heroes without data or already marked dead are ignored. Otherwise HP is zeroed
            // directly and the hero dies with no killer.
            if (hero.heroData == null || _dead.Contains(hero))
                return;
            hero.heroData.__hpCur = 0;
            OnHeroDead(hero, null, null);
        }

        void OnHeroDead(HeroAgent hero, GroupCtrl killer, string killName)
        {
            if (_dead.Contains(hero))
                return;
            _dead.Add(hero);
            // Kills by this group itself or by the manager's npc group give no kill credit.
            if (killer != null && killer != this && killer != LSBattleManager.instance.npcGroupCtrl)
            {
                killer.OnKillHero(hero);
            }
            // Only the captain's death in an active group knocks the group out; other heroes
            // simply die.
            if (hero == captain && isActive)
            {
                KnockOut(killer, killName);
            }
        }

        void OnKillHero(HeroAgent hero)
        {
            killHeroCount++;
            // The killer gains the dead unit's killScore for each hero killed.
            AddScore(hero.iUnit.killScore, null);
            if (onAddKillHeroCount != null)
                onAddKillHeroCount();
        }

        /// <summary>
        /// 队长死亡, 整组出局
        /// </summary>
        void KnockOut(GroupCtrl killer, string killName)
        {
            // While isActive is false, further knockouts and captain skill use are blocked until a
            // captain is added again.
            isActive = false;
            beKillCount++;
            // The victim's streak is saved before the reset, so the killer can announce ending it
            // (3 or more).
            int streak = _streak;
            _streak = 0;
            _multiKill = 0;
            // All remaining heroes are zeroed and queued for removal at the next FlushDead.
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i])
                {
                    var hero = heroAgents[i];
                    if (!_dead.Contains(hero))
                    {
                        hero.heroData.__hpCur = 0;
                        _dead.Add(hero);
                    }
                }
            }
            SetConvergeHero(null);
            var manager = LSBattleManager.instance;
            if (killer != null && killer != this && killer != manager.npcGroupCtrl)
            {
                killer.OnKillGroup(this, streak);
            }
            else
            {
                // No credited killer: the kill message is shown only when a kill source name
                // exists.
                var msg = new KillMsgShow { left = killName, right = name, rightColor = _color, type = KillType.Kill, text = LSData.Local("击杀_提示语") };
                if (killName != null)
                    manager.uiZhandou.ShowKillMsg(ref msg);
            }
            // The killer already took its share in OnKillGroup, which reads dead.scoreCur, so this
            // reset must come after it.
            scoreCur = 0;
            if (onScoreChange != null)
                onScoreChange(this);
            manager.OnGroupBeKill(this);
            // 自己死亡: 选阵容复活
            if (inControl && LSBattleManager.canRevive && !manager.isGameFinish)
            {
                var ui = UILSSiwang2.Create();
                ui.src = this;
                ui.attackerName = killer != null ? killer.name : killName;
                ui.Show();
            }
        }

        void OnKillGroup(GroupCtrl dead, int deadStreak)
        {
            var manager = LSBattleManager.instance;
            killCount++;
            _streak++;
            int frame = LockstepManager.FrameCount;
            // Entry i is the frame limit, counted from the chain's first kill, for reaching kill
            // number i + 2. Example: _multiKill 1 checks the double-kill window. After five kills
            // the chain restarts at 1.
            int[] windows = { LSSetting.SettingDoubleKillTime, LSSetting.SettingTripleKillTime, LSSetting.SettingFourKillTime, LSSetting.SettingFiveKillTime };
            if (_multiKill > 0 && _multiKill <= windows.Length && frame - _multiKillStartFrame <= windows[_multiKill - 1].ToFrame())
            {
                _multiKill++;
            }
            else
            {
                _multiKill = 1;
                _multiKillStartFrame = frame;
            }
            // Both checks test equality, so each chain or streak counts at most once.
            if (_multiKill == 5)
                wushaCount++;
            if (_streak == 8)
                chaoshenCount++;
            // AddAll takes the victim's whole score, KillScore adds the captain unit's killScore,
            // and any other value takes half. Example: a victim at 75 gives 37 by integer
            // division.
            switch ((DeadAddScoreType)LSBattleManager.iScene.deathAddScoreType)
            {
                case DeadAddScoreType.AddAll:
                    AddScore(dead.scoreCur, null);
                    break;
                case DeadAddScoreType.KillScore:
                    AddScore(LSData.captainUnit.killScore, null);
                    break;
                default:
                    AddScore(dead.scoreCur / 2, null);
                    break;
            }

            // 提示和语音
            AssetName sound = null;
            string text;
            // Priority: first blood, then ending a victim streak of 3 or more, then a multi-kill,
            // then an own streak of 3 or more, then a plain kill.
            if (!manager.hasFirstBlood)
            {
                manager.hasFirstBlood = true;
                isFirstBlood = true;
                sound = BattleLSScene.yy_1xue;
                text = "第一滴血_提示语";
            }
            else if (deadStreak >= 3)
            {
                sound = BattleLSScene.yy_zhongjie;
                text = "终结_提示语";
            }
            else if (_multiKill >= 2)
            {
                AssetName[] multi = { BattleLSScene.yy_2sha, BattleLSScene.yy_3sha, BattleLSScene.yy_4sha, BattleLSScene.yy_5sha, BattleLSScene.yy_6sha };
                // The index is the kill count minus 2, so a triple kill picks the second entry.
                sound = multi[Math.Min(_multiKill, 6) - 2];
                text = _multiKill + "杀_提示语";
            }
            else if (_streak >= 3)
            {
                AssetName[] streak = { BattleLSScene.yy_3liansha, BattleLSScene.yy_4liansha, BattleLSScene.yy_5liansha, BattleLSScene.yy_6liansha, BattleLSScene.yy_7liansha, BattleLSScene.yy_8liansha };
                // Streaks above 8 reuse the last entry; for example, a streak of 10 gives index 5.
                sound = streak[Math.Min(_streak, 8) - 3];
                text = "连杀_提示语";
            }
            else
            {
                text = "击杀_提示语";
            }
            var msg = new KillMsgShow { left = name, leftColor = _color, right = dead.name, rightColor = dead._color, type = KillType.Kill, text = LSData.Local(text) };
            manager.uiZhandou.ShowKillMsg(ref msg);
            // The voice plays only when the controlled group is the killer or the victim.
            if (sound != null && (inControl || dead.inControl))
                Pools.SpawnSound(sound);
        }

        /// <summary>
        /// 死亡的英雄在下一帧开始时移除
        /// </summary>
        void FlushDead()
        {
            // Heroes are removed in the order they died; heroes already inactive are just dropped
            // from the list.
            while (_dead.Count > 0)
            {
                var hero = _dead[0];
                _dead.RemoveAt(0);
                if (hero.IsActive)
                    DestroyHero(hero, true);
            }
        }

        /// <summary>
        /// Lets a caller destroy a dead hero at once instead of waiting for FlushDead, with or
        /// without the effect.
        /// </summary>
        public void DestroyFromDead(HeroAgent hero, bool showEffect)
        {
            _dead.Remove(hero);
            if (hero.IsActive)
                DestroyHero(hero, showEffect);
        }

        void DestroyHero(HeroAgent hero, bool showEffect)
        {
            if (showEffect)
            {
                var pos = hero.transform.position;
                Pools.SpawnParticleAutoInCamera(hero.deadPrefabPath, pos);
                if (inControl)
                    Pools.SpawnSound(BattleLSScene.sound_die, pos);
            }
            // Props are created whether or not the death effect is shown.
            hero.CreatePropFromHeroDead();
            hero.Destroy();
        }

        /// <summary>
        /// Resets a group before revive: pending deaths are destroyed, all group buffs removed, the
        /// converge target and open formation cleared, and the score zeroed.
        /// </summary>
        public void ReviveClear()
        {
            FlushDead();
            _buffSystem.RemoveAll();
            SetConvergeHero(null);
            formationOpen = false;
            scoreCur = 0;
        }

        /// <summary>
        /// 出生无敌
        /// </summary>
        public void AddBirthBuff()
        {
            // A scene value of 0 or less means no birth invulnerability.
            int time = LSBattleManager.iScene.captainBirthingTime;
            if (time <= 0)
                return;
            // The shared static params are overwritten before each Add, so every birth buff uses
            // the scene's current duration.
            _birthBuff.buffParams[0].duration = FixedMath.Create(time);
            _buffSystem.Add(_birthBuff, 1, null);
        }

        /// <summary>
        /// A single wudi entry with idHash -1, built in code rather than read from a table.
        /// </summary>
        class BirthBuffParams : IBuffParams
        {
            public int idHash { get { return -1; } }
            public List<BuffParam> buffParams { get; } = new List<BuffParam> { new BuffParam { type = BuffType.wudi } };
        }
        static readonly BirthBuffParams _birthBuff = new BirthBuffParams();
        #endregion

        #region 分数
        public void AddScore(int score, HunAgent hun)
        {
            // A zero score is ignored, so no change event fires.
            if (score == 0)
                return;
            scoreCur += score;
            if (scoreCur > scoreMax)
                scoreMax = scoreCur;
            // The floating score display appears only when a HunAgent is given and a captain
            // exists.
            if (hun != null && captain)
                captain.ShowAddScore(score, hun);
            if (onScoreChange != null)
                onScoreChange(this);
        }

        public void AddEatHunCount()
        {
            eatHunCount++;
            if (onEatHun != null)
                onEatHun();
        }

        public void AddEatHunUnit(IUnit iUnit)
        {
            int count;
            // A missing key reads as 0, so the first pickup of a unit sets its count to 1.
            eatHun.TryGetValue(iUnit.shortId, out count);
            eatHun[iUnit.shortId] = count + 1;
        }

        /// <summary>
        /// 造成的伤害 (血量)
        /// </summary>
        public int damageValue { get { return _damageValue.ToInt(); } }
        public int beDamagedValue { get { return _beDamagedValue.ToInt(); } }

        /// <summary>
        /// The totals stay in fixed point and are converted to int only when read.
        /// </summary>
        public void AddDamageValue(long value)
        {
            _damageValue += value;
        }

        public void AddBeDamagedValue(long value)
        {
            _beDamagedValue += value;
        }
        #endregion

        #region 位置
        public Vector3 pos2d
        {
            get
            {
                // Caches the captain's position so the group still reports its last place after
                // the captain is gone.
                if (captain)
                    _lastPos = captain.Body.Position;
                return LSData.ToVector3_2d(_lastPos, 0);
            }
        }

        public Vector3 pos3d
        {
            get { return captain ? captain.transform.position : pos2d; }
        }

        Vector2d _lastPos;

        /// <summary>
        /// Without a captain, the cached position is used and forward defaults to Vector2d.right.
        /// </summary>
        public void GetPos(out Vector2d pos, out Vector2d forward)
        {
            if (captain)
            {
                pos = captain.Body.Position;
                forward = captain.Body.Rotation.ToRotation();
            }
            else
            {
                pos = _lastPos;
                forward = Vector2d.right;
            }
        }
        #endregion

        #region 命令
        public HeroAgent convergeHero { get; private set; }
        ParticleFields _convergeXft;

        public void SetConvergeHero(HeroAgent hero)
        {
            // Only active enemy heroes can be targets; any other hero clears the target.
            if (hero != null && (!IsEnemy(hero.groupCtrl) || !hero.IsActive))
                hero = null;
            convergeHero = hero;
            // The previous marker is always released; a new one follows the target only for the
            // controlled group.
            if (_convergeXft)
            {
                Pools.DespawnParticle(_convergeXft);
                _convergeXft = null;
            }
            if (hero != null && inControl)
            {
                _convergeXft = Pools.SpawnParticle(BattleLSScene.xft_converge);
                if (_convergeXft)
                    _convergeXft.follow.Follow(hero);
            }
        }

        public void ExecuteCommandPos(CommandPos value)
        {
            var pos = new Vector2d(value.x, value.y);
            // Any position command except DragCancel drops the converge target; every hero then
            // executes the command.
            if (value.type != CommandPos.Type.DragCancel)
                SetConvergeHero(null);
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i])
                    heroAgents[i].Execute(pos, value.type);
            }
        }

        public void ExecuteEmoji(int id)
        {
            if (captain)
                captain.ShowEmoji(id);
        }
        #endregion

        #region 阵形
        public FormationType formationType { get; private set; }
        public bool formationOpen { get; private set; }
        readonly Dictionary<HeroAgent, Vector2d> _formationPos = new Dictionary<HeroAgent, Vector2d>();
        int _formationPosFrame = -1;

        public void ExecuteFormationClick(FormationType type)
        {
            SetFormationType(type);
            // Non-captain heroes get formationCount 1 when the formation type is clicked.
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i] && !heroAgents[i].isCaptain)
                    heroAgents[i].formationCount = 1;
            }
        }

        public void ExecuteFormationOpen(FormationType type)
        {
            SetFormationType(type);
            formationOpen = true;
        }

        public void ExecuteFormationClose(FormationType type)
        {
            formationOpen = false;
        }

        void SetFormationType(FormationType type)
        {
            formationType = type;
            if (inControl)
                LSBattleManager.instance.uiZhandou.SetZhenxing(type);
        }

        /// <summary>
        /// 阵形位置: 以队长为中心, 按队长朝向旋转
        /// </summary>
        public Vector2d GetFormationPos(HeroAgent hero)
        {
            if (!captain)
                return hero.Body.Position;
            // Positions are cached per lockstep frame; a new frame clears the cache, so each
            // hero's slot is computed once per frame.
            if (_formationPosFrame != LockstepManager.FrameCount)
            {
                _formationPos.Clear();
                _formationPosFrame = LockstepManager.FrameCount;
            }
            Vector2d pos;
            if (_formationPos.TryGetValue(hero, out pos))
                return pos;
            int index = hero.formationIndex;
            // Index 4 belongs to the captain, so higher indexes shift down to keep k contiguous: 5
            // becomes 4.
            int k = index < 4 ? index : index - 1;
            long forward, side;
            // Spacing is the sum of both radii plus a quarter of FixedMath.One.
            long space = captain.radius + hero.radius + FixedMath.One / 4;
            switch (formationType)
            {
                case FormationType.Line:
                    forward = 0;
                    // Line: sides alternate at growing distance. k 0, 1, 2, 3 give side +1, -1,
                    // +2, -2 spacings with no forward offset.
                    side = space * (k / 2 + 1) * (k % 2 == 0 ? 1 : -1);
                    break;
                case FormationType.Triangle:
                    // Triangle: row k/2 + 1 behind the captain with a half-spacing lateral step.
                    // Example: k 3 sits 2 spacings back and 1 spacing to the negative side.
                    forward = -space * (k / 2 + 1);
                    side = space * (k / 2 + 1) * (k % 2 == 0 ? 1 : -1) / 2;
                    break;
                default:
                    // Default: up to eight heroes per ring at fixed angle steps, each ring one
                    // spacing farther out. Example: k 9 is slot 1 of the second ring.
                    long angle = 51471L * (k % 8);
                    long r = space * (k / 8 + 1);
                    forward = r.Mul(FixedMath.Trig.Cos(angle));
                    side = r.Mul(FixedMath.Trig.Sin(angle));
                    break;
            }
            // 队长朝向 (Rotation 是 (y, x))
            var dir = captain.Body.Rotation.ToRotation();
            // Rotates the (forward, side) offset by the captain's facing and adds it to the
            // captain's position.
            pos = captain.Body.Position + new Vector2d(forward.Mul(dir.x) + side.Mul(dir.y), forward.Mul(dir.y) - side.Mul(dir.x));
            _formationPos[hero] = pos;
            return pos;
        }

        public void ClearFormationPos(HeroAgent hero)
        {
            _formationPos.Remove(hero);
        }
        #endregion

        #region 树丛
        readonly Dictionary<int, int> _shucong = new Dictionary<int, int>();

        Dictionary<int, int> shucongCanSee
        {
            // In TeamMode, bush counts are shared per team through the manager; otherwise each
            // group keeps its own.
            get { return LSBattleManager.fightType == CSReqFight.Type.TeamMode ? LSBattleManager.instance.GetTeamShucongCanSee(this) : _shucong; }
        }

        /// <summary>
        /// Counts the group's heroes per bush. Returns true when the bush goes from empty to
        /// occupied.
        /// </summary>
        public bool EnterShucong(int bushId, HeroAgent hero)
        {
            var dic = shucongCanSee;
            int count;
            dic.TryGetValue(bushId, out count);
            dic[bushId] = count + 1;
            return OnShucongChange(count == 0);
        }

        public bool LeaveShucong(int bushId, HeroAgent hero)
        {
            var dic = shucongCanSee;
            int count;
            dic.TryGetValue(bushId, out count);
            // Clamped at 0, so an extra leave can't go negative. Returns true whenever the count
            // is 0 afterwards.
            count = Math.Max(0, count - 1);
            dic[bushId] = count;
            return OnShucongChange(count == 0);
        }

        bool OnShucongChange(bool changed)
        {
            var ctrl = LSBattleManager.instance.groupCtrlInCtrl;
            // Visibility is refreshed only when the controlled group exists and is not an enemy of
            // this group.
            if (changed && ctrl != null && !ctrl.IsEnemy(this))
                LSBattleManager.instance.UpdateWithGroupCtrlChange();
            return changed;
        }

        public bool CanSeeShucong(int bushId)
        {
            int count;
            // -1 means no bush and is never visible.
            return bushId != -1 && shucongCanSee.TryGetValue(bushId, out count) && count > 0;
        }
        #endregion

        #region 组buff
        BuffSystem _buffSystem;
        public bool buff_wudi;
        public long buff_shengmingtisheng;
        public long buff_gongjitisheng;
        public long buff_jiasu;
        public long buff_lastminute_jiasu;
        public Dictionary<IBuff, int> buff_chixu = new Dictionary<IBuff, int>();

        /// <summary>
        /// 作用于整个组的 buff 类型
        /// </summary>
        public static bool IsGroupBuff(BuffType type)
        {
            return type == BuffType.jiasu || type == BuffType.wudi || type == BuffType.kuangbao || type == BuffType.tixingbianda
                || type == BuffType.gongjitisheng || type == BuffType.shengmingtisheng;
        }

        public void AddBuffs(IBuffParams buffParams, int level, BuffUserData userData)
        {
            _buffSystem.Add(buffParams, level, userData);
        }

        void OnGroupBuffChange(Buff buff, bool add)
        {
            switch (buff.type)
            {
                case BuffType.wudi:
                    // On removal, invulnerability stays true while the system still holds a wudi
                    // buff.
                    buff_wudi = add || _buffSystem.GetBuff(BuffType.wudi) != null;
                    break;
                case BuffType.jiasu:
                    // Stores the buff value on add and 0 on removal, then averages speed again.
                    buff_jiasu = add ? buff.value : 0;
                    UpdateSpeed();
                    break;
                case BuffType.gongjitisheng:
                    buff_gongjitisheng = add ? buff.value : 0;
                    break;
                case BuffType.shengmingtisheng:
                    buff_shengmingtisheng = add ? buff.value : 0;
                    break;
                case BuffType.huifu:
                    // On add, every hero is healed by the buff's value as a percentage; removal
                    // does nothing here.
                    if (add)
                    {
                        for (int i = 0; i < heroAgents.PeakCount; i++)
                        {
                            if (heroAgents.arrayAllocation[i])
                                heroAgents[i].OnHealPercent(buff.value);
                        }
                    }
                    break;
            }
            // Every hero also gets the change, marked false as a live change, unlike the catch-up
            // done in OnAdd.
            for (int i = 0; i < heroAgents.PeakCount; i++)
            {
                if (heroAgents.arrayAllocation[i])
                    heroAgents[i].OnGroupBuffChange(buff, add, false);
            }
            // buff_chixu counts active instances per table buff, clamped at 0. Entries are removed
            // at 0, and the listener gets the new count.
            if (buff.iBuff != null)
            {
                int count;
                buff_chixu.TryGetValue(buff.iBuff, out count);
                count = Math.Max(0, count + (add ? 1 : -1));
                if (count > 0)
                    buff_chixu[buff.iBuff] = count;
                else
                    buff_chixu.Remove(buff.iBuff);
                if (onGroupBuffChixuChange != null)
                    onGroupBuffChixuChange(buff.iBuff, add, count);
            }
        }
        #endregion

        #region 队长技能
        /// <summary>
        /// Comes from the lineup's current king; null when there is none.
        /// </summary>
        public ISkill captainSkill { get { return kingCur != null ? kingCur.iKing.iSkill : null; } }
        int _skillCount;
        int _skillCdCur;
        int _skillCdMax;
        int _skillStoreCount;

        /// <summary>
        /// Works by charges: the skill can be used while at least one stored charge remains.
        /// </summary>
        public bool captainSkillCDFinish { get { return _skillCount > 0; } }

        void ResetSkill()
        {
            var skill = captainSkill;
            if (skill == null)
                return;
            int level = kingCur.level;
            // A non-negative debug value gives DebugCaptainSkillCD * FrameRate frames. Otherwise
            // the cooldown is the base plus one upgrade per level above 1, in frames, at least 1.
            // Example: level 3 adds two upgrades.
            _skillCdMax = LSSetting.DebugCaptainSkillCD >= 0 ? LSSetting.DebugCaptainSkillCD * LockstepManager.FrameRate
                : Math.Max(1, (skill.cooldown + skill.cooldownUpgrade * (level - 1)).ToFrame());
            // At least one charge; a reset starts with all charges full and the timer at 0.
            _skillStoreCount = Math.Max(1, skill.storeCount);
            _skillCount = _skillStoreCount;
            _skillCdCur = 0;
            NotifySkillCD();
        }

        void SimulateSkillCD()
        {
            if (captainSkill == null)
                return;
            // Recharges one charge every _skillCdMax frames while below the cap; the timer stays
            // at 0 once the cap is reached. Example: cap 2, one charge, max 300 gives 2 charges
            // after 300 frames.
            if (_skillCount < _skillStoreCount && ++_skillCdCur >= _skillCdMax)
            {
                _skillCdCur = 0;
                _skillCount++;
            }
            // Listeners are notified every frame, even when nothing changed.
            NotifySkillCD();
        }

        void NotifySkillCD()
        {
            if (onCaptainSkillCDChange != null)
                onCaptainSkillCDChange(_skillCount >= _skillStoreCount ? 0 : _skillCdMax - _skillCdCur, _skillCdMax, _skillCount);
        }

        public void ExecuteCatpainSkill(CommandGroupOperation value)
        {
            var skill = captainSkill;
            // Ignored unless the group is active and has a captain, a skill and a charge.
            if (!isActive || !captain || skill == null || _skillCount <= 0)
                return;
            _skillCount--;
            NotifySkillCD();
            // The offset is relative to the captain, in fixed point, as sent by
            // OnCaptainSkillMove.
            var offset = new Vector2d(value.x, value.y);
            var captainPos = captain.Body.Position;
            var userData = BuffUserData.Spawn();
            userData.groupCtrl = this;
            userData.heroData = captain.heroData;
            userData.attackValue = captain.heroData.curAttack;
            if (!string.IsNullOrEmpty(skill.castSound) && inControl)
                Pools.SpawnSound(skill.castSoundAssetName, captain.transform.position);
            switch ((SkillType)skill.skillType)
            {
                case SkillType.Feigou:
                    {
                        // A zero offset aims along the captain's facing.
                        var dir = offset == Vector2d.zero ? captain.Body.Rotation.ToRotation() : offset;
                        dir.Normalize();
                        captain.SetNeedPlaySkill(skill, ref dir);
                        // This branch doesn't hand userData on, so it goes straight back to the
                        // pool.
                        Pools.pools.buffUserData.Despawn(userData);
                        break;
                    }
                case SkillType.Shanxian:
                    {
                        // The move is computed once for the captain. Each hero moves by the same
                        // delta, but only if its own destination is walkable.
                        var target = LSBattleManager.instance.GetWalkablePosFromDirect(captainPos, offset);
                        var delta = target - captainPos;
                        for (int i = 0; i < heroAgents.PeakCount; i++)
                        {
                            if (heroAgents.arrayAllocation[i])
                            {
                                var hero = heroAgents[i];
                                var p = hero.Body.Position + delta;
                                if (LSBattleManager.instance.IsWalkable(p))
                                    hero.Body.Position = p;
                            }
                        }
                        _buffSystem.Add(skill, kingCur.level, userData);
                        break;
                    }
                case SkillType.Region:
                case SkillType.StealSoul:
                    {
                        var center = captainPos + offset;
                        var list = LSInfluenceManager.ScanEnemys(this, skill.validTargetEnum, center, skill.hitRange);
                        // The scan result is copied before buffs are applied. Each target gets its
                        // own clone of userData, and the original returns to the pool.
                        var targets = new List<HeroAgent>(list.Count);
                        for (int i = 0; i < list.Count; i++)
                            targets.Add(list[i]);
                        for (int i = 0; i < targets.Count; i++)
                            targets[i].AddBuffs(skill, kingCur.level, userData.Clone());
                        Pools.pools.buffUserData.Despawn(userData);
                        if (!string.IsNullOrEmpty(skill.emitEffect))
                            Pools.SpawnParticleAutoInCamera(skill.GetEmitEffectPath(iSkin), LSData.ToVector3_2d(center, 0));
                        break;
                    }
                default:
                    // Other skill types become buffs on this group, which keep the userData.
                    _buffSystem.Add(skill, kingCur.level, userData);
                    break;
            }
        }

        Transform _skillAim;

        public void OnCaptainSkillMoveStart(int index)
        {
            if (!_skillAim)
                _skillAim = Pools.InstantiateUI(BattleLSScene.ui_jiantou, LSBattleManager.instance.scene.skillDirectParent);
            // The aim arrow shows only while a captain exists.
            if (_skillAim)
                LSUtility.SetActiveIfNot(_skillAim.gameObject, captain);
        }

        public void OnCaptainSkillMove(int index, Vector3 dir, bool finish, bool cancel)
        {
            var skill = captainSkill;
            // Converts the joystick vector to fixed point, then scales it by LSData.skillAimRange.
            var offset = new Vector2d((long)(dir.x * FixedMath.One), (long)(dir.y * FixedMath.One)) * LSData.skillAimRange;
            if (_skillAim && captain)
            {
                _skillAim.position = captain.transform.position;
                // Atan2(x, y) makes 0 degrees point along +y. The arrow length follows the input
                // magnitude.
                _skillAim.localEulerAngles = new Vector3(0, Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg, 0);
                _skillAim.localScale = Vector3.one * dir.magnitude;
            }
            // While dragging, only the arrow updates. The skill is sent once, when the drag
            // finishes without cancel.
            if (!finish)
                return;
            if (_skillAim)
                LSUtility.SetActiveIfNot(_skillAim.gameObject, false);
            if (!cancel && skill != null)
                LSBattleManager.instance.SendCaptainSkill(this, offset);
        }
        #endregion
    }
}
