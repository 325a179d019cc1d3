/*
 * Decides what one computer-controlled group does each lockstep frame. Initialize binds it to a
 * GroupCtrl, takes tuning from the group's IAi, clears all timers and caches, subscribes to group
 * events and starts the behavior tree. Deactivate undoes this, and no query is usable before
 * Initialize. Behavior-tree tasks call the Need and Get methods, which cache scan results against
 * LockstepManager.FrameCount so several queries in one frame scan only once. OnSimlate separately
 * drives captain skill use and formation changes, and each random decision compares
 * LSUtility.GetRandomOne() with a rate from IAi.
 */
using BehaviorDesigner.Runtime;
using obneto.game.ls.agent.filter;
using obneto.game.model;
using Lockstep;
using UnityEngine;

namespace obneto.game.ls
{
    public class Ai : MonoBehaviour
    {
        /// <summary>
        /// Set by Initialize and cleared by Deactivate; isActive treats null as inactive.
        /// </summary>
        private GroupCtrl _groupCtrl;

        /// <summary>
        /// Tuning values read by the decisions below: ranges, rates, intervals and score ratios.
        /// </summary>
        private IAi _iAi;

        private LSBattleManager _manager;

        /// <summary>
        /// Behavior tree whose tasks poll this component; it is enabled in Initialize and disabled
        /// in Deactivate.
        /// </summary>
        public BehaviorTree bTree;

        public GroupCtrl groupCtrl
        {
            get
            {
                return _groupCtrl;
            }
        }

        public void Initialize(GroupCtrl groupCtrl)
        {
            _manager = LSBattleManager.instance;
            _groupCtrl = groupCtrl;
            _iAi = _groupCtrl.iAi;
            // Frame stamps of -1 mark every per-frame cache as empty. Next-frame values of 0 let
            // seek, fight and escape be judged from the first frame.
            _lastEscapeFrame = -1;
            _lastEscapeAgent = null;
            _lastFightFrame = -1;
            _lastFightAgent = null;
            _lastSeekFrame = -1;
            _lastSeekAgent = null;
            _nextSeekFrame = 0;
            _lastMustEatFrame = -1;
            _lastMustEatAgent = null;
            _lastNeedEatHunFrame = -1;
            _lastNeedEatHun = null;
            _nextFightFrame = 0;
            _nextEscapeFrame = 0;
            _lastNeedSeek = false;
            _lastNeedSeekFrame = -1;
            _lastNeedEscape = false;
            _lastNeedEscapeFrame = -1;
            _nextSkillRateFrame = -1;
            _nextFomationFrame = -1;
            _nextFomationCloseFrame = -1;
            _openFomation = -1;
            _seekKing = false;
            // These handlers are removed again in Deactivate, which must run while _groupCtrl
            // still refers to this group so the same delegates can be unsubscribed.
            _groupCtrl.onEatHun += OnGroupEatHun;
            _groupCtrl.onAddKillHeroCount += OnGroupAddKillHeroCount;
            bTree.EnableBehavior();
        }

        public void Deactivate()
        {
            // Unsubscribes while _groupCtrl is still set. Once it is null, isActive reports false
            // and the query methods return false or null.
            _groupCtrl.onEatHun -= OnGroupEatHun;
            _groupCtrl.onAddKillHeroCount -= OnGroupAddKillHeroCount;
            _groupCtrl = null;
            _iAi = null;
            bTree.DisableBehavior();
        }

        /// <summary>
        /// Runs skill logic first, then formation logic.
        /// </summary>
        public void OnSimlate()
        {
            UpdateSkillLogic();
            UpdateFormation();
        }

        public bool isActive
        {
            get
            {
                // Active only while a group is bound, the group itself is active and it still has
                // at least one hero.
                return _groupCtrl != null && _groupCtrl.isActive && _groupCtrl.heroCount > 0;
            }
        }

        public HeroAgent captain
        {
            get
            {
                return _groupCtrl.captain;
            }
        }

        public Vector2d captainPos
        {
            get
            {
                // An inactive group gets a fixed distant coordinate instead of a read of its
                // captain.
                if (!isActive) return new Vector2d(140737488355327L, 140737488355327L);
                return _groupCtrl.captain.Body.Position;
            }
        }

        public int battleNum
        {
            get
            {
                // Inactive groups report 0, so the seek and fight gates compare 0 with their
                // needed score.
                if (!isActive)
                {
                    return 0;
                }
                return _groupCtrl.battleNum;
            }
        }

        #region emoji

        private void OnGroupEatHun()
        {
            SendEmoji(_iAi.findHunEmojiRate);
        }

        private void OnGroupAddKillHeroCount()
        {
            SendEmoji(_iAi.killEmojiRate);
        }

        public void OnGroupFighting()
        {
            SendEmoji(_iAi.fightEmojiRate);
        }

        public void OnGroupEscaping()
        {
            SendEmoji(_iAi.escapeEmojiRate);
        }

        /// <summary>
        /// rand is a probability threshold: the emoji is sent only when GetRandomOne() falls below
        /// it, and the emoji index comes from RandomRange(0, 4).
        /// </summary>
        public void SendEmoji(long rand)
        {
            if (LSUtility.GetRandomOne() < rand)
            {
                _manager.SendEmoji(groupCtrl, LSUtility.RandomRange(0, 4));
            }
        }

        #endregion

        #region OutFog

        public bool NeedOutFog()
        {
            if (!isActive)
            {
                return false;
            }
            // Only the captain's position is tested against the fog.
            if (_manager.IsInFog(captain))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Eat

        private int _lastNeedEatHunFrame = -1;
        private Agent _lastNeedEatHun;
        /// <summary>
        /// Always true for an active group; GetNeedEatHun decides whether there is anything to eat.
        /// </summary>
        public bool NeedEatHun()
        {
            if (!isActive)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Layer mask shared by the normal eat scan and the must-eat scan.
        /// </summary>
        const int EatLayerMask = 40960;
        /// <summary>
        /// Scans around the captain within findHunRadius once per frame. Later calls in the same
        /// frame get the cached agent, which may be null.
        /// </summary>
        public Agent GetNeedEatHun()
        {
            if (!isActive)
            {
                return null;
            }
            if (_lastNeedEatHunFrame != LockstepManager.FrameCount)
            {
                _lastNeedEatHun = LSInfluenceManager.ScanEat(groupCtrl.captain, GetFindHunRadius(false), _filterHun
                    , this,EatLayerMask);
                _lastNeedEatHunFrame = LockstepManager.FrameCount;
            }
            return _lastNeedEatHun;
        }

        /// <summary>
        /// Held in a static field so every scan reuses one delegate instead of creating a new one
        /// per call.
        /// </summary>
        static readonly EatFilter<Ai> _filterHun = FilterHun;
        /// <summary>
        /// must selects mustEatRange; otherwise findHunRadius is used.
        /// </summary>
        private long GetFindHunRadius(bool must)
        {
            return must ? _iAi.mustEatRange : _iAi.findHunRadius;
        }

        /// <summary>
        /// Accepts every candidate, so only the radius and EatLayerMask limit the eat scans.
        /// </summary>
        private static bool FilterHun(Agent eat, Ai ai)
        {
            return true;
        }

        private int _lastMustEatFrame = -1;
        private Agent _lastMustEatAgent;

        /// <summary>
        /// A mustEatRange of zero or less turns must-eat off. Otherwise the result is true only
        /// when the must-eat scan finds an agent.
        /// </summary>
        public bool NeedMustEatHun()
        {
            if (!isActive)
            {
                return false;
            }
            if (_iAi.mustEatRange<=0)
            {
                return false;
            }
            var agent = GetMustEatHun();
            if (agent != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Has its own cache, separate from GetNeedEatHun's, because the two scans use different
        /// radii in the same frame.
        /// </summary>
        public Agent GetMustEatHun()
        {
            if (!isActive)
            {
                return null;
            }
            if (_lastMustEatFrame != LockstepManager.FrameCount)
            {
                _lastMustEatAgent = LSInfluenceManager.ScanEat(groupCtrl.captain, GetFindHunRadius(true), _filterHun, this,EatLayerMask);
                _lastMustEatFrame = LockstepManager.FrameCount;
            }
            return _lastMustEatAgent;
        }

        #endregion

        #region seek

        /// <summary>
        /// _nextSeekFrame is the first frame at which a new seek decision may be made. _seekKing
        /// records whether that decision targets the king group.
        /// </summary>
        private int _lastSeekFrame = -1;
        private HeroAgent _lastSeekAgent;
        private int _nextSeekFrame;
        private bool _seekKing;
        private bool _lastNeedSeek;
        private int _lastNeedSeekFrame = -1;

        /// <summary>
        /// Memoized per frame because _NeedSeek has side effects: it reschedules _nextSeekFrame and
        /// consumes random numbers. A second evaluation in the same frame would be blocked by the
        /// new timer and give a different answer.
        /// </summary>
        public bool NeedSeek()
        {
            if (_lastNeedSeekFrame != LockstepManager.FrameCount)
            {
                _lastNeedSeek = _NeedSeek();
                _lastNeedSeekFrame = LockstepManager.FrameCount;
            }
            return _lastNeedSeek;
        }

        private bool _NeedSeek()
        {
            if (!isActive)
            {
                return false;
            }
            // A group below seekNeedScore never seeks, and no timer is consumed.
            if (battleNum < _iAi.seekNeedScore)
            {
                return false;
            }
            if (LockstepManager.FrameCount < _nextSeekFrame)
            {
                return false;
            }
            // The timer is reset before the enemy lookup, so the next decision waits a full
            // interval even when no enemy is found.
            ResetSeekTime();
            _seekKing = false;
            // Roll for hunting the king. It only takes effect when a king group exists, is not
            // this group and is active.
            bool seekKing = LSUtility.GetRandomOne() < _iAi.seekKingRate;
            if (seekKing)
            {
                var kingGroup = _manager.GetKingGroup();
                if (kingGroup != null && kingGroup != groupCtrl && kingGroup.isActive)
                {
                    _seekKing = true;
                }
            }
            // GetSeekEnemy reads the _seekKing value set just above, so this order is required.
            var agent = GetSeekEnemy();
            if (agent != null)
            {
                return true;
            }
            return false;
        }


        public void ResetSeekTime()
        {
            // Picks a random interval between seekIntervalMin and seekIntervalMax and converts it
            // to frames.
            var interval = LSUtility.RandomRange(_iAi.seekIntervalMin, _iAi.seekIntervalMax).ToFrame();
            _nextSeekFrame = LockstepManager.FrameCount + interval;
        }

        /// <summary>
        /// In king mode the king's captain is looked up fresh on every call and is not cached.
        /// Otherwise enemies within seekRange of the captain are scanned once per frame.
        /// </summary>
        public HeroAgent GetSeekEnemy()
        {
            if (!isActive)
            {
                return null;
            }
            if (_seekKing)
            {
                _lastSeekAgent = null;
                var kingGroup = _manager.GetKingGroup();
                if (kingGroup != null && kingGroup != groupCtrl && kingGroup.isActive)
                {
                    _lastSeekAgent = kingGroup.captain;
                }
            }
            else
            {
                if (_lastSeekFrame != LockstepManager.FrameCount)
                {
                    _lastSeekAgent = LSInfluenceManager.ScanEnemy(groupCtrl, captainPos, _iAi.seekRange, _filterSeek, this);
                    _lastSeekFrame = LockstepManager.FrameCount;
                }
            }

            return _lastSeekAgent;
        }

        static readonly HeroFilter<Ai> _filterSeek = FilterSeek;
        /// <summary>
        /// Accepts attackable enemies whose battleNum lies in a band around ours. The ratios are
        /// fixed-point, so each product is converted with ToInt. With battleNum 100, seekScoreMin
        /// 0.8 and seekScoreMax 1.5, groups scoring 80 to 150 qualify.
        /// </summary>
        private static bool FilterSeek(HeroAgent enemyHero, GroupCtrl enemyGroup, Ai ai)
        {
            if (enemyHero.CanBeAttacked(ai.groupCtrl)
            && enemyGroup.battleNum >= (ai.battleNum * ai._iAi.seekScoreMin).ToInt()
            && enemyGroup.battleNum <= (ai.battleNum * ai._iAi.seekScoreMax).ToInt())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region escape

        private int _lastNeedEscapeFrame = -1;
        private bool _lastNeedEscape;
        private int _nextEscapeFrame;

        /// <summary>
        /// Memoized per frame for the same reason as NeedSeek: _NeedEscape resets the escape timer
        /// and rolls a random number.
        /// </summary>
        public bool NeedEscape()
        {
            if (_lastNeedEscapeFrame != LockstepManager.FrameCount)
            {
                _lastNeedEscape = _NeedEscape();
                _lastNeedEscapeFrame = LockstepManager.FrameCount;
            }
            return _lastNeedEscape;
        }

        private int _lastEscapeFrame = -1;
        private HeroAgent _lastEscapeAgent;

        private bool _NeedEscape()
        {
            if (!isActive)
            {
                return false;
            }
            // Checks run cheapest first: the timer, then the map box, then the enemy scan.
            if (LockstepManager.FrameCount < _nextEscapeFrame)
            {
                return false;
            }
            if (!InEscapeRange())
            {
                return false;
            }
            var agent = GetEscapeEnemy();
            if (agent != null)
            {
                // The timer restarts only once a threatening enemy is seen; with none, escape is
                // judged again next frame. The escapeRate roll then decides, and a failed roll
                // still waits the full escapeJudgeInterval.
                ResetEscapeFrame();
                if (LSUtility.GetRandomOne() < _iAi.escapeRate)
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        
        public void ResetEscapeFrame()
        {
            _nextEscapeFrame = LockstepManager.FrameCount + _iAi.escapeJudgeInterval.ToFrame();
        }

        /// <summary>
        /// True only when the captain lies inside the scene's AI edge box, edges included.
        /// </summary>
        public bool InEscapeRange()
        {
            var pos = captainPos;
            var scene = LSBattleManager.iScene;
            if (pos.x<scene.aiLeftEdgeX || pos.x>scene.aiRightEdgeX || pos.y<scene.aiDownEdgeY || pos.y > scene.aiTopEdgeY)
            {
                return false;
            }
            return true;
        }                   

        public HeroAgent GetEscapeEnemy()
        {
            // Below escapeHpMin, the escapeScoreHpMin ratio replaces escapeScoreMin in deciding
            // which enemies count as threats.
            if (_groupCtrl.captain.isHpLess(_iAi.escapeHpMin))
            {
                return GetEscapeEnemy(_filterEscapeBloodLess);
            }
            return GetEscapeEnemy(_filterEscape);
        }

        /// <summary>
        /// Scans within escapeRange of the captain once per frame and returns the cached hero to
        /// later calls in that frame.
        /// </summary>
        public HeroAgent GetEscapeEnemy(HeroFilter<Ai> filter)
        {
            if (!isActive)
            {
                return null;
            }
            if (_lastEscapeFrame != LockstepManager.FrameCount)
            {
                _lastEscapeAgent = LSInfluenceManager.ScanEnemy(groupCtrl, captainPos, _iAi.escapeRange, filter, this);
                _lastEscapeFrame = LockstepManager.FrameCount;
            }
            return _lastEscapeAgent;
        }

        static readonly HeroFilter<Ai> _filterEscape = FilterEscape;

        /// <summary>
        /// An attackable enemy counts as a threat when its battleNum is at least escapeScoreMin
        /// times ours. For example, with battleNum 100 and a ratio of 1.2, groups scoring 120 or
        /// more count.
        /// </summary>
        private static bool FilterEscape(HeroAgent enemyHero, GroupCtrl enemyGroup, Ai ai)
        {
            if (enemyHero.CanBeAttacked(ai.groupCtrl) && enemyGroup.battleNum >= (ai.battleNum * ai._iAi.escapeScoreMin).ToInt())
            {
                return true;
            }
            return false;
        }

        static readonly HeroFilter<Ai> _filterEscapeBloodLess = FilterEscapeBloodLess;
        /// <summary>
        /// Same test as FilterEscape, using escapeScoreHpMin as the ratio.
        /// </summary>
        private static bool FilterEscapeBloodLess(HeroAgent enemyHero, GroupCtrl enemyGroup, Ai ai)
        {
            if (enemyHero.CanBeAttacked(ai.groupCtrl) && enemyGroup.battleNum >= (ai.battleNum * ai._iAi.escapeScoreHpMin).ToInt())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region fight

        private int _nextFightFrame;

        /// <summary>
        /// Schedules the next fight judgement a random fightIntervalMin to fightIntervalMax later,
        /// converted to frames.
        /// </summary>
        public void ResetFightTime()
        {
            var interval = LSUtility.RandomRange(_iAi.fightIntervalMin, _iAi.fightIntervalMax).ToFrame();
            _nextFightFrame = LockstepManager.FrameCount + interval;
        }

        /// <summary>
        /// True when the fight timer has elapsed, the group scores at least fightNeedScore and an
        /// enemy in range passes FilterFight. Unlike seek and escape it touches no timer or random
        /// state, so it needs no memo.
        /// </summary>
        public bool NeedFight()
        {
            if (!isActive)
            {
                return false;
            }
            if (LockstepManager.FrameCount < _nextFightFrame)
            {
                return false;
            }
            if (battleNum < _iAi.fightNeedScore)
            {
                return false;
            }
            var agent = GetFightEnemy();
            if (agent != null)
            {
                return true;
            }
            return false;
        }

        private int _lastFightFrame = -1;
        private HeroAgent _lastFightAgent;

        public HeroAgent GetFightEnemy()
        {
            if (!isActive)
            {
                return null;
            }
            // Rechecked so that direct callers also get null for a group too weak to fight.
            if (battleNum < _iAi.fightNeedScore)
            {
                return null;
            }
            if (_lastFightFrame != LockstepManager.FrameCount)
            {
                // Scans within meetRange of the captain once per frame.
                _lastFightAgent = LSInfluenceManager.ScanEnemy(groupCtrl, captainPos, _iAi.meetRange, _filterFight, this);
                _lastFightFrame = LockstepManager.FrameCount;
            }
            return _lastFightAgent;
        }

        static readonly HeroFilter<Ai> _filterFight = FilterFight;

        /// <summary>
        /// Attackable enemies qualify when their battleNum lies between fightScoreMin and
        /// fightScoreMax times ours, converted with ToInt as in FilterSeek.
        /// </summary>
        private static bool FilterFight(HeroAgent enemyHero, GroupCtrl enemyGroup, Ai ai)
        {
            if (enemyHero.CanBeAttacked(ai.groupCtrl)
            && enemyGroup.battleNum >= (ai.battleNum * ai._iAi.fightScoreMin).ToInt()
            && enemyGroup.battleNum <= (ai.battleNum * ai._iAi.fightScoreMax).ToInt())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region skill

        private int _nextSkillRateFrame = -1;

        /// <summary>
        /// Tries the captain's skill. It needs an active group, a captain skill whose cooldown has
        /// finished and parameters from IAi. The skill timer gates the rate roll, and the policy
        /// decides how the skill is cast.
        /// </summary>
        private void UpdateSkillLogic()
        {
            if (!isActive)
            {
                return;
            }
            var skill = groupCtrl.captainSkill;
            if (skill == null)
            {
                return;
            }
            if (!groupCtrl.captainSkillCDFinish)
            {
                return;
            }
            AiSkillPolicy policy;
            long rate, next;
            long skillParam, param;
            // If IAi gives no parameters for this skill, the AI never casts it.
            if (!_iAi.GetSkillParam(skill, out policy, out skillParam, out rate, out next, out param))
            {
                return;
            }
            if (LockstepManager.FrameCount < _nextSkillRateFrame)
            {
                return;
            }
            int frame = next.ToFrame();
            // The next check is scheduled before the roll, so a failed roll still waits the full
            // interval given by next.
            _nextSkillRateFrame = LockstepManager.FrameCount + frame;
            // A roll above rate skips the cast.
            if (LSUtility.GetRandomOne() > rate)
            {
                return;
            }
            switch (policy)
            {
                // Cd casts as soon as cooldown, timer and roll allow.
                case AiSkillPolicy.Cd:
                    _manager.SendCaptainSkill(groupCtrl);
                    break;
                case AiSkillPolicy.EnemyInRange:
                    // Shrinking the scan range by attackSkillParam leaves room for the random
                    // offset added below. That offset's length is GetRandomOne() scaled by
                    // attackSkillParam.
                    var skillRange = _iAi.attackSkillRange - _iAi.attackSkillParam;
                    var target = LSInfluenceManager.ScanEnemy(groupCtrl, captainPos, skillRange, _skillFilter, this);
                    if (target != null)
                    {
                        var angle = LSUtility.GetRandomOne().Mul(411774);
                        var len = LSUtility.GetRandomOne().Mul(_iAi.attackSkillParam);
                        var rand = new Vector2d(FixedMath.Trig.Cos(angle), FixedMath.Trig.Sin(angle)) * len;
                        // The aim is sent relative to our captain: the enemy captain's position
                        // minus our captain's position, plus the random offset.
                        _manager.SendCaptainSkill(groupCtrl, target.Body.Position - captainPos + rand);
                    }
                    break;
                case AiSkillPolicy.LessHp:
                    // LessHp casts only when the captain's HP is below param.
                    if (groupCtrl.captain.heroData.isHpLess(param))
                    {
                        _manager.SendCaptainSkill(groupCtrl);
                    }
                    break;
                default:
                    break;
            }
        }

        static readonly HeroFilter<Ai> _skillFilter = FilterSkill;

        /// <summary>
        /// Only attackable enemy captains are valid skill targets.
        /// </summary>
        private static bool FilterSkill(HeroAgent enemyHero, GroupCtrl enemyGroup, Ai ai)
        {
            if (enemyHero.CanBeAttacked(ai.groupCtrl) && enemyHero.isCaptain)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region tools

        /// <summary>
        /// Returns an absolute frame: the current frame plus a random interval.
        /// </summary>
        private int GetNextFrame(long min, long max)
        {
            return LockstepManager.FrameCount + LSUtility.RandomRange(min, max).ToFrame();
        }

        /// <summary>
        /// Returns only the random interval in frames, not added to the current frame.
        /// </summary>
        private int GetFrame(long min, long max)
        {
            return LSUtility.RandomRange(min, max).ToFrame();
        }

        #endregion

        #region Formation

        private int _nextFomationFrame = -1;
        /// <summary>
        /// Counts the remaining UpdateFormation calls rather than holding an absolute frame; 0 or
        /// less means no formation is being held.
        /// </summary>
        private int _nextFomationCloseFrame = -1;
        private int _openFomation = -1;

        /// <summary>
        /// Rolls for a formation change at random intervals and cancels each formation once its
        /// hold time has run out.
        /// </summary>
        private void UpdateFormation()
        {
            // The countdown runs before the isActive check, so a held formation is still
            // cancelled, using _lastFormation, even while the group is inactive.
            if (_nextFomationCloseFrame > 0)
            {
                _nextFomationCloseFrame--;
                if (_nextFomationCloseFrame <= 0)
                {
                    _manager.SendFormationCommandCancel(groupCtrl, _lastFormation);
                }
            }
            if (!isActive)
            {
                return;
            }
            if (LockstepManager.FrameCount < _nextFomationFrame)
            {
                return;
            }
            // The next attempt is scheduled before the formationRate roll, so a failed roll waits
            // a full interval.
            _nextFomationFrame = GetNextFrame(_iAi.formationIntervalMin, _iAi.formationIntervalMax);
            if (LSUtility.GetRandomOne() > _iAi.formationRate)
            {
                return;
            }
            // formationSelectRate holds cumulative thresholds, and the first index whose value
            // exceeds rand becomes the FormationType. With thresholds 0.3, 0.7 and 1.0 and a rand
            // of 0.5, index 1 is chosen. If no threshold exceeds rand, no formation is sent.
            var rand = LSUtility.GetRandomOne();
            for (var i = 0; i < _iAi.formationSelectRate.Count; ++i)
            {
                var item = _iAi.formationSelectRate[i];
                if (rand < item)
                {
                    var type = (FormationType) i;
                    _lastFormation = type;
                    // The hold time is counted in calls to UpdateFormation from here on.
                    _nextFomationCloseFrame = GetFrame(_iAi.formationHoldTimeMin, _iAi.formationHoldTimeMax);
                    _manager.SendFomationCommand(groupCtrl, type, false, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Remembered so the countdown above cancels the same formation it started.
        /// </summary>
        private FormationType _lastFormation;

        #endregion
    }
}
