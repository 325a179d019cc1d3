/*
 * Runs one lockstep battle: it builds and tracks the groups taking part, turns local input into
 * Commands, and applies received Commands to the shared battle state. Static members hold the
 * current LSBattleParam, which LoadLevel stores before the battle scene loads, and every static
 * accessor reads it. A battle is entered through EnterMode or EnterBattle and left through Leave.
 * While it runs, OnSimulate advances groups, behavior trees, hun refills, timed notices, the
 * shrinking fog walls and local AI spawning on each lockstep frame. OnExecute is the one place
 * where Commands change groups, and rankings are rebuilt whenever a group is added, removed or
 * changes score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using obneto.game.model;
using obneto.game.tcp.pro;
using Lockstep;
using msgmodel;
using ProtoBuf;
using UnityEngine;

namespace obneto.game.ls
{
    public partial class LSBattleManager : BehaviourHelper
    {
        /// <summary>
        /// Set in Awake, so static code such as StartSurvivalFinishRequest, SendLeave and Replay
        /// reaches the newest manager through it.
        /// </summary>
        public static LSBattleManager instance;
        /// <summary>
        /// Taken from LSData.GetColorStartIndex for the current fightType during OnInitialize, and
        /// kept static so other code can read it without an instance.
        /// </summary>
        public static int colorStartIndex;

        /// <summary>
        /// Added in OnInitialize with UpdateInterval set to Manual, so behavior trees advance only
        /// when OnSimulate calls Tick, once per lockstep frame.
        /// </summary>
        private BehaviorManager _bTreeManager;

        [NonSerialized] public BattleLSScene scene;
        [NonSerialized] public UILSZhandou uiZhandou;

        /// <summary>
        /// The remaining-frame count at which the last-stage speed boost is applied, converted from
        /// iScene.leftTimeAllSpeedUp.
        /// </summary>
        private int _leftTimeAllSpeedUpFrameRate;

        /// <summary>
        /// Paired by index with _noticeContents. An entry is removed from both lists on the frame
        /// it is shown, so each notice appears once.
        /// </summary>
        private List<int> _noticeTimes;
        private List<string> _noticeContents;

        /// <summary>
        /// Frame at which SimulateLocal may next auto-spawn an AI group. A value of -1 turns the
        /// auto-spawning off.
        /// </summary>
        int _addAiTimeNext;
        /// <summary>
        /// Frames between AI spawns: iScene.openTime in frames divided by iScene.playerMax. For
        /// example, 600 frames and 10 players gives 60.
        /// </summary>
        int _addAiTimeDuiration;

        /// <summary>
        /// When true, guide battles also run the hun, notice, fog and local steps in OnSimulate and
        /// give birth buffs, and CreateHeroAgents uses the normal spawn rules.
        /// </summary>
        [NonSerialized] public bool guideManagerRunSimulate;
        /// <summary>
        /// 模拟一次放技能杀人
        /// </summary>
        [NonSerialized] public bool guideSimulateCaptainSkill;

        /// <summary>
        /// 是否能开始攻击
        /// </summary>
        [NonSerialized] public bool guideCanAttack;

        /// <summary>
        /// Backing field for groupCtrlInCtrl. Only SetGroupCtrlInCtrl writes it, and that method
        /// also keeps the inControl flags in step.
        /// </summary>
        protected GroupCtrl _groupCtrlInCtrl;

        /// <summary>
        /// 第一次确认被控制的英雄。回放
        /// </summary>
        public Action onSetGroupCtrlInCtrl;

        /// <summary>
        /// 发送会客厅命令的目标，设置为npcGroupCtrl
        /// </summary>
        private GroupCtrl _npcGroupCtrl;

        /// <summary>
        /// Next uid handed out by GenLocalUID, starting at 0. The first AutoSpawn therefore gets
        /// uid 0 and builds the controlled group.
        /// </summary>
        private int _uid;
        /// <summary>
        /// Counter for handing out debug team ids in turn. It is taken modulo
        /// LSSetting.DebugTeamCount in AutoSpawn.
        /// </summary>
        private int _debugNextTeamId;


        /// <summary>
        /// The group last handed to ChangeNoOneGroupCtrl. It is compared on each call to find out
        /// whether the top-ranked group has changed.
        /// </summary>
        public GroupCtrl lastNoOneGroupCtrl;
        /// <summary>
        /// Set once by GameFinish, which logs an error and returns on any later call.
        /// </summary>
        private bool _isGameFinish;
        /// <summary>
        /// Death order counter for survival mode. It is sent with each result request and
        /// incremented after each one.
        /// </summary>
        private ObscuredInt _deadIndex;

        /// <summary>
        /// Particle effect attached to the captain of the top-ranked group. It is spawned on first
        /// use and hidden or moved after that, never spawned again.
        /// </summary>
        private ParticleFields _xftBianguowang;

        #region 障碍物
        /// <summary>
        /// Grid nodes that are not Unwalkable, collected by InitMapData. Both random
        /// walkable-position methods pick from this list.
        /// </summary>
        List<GridNode> _walkable;
        #endregion

        #region 雪地

        /// <summary>
        /// The three flags below are read through properties that return them only in guide
        /// battles. Other battle types get fixed values.
        /// </summary>
        private bool _canDamage;
        private bool _inCtrlCanBeHurt;
        private bool _inCtrlDamageToOneBlood;
        #endregion


        /// <summary>
        /// 是否出现过第一滴血
        /// </summary>
        [NonSerialized] public bool hasFirstBlood;

        /// <summary>
        /// 显示雪碧地图相关
        /// </summary>
        public Action onShowCanxue;

        #region 毒雾

        /// <summary>
        /// Set by OnInitializeDuwu. When false, every fog method returns early and IsInFog reports
        /// false.
        /// </summary>
        bool _openDuwu;
        /// <summary>
        /// 几秒一帧
        /// </summary>
        long _fogMoveXSpeed;
        long _fogMoveYSpeed;

        /// <summary>
        /// Fog bounds in the simulation's long coordinates. Left and bottom start below zero and
        /// move up, right and top start above zero and move down, and each is held at zero once it
        /// reaches it.
        /// </summary>
        long _fogLeft;
        long _fogRight;
        long _fogTop;
        long _fogBottom;

        /// <summary>
        /// 当前第几帧
        /// </summary>
        int _fogSpeedUpTime;
        /// <summary>
        /// 多久加速一次
        /// </summary>
        int _fogSpeedUpMaxTime;
        /// <summary>
        /// 加速度
        /// </summary>
        long _fogSpeedUpX;
        long _fogSpeedUpY;

        /// <summary>
        /// Frame counter and limit for fog damage. The limit of 15 with a post-increment check
        /// makes damage land on every 16th simulated frame.
        /// </summary>
        int _fogHurtTime;
        int _fogHurtTimeMax;
        /// <summary>
        /// Damage record created once in OnInitializeDuwu and passed by ref to each hero that is
        /// hit.
        /// </summary>
        HeroDamage _fogDamage;

        /// <summary>
        /// Scene transforms for the four walls. OnVisualizeDuwu eases them toward the simulated
        /// bounds.
        /// </summary>
        Transform _duwu_left;
        Transform _duwu_right;
        Transform _duwu_top;
        Transform _duwu_bottom;
        /// <summary>
        /// SmoothDamp velocity state for each wall. velocityPosition belongs to the left wall.
        /// </summary>
        Vector3 velocityPosition;
        Vector3 velocityRight, velocityBottom, velocityTop;
        #endregion

        //===================static=========================
        static LSBattleParam ___param;
        /// <summary>
        /// The running DoEnterBattle coroutine. It is kept so that EnterBattle and
        /// CancelLocalBattle can stop it.
        /// </summary>
        static IEnumerator _enterBattleIE;
        /// <summary>
        /// Shared instances handed to Command.GetCommand in OnExecute. Each value read back is used
        /// only inside its own switch case.
        /// </summary>
        static CommandGroupCreate _commandGroupCreate = new CommandGroupCreate();
        static CommandHeroOperation _commandHeroOperation = new CommandHeroOperation();
        static CommandPos _commandPos = new CommandPos();
        static CommandGroupOperation _commandGroupOperation = new CommandGroupOperation();

        /// <summary>
        /// Which survival ending StartSurvivalFinishRequest logs. It only picks the log message.
        /// </summary>
        private enum SurvivalResultType
        {
            IsWin = 0,
            Dead = 1,
            End = 2,
        }

        /// <summary>
        /// All live groups, indexed by each group's fastId. Loops walk slots up to PeakCount and
        /// skip the ones whose arrayAllocation flag is clear.
        /// </summary>
        public FastBucket<GroupCtrl> groupCtrls = new FastBucket<GroupCtrl>();

        // <uid,GroupCtrl>
        public Dictionary<int, GroupCtrl> findGroupCtrls = new Dictionary<int, GroupCtrl>();
        /// <summary>
        /// Same groups as groupCtrls, sorted by UpdateSortGroups. Index 0 is the top group and each
        /// group's num is its index here.
        /// </summary>
        public List<GroupCtrl> groupCtrlsSorts = new List<GroupCtrl>();

        /// <summary>
        /// Every hun currently in the battle. CreateHuns tops this up to iScene.soulMaxCount.
        /// </summary>
        [NonSerialized] public FastBucket<HunAgent> allHun = new FastBucket<HunAgent>();

        #region teamMode 组队模式
        /// <summary>
        /// 队伍共享视野群组id
        /// </summary>
        private Dictionary<int, Dictionary<int, int>> _teamShucongCanSee = new Dictionary<int, Dictionary<int, int>>(32);
        /// <summary>
        /// Teams by teamId, filled only in TeamMode. _teamsSorts holds the same teams, sorted by
        /// UpdateSortTeams.
        /// </summary>
        private Dictionary<int, Team> _teams = new Dictionary<int, Team>();
        private List<Team> _teamsSorts = new List<Team>();
        #endregion

        /// <summary>
        /// Only stores the static instance, so it is set before OnInitialize reads any static
        /// state.
        /// </summary>
        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Order matters here. The npc group and notice tables are built first, then SimulateLocal
        /// and the fog setup run, and the fog setup needs scene.sceneInfo to be loaded.
        /// </summary>
        protected override void OnInitialize()
        {
            listenCommand = true;
            scene = Manager.GetScene<BattleLSScene>();
            uiZhandou = scene.uiZhandou;
            colorStartIndex = LSData.GetColorStartIndex(fightType);

            _bTreeManager = gameObject.AddComponent<BehaviorManager>();
            _bTreeManager.UpdateInterval = UpdateIntervalType.Manual;

            // 创建会客厅
            _npcGroupCtrl = new NPCGroupCtrl();
            _npcGroupCtrl.InitializeGroup();

            // ToFrame converts the scene's time settings into lockstep frame counts, so they can
            // be compared directly with leftFrame and FrameCount.
            _leftTimeAllSpeedUpFrameRate = iScene.leftTimeAllSpeedUp.ToFrame();
            int noticeTimeCount = iScene.noticeTime.Count;
            _noticeTimes = new List<int>(noticeTimeCount);
            _noticeContents = new List<string>(noticeTimeCount);
            for (int i = 0; i < noticeTimeCount; i++)
            {
                _noticeTimes.Add(iScene.noticeTime[i].ToFrame());
                _noticeContents.Add(LSData.Local(iScene.noticeContent[i]));
            }

            // 主场景的块级补充Ai
            if (iScene.openTime > 0 && !LSSetting.Debug && fightType == CSReqFight.Type.SurvivalMode)
            {
                _addAiTimeDuiration = iScene.openTime.ToFrame() / iScene.playerMax;
                _addAiTimeNext = _addAiTimeDuiration;
            }
            else
            {
                _addAiTimeNext = -1;
            }

            SimulateLocal();
            OnInitializeDuwu();
        }

        protected override void OnDeactivate()
        {
            _bTreeManager = null;
        }

        /// <summary>
        /// One lockstep frame. Groups simulate first, then behavior trees tick, so trees read this
        /// frame's group state. A guide battle that is not simulating stops after the trees.
        /// </summary>
        protected override void OnSimulate()
        {
            if (!LockstepManager.GameStarted)
            {
                return;
            }

            // 先逻辑组件在组件
            for (int i = 0; i < groupCtrls.PeakCount; i++)
            {
                if (groupCtrls.arrayAllocation[i])
                {
                    groupCtrls[i].SimulateGroup();
                }
            }

            _bTreeManager.Tick();

            // 引导模式没有仇恨, 只能执行到这里
            if (curType == LSBattleType.Guide && !guideManagerRunSimulate)
            {
                return;
            }

            OnSimulateHun();
            
            int leftFrame = LSBattleManager.leftFrame;
            // This is an equality test, so the boost runs on the single frame where the remaining
            // frames equal the threshold. It sets buff_lastminute_jiasu on every allocated group
            // and recomputes their speed.
            if (leftFrame == _leftTimeAllSpeedUpFrameRate)
            {
                scene.uiZhandou.ShowLeftOneMinutes();

                var jiaSu = iScene.valueSpeedUp;
                for (int i = 0; i < groupCtrls.PeakCount; i++)
                {
                    if (groupCtrls.arrayAllocation[i])
                    {
                        var group = groupCtrls[i];
                        group.buff_lastminute_jiasu = jiaSu;
                        group.UpdateSpeed();
                    }
                }
            }

            // i advances only when nothing is removed. After RemoveAt the next entry moves into
            // slot i, so it is checked within the same pass.
            for (int i = 0; i < _noticeTimes.Count;)
            {
                var time = _noticeTimes[i];
                if (LockstepManager.FrameCount == time)
                {
                    var notice = _noticeContents[i];
                    uiZhandou.ShowMessage(notice);

                    _noticeTimes.RemoveAt(i);
                    _noticeContents.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            OnSimulateDuwu();

            // Local battles have no server, so this client spawns AI and sends the End command
            // itself.
            if (curParam.isLocalBattle)
            {
                SimulateLocal();
            }
        }

        protected override void OnVisualize()
        {
            OnVisualizeDuwu();
        }

        /// <summary>
        /// 是否能复活。生存模式不能复活
        /// </summary>
        public static bool canRevive
        {
            // Only the survival scene type blocks revival. OnExecute drops Revive commands when
            // this is false.
            get { return iScene.typeEnum != ISceneType.Survival; }
        }

        /// <summary>
        /// InitMapData runs first because spawning heroes draws positions from _walkable. In a
        /// local battle the first AutoSpawn gets uid 0 and becomes the player's group.
        /// </summary>
        protected override void OnGameStart()
        {
            InitMapData();

            if (iScene.typeEnum != ISceneType.MyGroup)
                scene.uiZhandou.StartTick();

            if (curParam.isLocalBattle)
            {
                if (fightType == CSReqFight.Type.SurvivalMode)
                {
                    for (int i = 0; i < iScene.playerMax; i++)
                    {
                        AutoSpawn();
                    }
                }
                else if (fightType == CSReqFight.Type.TeamMode)
                {
                    for (int i = 0; i < LSSetting.DebugGroupCount; i++)
                    {
                        AutoSpawn();
                    }
                }
                else
                {
                    AutoSpawn();

                    for (int i = 0; i < LSSetting.DebugGroupCount - 1; i++)
                    {
                        AutoSpawn();
                    }
                }
            }

            // 初始化雪碗
            if (iScene.typeEnum != ISceneType.MyGroup)
            {
                CreateHuns();
            }
        }

        /// <summary>
        /// Called from End commands and from survival deaths. Groups and teams are sorted before
        /// the flag is set, so final rankings reflect the last scores.
        /// </summary>
        protected void GameFinish()
        {
            if (_isGameFinish)
            {
                Debugger.LogError("manager._isGameFinish == true ?!");
                return;
            }

            UpdateSortGroups();
            UpdateSortTeams();
            _isGameFinish = true;
            Debugger.Log($"battle game finish.");
        }

        #region 复活相关接口

        /// <summary>
        /// Builds a Revive group operation carrying the chosen king's shortId and each listed
        /// unit's shortId, then sends it. The group is rebuilt only when OnExecute handles the
        /// command.
        /// </summary>
        public void SendRevive(GroupCtrl group, bool isLocal, IKingLv iKingLv = null, List<IUnitLv> heroTypes = null)
        {
            CommandGroupOperation value = new CommandGroupOperation
            {
                type = CommandGroupOperation.Type.Revive,
            };

            Command cmd = new Command();
            cmd.uid = group.uid;
            if (iKingLv != null)
            {
                value.id = iKingLv.iKing.shortId;
            }

            if (heroTypes != null && heroTypes.Count > 0)
            {
                for (int i = 0; i < heroTypes.Count; i++)
                {
                    value.listInt.Add(heroTypes[i].iUnit.shortId);
                }
            }

            cmd.SetCommand(value);
            // local is set only when isLocal is true, so a non-local call leaves the Command's own
            // default in place. The other Send methods follow the same pattern.
            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }

        /// <summary>
        /// Applies a Revive command. State is cleared first, then AI groups roll a random lineup
        /// while player groups take the lineup from the command. Heroes are spawned again and get
        /// the birth buff.
        /// </summary>
        public void Revive(GroupCtrl group, CommandGroupOperation value)
        {
            //复活相关重设
            group.ReviveClear();

            if (group.hasAi)
            {
                group.RandomLineup();
            }
            else
            {
                group.SetReviveCommand(value);
            }

            if (group.inControl)
            {
                scene.uiZhandou.InitSkillCD(group.captainSkill);
            }

            CreateHeroAgents(group);

            group.AddBirthBuff();
        }

        #endregion

        #region 部署相关接口

        /// <summary>
        /// Does nothing when there is no group or no LSNetwork instance. Otherwise it wraps the
        /// position and CommandPos type into a Command from groupCtrl's uid.
        /// </summary>
        public void SendCommandPos(GroupCtrl groupCtrl, Vector2d pos, CommandPos.Type type, bool isLocal = false)
        {
            if (groupCtrl == null || !LSNetwork.instance) return;

            var cmd = new Command();
            cmd.uid = groupCtrl.uid;
            cmd.SetCommand(new CommandPos()
            {
                x = pos.x,
                y = pos.y,
                type = type
            });

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }

        /// <summary>
        /// Asks the server to make hero the converge target of groupCtrl. The hero is named by its
        /// own group's uid and its LocalID, and OnExecute's HeroOper case resolves both.
        /// </summary>
        public void SendConverge(GroupCtrl groupCtrl, HeroAgent hero, bool isLocal = false)
        {
            if (groupCtrl == null || !hero || !LSNetwork.instance) return;
            var cmd = new Command();
            cmd.uid = groupCtrl.uid;
            cmd.SetCommand(new CommandHeroOperation()
            {
                type = CommandHeroOperation.Type.Converge,
                groupId = hero.groupCtrl.uid,
                heroId = hero.LocalID
            });

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }
        #endregion

        #region 退出相关接口
        /// <summary>
        /// Called every frame in local battles. It spawns an AI group each _addAiTimeDuiration
        /// frames while under playerMax, and once time runs out it sends End from the controlled
        /// group on each frame until an End has been executed.
        /// </summary>
        private void SimulateLocal()
        {
            if (_addAiTimeNext > 0 && groupCtrls._Count < iScene.playerMax &&
                LockstepManager.FrameCount >= _addAiTimeNext)
            {
                // The next spawn is scheduled from the current frame. With a duration of 60, a
                // spawn at frame 60 sets the next one for frame 120.
                _addAiTimeNext = LockstepManager.FrameCount + _addAiTimeDuiration;
                AutoSpawn();
            }

            int leftFrame = LSBattleManager.leftFrame;
            if (leftFrame <= 0 && !isGameFinish)
            {
                Command cmd = new Command();
                cmd.uid = groupCtrlInCtrl.uid;
                cmd.SetCommand(new CommandGroupOperation
                {
                    type = CommandGroupOperation.Type.End,
                });
                LSNetwork.instance.SendCommand(cmd);
            }
        }
        #endregion
    }

    #region 操作自己(控制)的战斗组
    public partial class LSBattleManager
    {
        /// <summary>
        /// 被操控的驻扎中的部队。-1 处于未加载中状态
        /// </summary>
        public GroupCtrl groupCtrlInCtrl
        {
            get { return _groupCtrlInCtrl; }
        }

        /// <summary>
        /// Clears inControl on the previous group before assigning, so only the new group carries
        /// the flag. Passing null clears the skill CD display, and every hero is then told that the
        /// controlled group changed.
        /// </summary>
        public void SetGroupCtrlInCtrl(GroupCtrl ctrl)
        {
            //切换时过滤
            if (_groupCtrlInCtrl != null)
                _groupCtrlInCtrl.inControl = false;

            _groupCtrlInCtrl = ctrl;

            //设置摄像机的视野
            scene.cameraFollow.followGroup = ctrl;

            //初始化技能CD
            if (_groupCtrlInCtrl != null)
            {
                _groupCtrlInCtrl.inControl = true;
                //初始化技能CD显示
                scene.uiZhandou.InitSkillCD(ctrl.captainSkill);
                // Skill CD changes and skill drag input from the UI are wired straight to the new
                // group, so they follow whichever group is in control.
                ctrl.onCaptainSkillCDChange = scene.uiZhandou.SetSkillCD;

                //设置阵形临时冷却显示
                scene.uiZhandou.SetZhenxing(ctrl.formationType);

                //设置操作ui显示隐藏
                scene.uiZhandou.onSkillMoveStart = ctrl.OnCaptainSkillMoveStart;
                scene.uiZhandou.onSkillMove = ctrl.OnCaptainSkillMove;
                scene.uiZhandou.SetOperateUIVisble(true);
            }
            else
            {
                scene.uiZhandou.InitSkillCD(null);
            }

            UpdateWithGroupCtrlChange();
        }

        /// <summary>
        /// 空阵营的控制者。用于发送命令时
        /// </summary>
        public GroupCtrl npcGroupCtrl
        {
            get { return _npcGroupCtrl; }
        }
        /// <summary>
        /// All heroes of one group spawn at the same point. Index 0 is the captain at the king's
        /// level, and the rest are random soldier units. The controlled group, and any guide group,
        /// start with the captain alone.
        /// </summary>
        public void CreateHeroAgents(GroupCtrl groupCtrl)
        {
            Vector2d pos;
            int count;


            if (curType == LSBattleType.Guide && !guideManagerRunSimulate)
            {
                pos = new Vector2d(-6.61f, 11.73f);
                count = 1;
            }
            else
            {
                pos = LSSetting.DebugBornZeroPos
                    ? new Vector2d(0L, 275251L)
                    : GetLSRandomWalkablePos();
                // groupCtrlInCtrl must already be set for the new group, which is why OnExecute
                // calls SetGroupCtrlInCtrl before this method.
                count = groupCtrl == groupCtrlInCtrl ? 1 : LSSetting.SettingHeroStartCount;
            }

            for (int i = 0; i < count; i++)
            {
                IUnit skin;
                int level;
                if (i == 0)
                {
                    skin = LSData.captainUnit;
                    level = groupCtrl.kingCur.level;
                }
                else
                {
                    skin = LSData.RandomBingIUnit(out level);
                }
                HeroCreator.Create(groupCtrl, pos, skin, level, 4, HeroBornType.Born);
            }
        }

        #endregion

        #region 生成GroupCtrl

        /// <summary>
        /// 产生一个本地ID
        /// </summary>
        /// <returns></returns>
        public int GenLocalUID()
        {
            // Post-increment returns the current value and then moves the counter on, so uids run
            // 0, 1, 2 and so on.
            return _uid++;
        }

        /// <summary>
        /// Builds a CommandGroupCreate and sends it under a fresh uid. Nothing is created locally,
        /// since the group appears only when OnExecute receives the Create.
        /// </summary>
        public void AutoSpawn()
        {
            int uid = GenLocalUID();
            bool isCtrl = uid == 0;

            Command cmd = new Command();

            CommandGroupCreate value = new CommandGroupCreate();

            // In guide battles uid 0 gets fixed guide data and every other uid gets a random guide
            // AI id.
            if (curType == LSBattleType.Guide)
            {
                if (isCtrl)
                {
                    value.name = LSData.Local("我的名字");
                    value.skinId = LSData.DefaultISkinId();

                    //皇帝中为假数据
                    LSData.GetKingListGuide(value.kingList, value.kingListLv);
                    LSData.GetSoldiersGuide(value.soldierList, value.soldierListLv);
                    value.curGroupIndex = LSData.GetBatGroupGuide(value.bat_group, value.kingList, value.soldierList);
                }
                else
                {
                    var ai = LSData.RandomAiGuide(false);
                    value.aiId = ai.shortId;
                }
            }
            else
            {
                if (isCtrl)
                {
                    // With a profile, survival mode uses LSData's survival lineups and other modes
                    // use the profile's kings, soldiers and battle group. Without a profile,
                    // random debug data is used.
                    var profile = UserManager.GetUserProfile();
                    // 有网络玩家属性
                    if (profile != null)
                    {
                        value.name = profile.name;
                        value.skinId = profile.skinId;
                        if (fightType == CSReqFight.Type.SurvivalMode)
                        {
                            LSData.GetKingListSurvival(value.kingList, value.kingListLv);
                            LSData.GetSoldiersSurvival(value.soldierList, value.soldierListLv);
                            value.curGroupIndex =
                                LSData.GetBatGroupSurvival(value.bat_group, value.kingList, value.soldierList, false);
                        }
                        else
                        {
                            profile.GetKingList(value.kingList, value.kingListLv);
                            profile.GetSoldiers(value.soldierList, value.soldierListLv);
                            value.curGroupIndex = profile.GetBatGroup(value.bat_group);
                        }
                    }
                    else
                    {
                        value.name = LSData.RandomGroupName(false);
                        value.skinId = LSData.RandomISkinId(null, false);
                        // 皇帝中为假数据
                        LSData.GetKingListDebug(value.kingList, value.kingListLv, null, null);
                        LSData.GetSoldiersDebug(value.soldierList, value.soldierListLv, null, null);
                        value.curGroupIndex = LSData.GetBatGroupDebug(value.bat_group, value.kingList, value.soldierList, false);
                    }

                    if (LSSetting.DebugOpenMyAi)
                    {
                        value.aiId = LSData.RandomAIId(null, false);
                    }
                }
                else
                {
                    // The other groups send only an AI id. OnExecute rebuilds their name, lineup
                    // and skin when the Create arrives.
                    var ai = LSData.RandomAI(iScene, false);
                    value.aiId = ai.shortId;
                }

                if (fightType == CSReqFight.Type.TeamMode)
                {
                    // Teams are assigned in turn. With DebugTeamCount 3, successive calls give 0,
                    // 1, 2, 0 and so on.
                    value.teamId = (_debugNextTeamId++) % LSSetting.DebugTeamCount;
                }
            }

            cmd.uid = uid;
            cmd.SetCommand(value);
            LSNetwork.instance.SendCommand(cmd);
        }
        #endregion

        #region 释放技能

        /// <summary>
        /// No command is sent when the group has no captain skill. This overload carries no target
        /// point, and the next one adds x and y.
        /// </summary>
        public void SendCaptainSkill(GroupCtrl groupCtrl, bool isLocal = false)
        {
            if (groupCtrl == null || groupCtrl.captainSkill == null) return;

            var cmd = new Command();
            cmd.uid = groupCtrl.uid;
            cmd.SetCommand(new CommandGroupOperation
            {
                type = CommandGroupOperation.Type.Skill,
            });

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }
        public void SendCaptainSkill(GroupCtrl groupCtrl, Vector2d pos, bool isLocal = false)
        {
            if (groupCtrl == null || groupCtrl.captainSkill == null) return;

            var cmd = new Command();
            cmd.uid = groupCtrl.uid;
            cmd.SetCommand(new CommandGroupOperation()
            {
                type = CommandGroupOperation.Type.Skill,
                x = pos.x,
                y = pos.y
            });

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }
        #endregion

        #region 表情冒泡

        public void SendEmoji(GroupCtrl groupCtrl, int id, bool isLocal = false)
        {
            if (groupCtrl == null)
            {
                return;
            }

            var cmd = new Command();
            cmd.uid = groupCtrl.uid;
            cmd.SetCommand(new CommandGroupOperation
            {
                type = CommandGroupOperation.Type.Emoji,
                id = id
            });

            if (isLocal)
            {
                cmd.local = true;
            }

            LSNetwork.instance.SendCommand(cmd);
        }
        #endregion

        #region 短时间重置

        public void ResetCameraSmoothTime()
        {
            scene.cameraFollow.ResetSmoothTime();
        }
        #endregion

        #region 阵型有关
        /// <summary>
        /// Sends FormationClose with the formation type cast to int as the id. OnExecute casts it
        /// back before calling ExecuteFormationClose.
        /// </summary>
        public void SendFormationCommandCancel(GroupCtrl group, FormationType type, bool isLocal = false)
        {
            if (group == null)
            {
                return;
            }

            var cmd = new Command();
            cmd.uid = group.uid;
            cmd.SetCommand(new CommandGroupOperation()
            {
                type = CommandGroupOperation.Type.FormationClose,
                id = (int)type
            });

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }

        /// <summary>
        /// finish selects FormationClick when true and FormationOpen when false. Both carry the
        /// formation type as the id.
        /// </summary>
        public void SendFomationCommand(GroupCtrl group, FormationType type, bool finish, bool isLocal = false)
        {
            if (group == null)
            {
                return;
            }

            var cmd = new Command();
            cmd.uid = group.uid;
            if (finish)
            {
                cmd.SetCommand(new CommandGroupOperation()
                {
                    type = CommandGroupOperation.Type.FormationClick,
                    id = (int)type
                });
            }
            else
            {
                cmd.SetCommand(new CommandGroupOperation()
                {
                    type = CommandGroupOperation.Type.FormationOpen,
                    id = (int)type
                });
            }

            if (isLocal)
            {
                cmd.local = isLocal;
            }

            LSNetwork.instance.SendCommand(cmd);
        }
        #endregion
    }

    #region 战斗组管理
    public partial class LSBattleManager
    {
        public event Action<GroupCtrl> onGroupAdd;
        public event Action<GroupCtrl> onGroupRemove;
        public event Action<GroupCtrl> onGroupBeKill;
        public event Action<GroupCtrl> onGroupScoreChange;

        public bool isGameFinish
        {
            get { return _isGameFinish; }
        }

        /// <summary>
        /// 还活着的战斗单位数量
        /// </summary>
        public int groupCtrlLiveCount
        {
            // Counts allocated groups whose isActive is true, so removed groups and inactive
            // groups are both left out.
            get
            {
                int count = 0;
                for (int i = 0; i < groupCtrls.PeakCount; i++)
                {
                    if (groupCtrls.arrayAllocation[i])
                    {
                        if (groupCtrls[i].isActive)
                        {
                            count++;
                        }
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Returns the first sorted group without checking isActive, or null when no groups exist.
        /// </summary>
        public GroupCtrl GetKingGroup()
        {
            if (this.groupCtrlsSorts.Count > 0)
            {
                return groupCtrlsSorts[0];
            }

            return null;
        }

        public bool isFinishInLiveToEnd
        {
            // True when exactly one group is active. OnGroupBeKill uses it to detect the survival
            // win.
            get { return groupCtrlLiveCount == 1; }
        }
        /// <summary>
        /// 以命令的顺序一定能保证os的一致性
        /// 只有主动发送出去才要genUid，其余操作需要从其他人来调用
        /// </summary>
        /// <param name="com"></param>
        protected override void OnExecute(Command com)
        {
            // Pos commands are left out of the debug log.
            if (LSSetting.DebugLog && com.code != Command.Type.Pos)
            {
                Debugger.Log($"{LockstepManager.FrameCount}: receive {com.code}");
            }

            switch (com.code)
            {
                case Command.Type.Create:
                {
                    bool isCtrl = false;

                    if (curParam != null)
                    {
                        // This client controls the group whose uid matches ctrlUid. When ctrlUid
                        // is -1, it controls the first group created while none is controlled.
                        if (curParam.ctrlUid == com.uid || (curParam.ctrlUid == -1 && groupCtrlInCtrl == null))
                        {
                            isCtrl = true;
                        }
                    }

                    var groupParam = com.GetCommand<CommandGroupCreate>(_commandGroupCreate);

                    // 除了自己其他都用AIId
                    if (!isCtrl)
                    {
                        if (groupParam.aiId > 0)
                        {
                            var ai = ProtoItemManager.getIItem<IAi>(groupParam.aiId);
                            groupParam.name = GetNextRandomName();
                            LSData.GetKingListDebug(groupParam.kingList, groupParam.kingListLv, ai, iScene);
                            LSData.GetSoldiersDebug(groupParam.soldierList, groupParam.soldierListLv, ai, iScene);
                            groupParam.curGroupIndex
                                = LSData.GetBatGroupDebug(groupParam.bat_group, groupParam.kingList,
                                    groupParam.soldierList, true);
                            if (curType == LSBattleType.Guide)
                            {
                                groupParam.skinId = LSData.DefaultISkinId();
                            }
                            else
                            {
                                groupParam.skinId = LSData.RandomISkinId(ai, true);
                            }

                            // The lineup is already built from the AI record, so setting aiId to 0
                            // here only switches off the enemy's behavior.
                            if (LSSetting.DebugCloseEnemyAi)
                            {
                                groupParam.aiId = 0;
                            }
                        }
                    }

                    if (groupParam.kingList.Count == 0)
                    {
                        Debugger.LogError(groupParam.name + " groupParam.kingList.Count == 0");
                    }

                    IUnitSkin iSkin;
                    // An unknown skinId is logged and replaced with the default skin, so group
                    // creation carries on.
                    if (!ProtoItemManager.TryGetIItem(groupParam.skinId, out iSkin))
                    {
                        Debugger.LogError($"groupParam.skinId not found. skinId = {groupParam.skinId}, name = {groupParam.name}");
                        groupParam.skinId = LSData.DefaultISkinId();
                    }

                    GroupCtrl group;
                    Color color;
                    // In TeamMode the group is built with its teamId and a team-based color. Other
                    // modes pick the color from the uid alone.
                    if (fightType == CSReqFight.Type.TeamMode)
                    {
                        group = new GroupCtrl(com.uid, groupParam.teamId);
                        color = LSData.GetTeamGroupColor(groupParam.teamId, com.uid);
                    }
                    else
                    {
                        group = new GroupCtrl(com.uid);
                        color = LSData.GetColor(com.uid);
                    }
                    group.InitParam(groupParam, color);
                    group.InitializeGroup();
                    // Control is assigned before CreateHeroAgents so that the controlled group
                    // spawns with the captain alone. AddGroupCtrl then runs once the heroes exist.
                    if (isCtrl)
                    {
                        SetGroupCtrlInCtrl(group);
                        HideLoading();
                    }
                    CreateHeroAgents(group);
                    AddGroupCtrl(group);

                    if (curType != LSBattleType.Guide || guideManagerRunSimulate)
                    {
                        group.AddBirthBuff();
                    }

                    // The callback fires only for the group this client controls.
                    if (group.inControl && onSetGroupCtrlInCtrl != null)
                    {
                        onSetGroupCtrlInCtrl();
                    }
                }
                    break;
                case Command.Type.Pos:
                {
                    GroupCtrl group = GetGroupCtrlFromCommand(com);
                    if (group != null)
                    {
                        var groupPos = com.GetCommand<CommandPos>(_commandPos);
                        group.ExecuteCommandPos(groupPos);
                    }
                }
                    break;
                case Command.Type.GroupOper:
                {
                    var value = com.GetCommand<CommandGroupOperation>(_commandGroupOperation);
                    switch (value.type)
                    {
                        case CommandGroupOperation.Type.Revive:
                        {
                            // Revive commands are dropped when canRevive is false. When the
                            // controlled group revives, the camera smoothing is reset.
                            if (canRevive)
                            {
                                GroupCtrl group = GetGroupCtrlFromCommand(com);
                                if (group != null)
                                {
                                    Revive(group, value);

                                    //复活后，UI相机的速度瞬间连接，需要手动调整阻尼
                                    if (group == groupCtrlInCtrl)
                                    {
                                        ResetCameraSmoothTime();
                                    }
                                }
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.Leave:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                RemoveGroupCtrl(group);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.Skill:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                group.ExecuteCatpainSkill(value);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.End:
                        {
                            // GameFinish runs first so rankings are final. A player with a
                            // controlled group gets a result request, either survival or normal.
                            // Without a controlled group the loading screen is hidden and the
                            // battle is left without sending Leave.
                            GameFinish();
                            // RemoveAllChildren is called with a list holding uiZhandou.
                            Manager.curUI.RemoveAllChildren(new List<UICtrl>() { uiZhandou });
                            if (groupCtrlInCtrl != null)
                            {
                                if (iScene.typeEnum == ISceneType.Survival)
                                {
                                    StartSurvivalFinishRequest(SurvivalResultType.End);
                                }
                                else
                                {
                                    UILSZhandoujieshu.StartRquest();
                                }
                            }
                            else
                            {
                                HideLoading();
                                Leave(false);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.Emoji:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                group.ExecuteEmoji(value.id);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.FormationClick:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                group.ExecuteFormationClick((FormationType)value.id);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.FormationOpen:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                group.ExecuteFormationOpen((FormationType)value.id);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.FormationClose:
                        {
                            GroupCtrl group = GetGroupCtrlFromCommand(com);
                            if (group != null)
                            {
                                group.ExecuteFormationClose((FormationType)value.id);
                            }
                        }
                            break;
                        case CommandGroupOperation.Type.Propaganda:
                        {
                            uiZhandou.ShowHanhanFromCommand(value);
                        }
                            break;
                    }
                }
                    break;
                case Command.Type.HeroOper:
                {
                    // The sender's group receives the hero found in the target group by LocalID.
                    // The search stops at the first match, and nothing happens if either group or
                    // the hero is missing.
                    GroupCtrl group = GetGroupCtrlFromCommand(com);
                    if (group != null)
                    {
                        var heroYcCmd = com.GetCommand<CommandHeroOperation>(_commandHeroOperation);
                        GroupCtrl tarGroup = GetGroupCtrlFromId(heroYcCmd.groupId, com);
                        if (tarGroup != null)
                        {
                            var heroes = tarGroup.heroAgents;
                            for (int i = 0; i < heroes.PeakCount; i++)
                            {
                                if (heroes.arrayAllocation[i])
                                {
                                    var hero = heroes[i];
                                    if (hero.LocalID == heroYcCmd.heroId)
                                    {
                                        group.SetConvergeHero(hero);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                    break;
            }
        }

        public GroupCtrl GetGroupCtrlFromCommand(Command cmd)
        {
            return GetGroupCtrlFromId(cmd.uid, cmd);
        }

        /// <summary>
        /// The npc group is not kept in findGroupCtrls, so its uid is tested first. Any other uid
        /// that is not found gives null, and each OnExecute case checks for that.
        /// </summary>
        public GroupCtrl GetGroupCtrlFromId(int uid, Command cmd)
        {
            if (uid == npcGroupCtrl.uid)
            {
                return npcGroupCtrl;
            }

            GroupCtrl group;
            findGroupCtrls.TryGetValue(uid, out group);
            return group;
        }

        /// <summary>
        /// Teardown order: heroes are destroyed, the group leaves every collection and its team,
        /// control is dropped if needed, the score handler is removed, rankings are rebuilt, and
        /// onGroupRemove fires. DeactivateGroup comes last, after the event handlers have run.
        /// </summary>
        protected void RemoveGroupCtrl(GroupCtrl groupCtrl)
        {
            var arr = groupCtrl.heroAgents;
            for (int i = 0; i < arr.PeakCount; i++)
            {
                if (arr.arrayAllocation[i])
                {
                    var hero = arr[i];
                    hero.Destroy();
                }
            }

            // fastId was stored by AddGroupCtrl, so the group's own bucket slot is freed.
            groupCtrls.RemoveAt(groupCtrl.fastId);
            findGroupCtrls.Remove(groupCtrl.uid);

            groupCtrlsSorts.Remove(groupCtrl);
            RemoveTeam(groupCtrl);
            if (groupCtrl == groupCtrlInCtrl)
            {
                SetGroupCtrlInCtrl(null);
            }

            groupCtrl.onScoreChange -= OnGroupScoreChange;
            UpdateSortGroups();
            UpdateSortTeams();

            if (onGroupRemove != null)
            {
                onGroupRemove(groupCtrl);
            }
            groupCtrl.DeactivateGroup();
        }

        /// <summary>
        /// isFirst is true only when the bucket is empty at the time of the add. The fastId that
        /// Add returns is stored for RemoveGroupCtrl, and a repeated uid overwrites the old
        /// findGroupCtrls entry.
        /// </summary>
        public void AddGroupCtrl(GroupCtrl groupCtrl)
        {
            groupCtrl.isFirst = groupCtrls._Count == 0 ? true : false;
            groupCtrl.fastId = groupCtrls.Add(groupCtrl);
            findGroupCtrls[groupCtrl.uid] = groupCtrl;

            groupCtrlsSorts.Add(groupCtrl);
            AddTeam(groupCtrl);

            groupCtrl.onScoreChange += OnGroupScoreChange;
            UpdateSortGroups();
            UpdateSortTeams();
            if (onGroupAdd != null)
            {
                onGroupAdd.Invoke(groupCtrl);
            }
        }


        /// <summary>
        /// Every score change re-sorts groups and teams before listeners hear about it, so handlers
        /// see updated num and percent values.
        /// </summary>
        protected void OnGroupScoreChange(GroupCtrl group)
        {
            UpdateSortGroups();
            UpdateSortTeams();
            if (onGroupScoreChange != null)
            {
                onGroupScoreChange(group);
            }
        }

        /// <summary>
        /// In survival, losing the controlled group ends the battle as Dead. Any other death is
        /// reported online and increments _deadIndex, and once only one active group remains the
        /// battle ends as a win.
        /// </summary>
        public void OnGroupBeKill(GroupCtrl group)
        {
            if (iScene.typeEnum == ISceneType.Survival)
            {
                if (group.inControl)
                {
                    if (!isGameFinish)
                    {
                        GameFinish();
                        StartSurvivalFinishRequest(SurvivalResultType.Dead);
                    }
                    else
                    {
                        Debugger.LogError($"game finish?! MyGroupDead, index:{_deadIndex}, name:{group.name}");
                    }
                }
                else
                {
                    // Each death is reported with the current _deadIndex before the increment.
                    // With no earlier reports, the first one is sent as 0.
                    if (curType != LSBattleType.Local)
                    {
                        //其他组被杀死
                        var otherRequest = new CSSurvivalModeBatResult()
                        {
                            roomId = roomId,
                            uid = ctrlUid,
                            deadUid = (uint)group.uid,
                            deadIndex = _deadIndex,
                            killPlayer = group.killCount,
                        };
                        LSNetwork.instance.SendIProtoObject(otherRequest);
                    }

                    _deadIndex++;
                    if (isFinishInLiveToEnd)
                    {
                        if (!isGameFinish)
                        {
                            GameFinish();
                            StartSurvivalFinishRequest(SurvivalResultType.IsWin);
                        }
                        else
                        {
                            Debugger.LogError($"game finish?! MyGroupWin, index:{_deadIndex}, name:{group.name}");
                        }
                    }
                }
            }

            if (onGroupBeKill != null)
            {
                onGroupBeKill(group);
            }
        }

        /// <summary>
        /// The request always names the controlled group as the dead uid, along with its kill
        /// count. The UI request starts only when a user profile exists, though _deadIndex is
        /// incremented either way.
        /// </summary>
        void StartSurvivalFinishRequest(SurvivalResultType resultType)
        {
            var profile = UserManager.GetUserProfile();
            var group = instance.groupCtrlInCtrl;
            var request = new CSSurvivalModeBatResult()
            {
                uid = ctrlUid,
                deadUid = (uint)ctrlUid,
                deadIndex = _deadIndex,
                killPlayer = group.killCount,
            };

            if (profile != null) request.playerGuid = profile.player_guid;
            if (curType == LSBattleType.Local)
            {
                request.networkType = NetworkType.Local;
            }
            else
            {
                request.roomId = roomId;
                request.networkType = NetworkType.Online;
            }
            // The increment happens after request.deadIndex was copied, so the request carries the
            // index from before it.
            _deadIndex++;

            if (resultType == SurvivalResultType.IsWin)
            {
                Debugger.Log($"MyGroupWin, index:{request.deadIndex}, name:{group.name}");
            }
            else if (resultType == SurvivalResultType.Dead)
            {
                Debugger.Log($"MyGroupDead, index:{request.deadIndex}, name:{group.name}");
            }
            else
            {
                Debugger.Log($"SurvivalTimeEnd, index:{request.deadIndex}, name:{group.name}");
            }

            if (profile != null)
            {
                UILSZhandoujieshuChiji.StartRequest(request);
            }
        }

        /// <summary>
        /// Sorts with GroupCtrl's own ordering and writes each rank into num. The top group gets
        /// the crown effect only while it is active.
        /// </summary>
        protected void UpdateSortGroups()
        {
            groupCtrlsSorts.Sort();
            for (int i = 0; i < groupCtrlsSorts.Count; i++)
            {
                //记录在组中的排名
                groupCtrlsSorts[i].num = i;
            }

            // If the effect has lost its follow target, passing null here resets
            // lastNoOneGroupCtrl. The call below then sees a change and attaches the effect again,
            // even when the top group is the same.
            if (_xftBianguowang && _xftBianguowang.follow.followHero == null)
            {
                ChangeNoOneGroupCtrl(null);
            }

            if (groupCtrlsSorts.Count > 0)
            {
                var top = groupCtrlsSorts[0];
                if (top.isActive)
                {
                    ChangeNoOneGroupCtrl(top);
                }
                else
                {
                    ChangeNoOneGroupCtrl(null);
                }
            }
            else
            {
                ChangeNoOneGroupCtrl(null);
            }
        }

        /// <summary>
        /// When the scene does not show a king, or in a guide battle, only lastNoOneGroupCtrl is
        /// updated. Otherwise the effect moves only when the group actually changes.
        /// </summary>
        protected void ChangeNoOneGroupCtrl(GroupCtrl newOne)
        {
            if (!iScene.isShowKing)
            {
                lastNoOneGroupCtrl = newOne;
                return;
            }

            //引导中不会出现国王
            if (curType == LSBattleType.Guide)
            {
                lastNoOneGroupCtrl = newOne;
                return;
            }

            if (lastNoOneGroupCtrl != newOne)
            {
                if (!_xftBianguowang)
                {
                    _xftBianguowang = Pools.SpawnParticle(BattleLSScene.xft_bianguowang);
                }
                else
                {
                    _xftBianguowang.gameObject.SetActiveIfNot(false);
                }

                if (lastNoOneGroupCtrl != null && lastNoOneGroupCtrl.captain)
                {
                    lastNoOneGroupCtrl.captain.SetXftBianguowang(null);
                }

                lastNoOneGroupCtrl = newOne;
                if (newOne != null && newOne.isActive)
                {
                    newOne.captain.SetXftBianguowang(_xftBianguowang);
                    _xftBianguowang.gameObject.SetActiveIfNot(true);
                    // The effect follows the new captain, with a z offset taken from the unit's
                    // kingY value.
                    _xftBianguowang.follow.Follow(newOne.captain, false, true,
                        new Vector3(0, 0, newOne.captain.iUnit.kingY.ToFloat()));
                    Pools.SpawnSound(BattleLSScene.sound_beking, newOne.captain.transform.position);

                    // The kill message is shown only when the new top group's score reaches
                    // iScene.showFirstEffectScoreMin.
                    if (newOne.scoreCur >= iScene.showFirstEffectScoreMin)
                    {
                        var killShow = new KillMsgShow()
                        {
                            left = newOne.name,
                            leftColor = Color.clear,
                            type = KillType.Guowang,
                            text = LSData.Local("全场第一_提示语"),
                        };
                        uiZhandou.ShowKillMsg(ref killShow);
                    }
                }
            }
        }
    }

    #endregion

    #region 特殊方法

    /// <summary>
    /// 地图障碍相关
    /// </summary>
    public partial class LSBattleManager
    {
        /// <summary>
        /// Scans every grid node once at game start. It must run before any hero spawn that calls
        /// GetLSRandomWalkablePos.
        /// </summary>
        protected void InitMapData()
        {
            _walkable = new List<GridNode>();
            for (int i = 0; i < GridManager.GridSize; i++)
            {
                var node = GridManager.Grid[i];
                if (!node.Unwalkable)
                {
                    _walkable.Add(node);
                }
            }
        }

        /// <summary>
        /// 获取精度为单位的随机点。一定可行走
        /// </summary>
        /// <returns></returns>
        public Vector2d GetLSRandomWalkablePos()
        {
            // Picks a walkable node with LSUtility's random source and offsets it by a random
            // value from -32768 to 32768 on each axis. CreateHeroAgents uses this method during
            // simulation.
            var node = _walkable[LSUtility.GetRandom(_walkable.Count)];
            var v2d = node.WorldPos;
            v2d.x += LSUtility.RandomRange(-32768L, 32768L);
            v2d.y += LSUtility.RandomRange(-32768L, 32768L);
            return v2d;
        }

        /// <summary>
        /// 获取浮点数的随机点坐标。一定可行走
        /// </summary>
        /// <returns></returns>
        public Vector2d GetRealRandomWalkablePos()
        {
            // Works like GetLSRandomWalkablePos but draws from UnityEngine.Random, so it does not
            // use LSUtility's generator.
            var node = _walkable[UnityEngine.Random.Range(0, _walkable.Count)];
            var v2d = node.WorldPos;
            v2d.x += UnityEngine.Random.Range(-32768, 32768);
            v2d.y += UnityEngine.Random.Range(-32768, 32768);
            return v2d;
        }

        /// <summary>
        /// 某点是否可达
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool IsWalkable(Vector2d pos)
        {
            // Positions outside the grid, where GetNode returns null, count as not walkable.
            var node = GridManager.GetNode(pos.x, pos.y);
            if (node != null && !node.Unwalkable)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 沿着一个方向找到可从src到的碰撞后的点
        /// </summary>
        /// <param name="src"></param>
        /// <param name="direct"></param>
        /// <returns></returns>
        public Vector2d GetWalkablePosFromDirect(Vector2d src, Vector2d direct)
        {
            // Steps back from src + direct toward src in tenths of direct until a walkable node is
            // found. After ten steps the point is src itself, and one more failing step returns
            // src.
            int maxLength = 10;
            // 求出一帧的偏移向量，用于矫正
            Vector2d offset = direct / maxLength;
            Vector2d raycastEnd = src + direct;

            var node = GridManager.GetNode(raycastEnd.x, raycastEnd.y);
            while (node == null || node.Unwalkable)
            {
                raycastEnd -= offset;
                node = GridManager.GetNode(raycastEnd.x, raycastEnd.y);

                if (maxLength-- <= 0) // 一帧内跑完这个范围外，不存在
                {
                    return src;
                }
            }
            return raycastEnd;
        }
    }

    /// <summary>
    /// 雪碗，雪碧相关
    /// </summary>
    public partial class LSBattleManager
    {
        /// <summary>
        /// 全局的  18.9.8改为所有模式都能用
        /// </summary>
        public bool canDamage
        {
            // Outside guide battles damage is always on. In guide battles the value last set is
            // used, which starts as false.
            get
            {
                if (curType == LSBattleType.Guide)
                {
                    return _canDamage;
                }

                return true;
            }

            set { _canDamage = value; }
        }

        /// <summary>
        /// ctrl被攻击。
        /// 全局的
        /// </summary>
        public bool inCtrlCanBeHurt
        {
            // Outside guide battles the controlled group can always be hurt. The stored value
            // applies only in guide battles.
            get
            {
                if (curType == LSBattleType.Guide)
                {
                    return _inCtrlCanBeHurt;
                }

                return true;
            }

            set { _inCtrlCanBeHurt = value; }
        }

        /// <summary>
        /// ctrl伤害变1滴血
        /// 全局的
        /// </summary>
        public bool inCtrlDamageToOneBlood
        {
            // Outside guide battles this is always false. Only guide battles can turn on the
            // one-hit-point damage mode.
            get
            {
                if (curType == LSBattleType.Guide)
                {
                    return _inCtrlDamageToOneBlood;
                }

                return false;
            }

            set { _inCtrlDamageToOneBlood = value; }
        }

        public int hunCount
        {
            get { return allHun._Count; }
        }

        public void AddHun(HunAgent hun)
        {
            // The slot returned by Add is stored on the hun so that RemoveHun can free it
            // directly.
            hun.fastId = allHun.Add(hun);
        }

        public bool RemoveHun(HunAgent hun)
        {
            // The result is SafeRemoveAt's answer, given both the stored fastId and the hun
            // itself.
            if (allHun.SafeRemoveAt(hun.fastId, hun))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 雪碗的补充
        /// </summary>
        public void OnSimulateHun()
        {
            // Refills huns every simulated frame only when the scene has isSpawnSoul. Otherwise
            // the only fill is the one in OnGameStart.
            if (iScene.isSpawnSoul)
            {
                CreateHuns();
            }
        }

        private void CreateHuns()
        {
            // The loop ends only when allHun._Count reaches iScene.soulMaxCount, so each
            // HunCreator.Create call has to add a hun to allHun.
            while (allHun._Count < iScene.soulMaxCount)
            {
                HunCreator.Create();
            }
        }

        /// <summary>
        /// 所有物体先叠加速度，再叠加位置
        /// </summary>
        public static void LerpOverReset()
        {
            // Walks the physics manager's dynamic bodies up to PeakCount and skips empty slots.
            for (int i = 0; i < PhysicsManager.DynamicSimObjects.PeakCount; i++)
            {
                LSBody body = PhysicsManager.DynamicSimObjects.innerArray[i];
                if (body.IsNotNull())
                {
                    body.LerpOverReset();
                }
            }
        }

        public void HideEffect()
        {
            HideCanxue();
            HideDuwu();
        }

        public void ShowCanxue()
        {
            uiZhandou.ShowCanxue();
            if (onShowCanxue != null)
            {
                onShowCanxue();
            }
        }

        public void HideCanxue()
        {
            uiZhandou.HideCanxue();
        }

        public void ShowDuwu()
        {
            uiZhandou.ShowDuwu();
        }

        public void HideDuwu()
        {
            uiZhandou.HideDuwu();
        }

        #region 不断缩小的边界墙

        /// <summary>
        /// Fog is enabled only when the scene has fog and sceneInfo with a duwu_node exists. The
        /// walls are placed at their start bounds at once, so the later easing starts there.
        /// </summary>
        void OnInitializeDuwu()
        {
            var sceneInfo = scene.sceneInfo;
            if (!iScene.isHaveFog || !sceneInfo || !sceneInfo.duwu_node)
            {
                _openDuwu = false;
                return;
            }
            _openDuwu = true;

            var displayNode = sceneInfo.duwu_node;
            displayNode.gameObject.SetActive(true);
            _fogLeft = iScene.fogLeftX;
            _fogRight = iScene.fogRightX;
            _fogBottom = iScene.fogDownY;
            _fogTop = iScene.fogTopY;

            _duwu_left = displayNode.duwu_left;
            _duwu_right = displayNode.duwu_right;
            _duwu_bottom = displayNode.duwu_bottom;
            _duwu_top = displayNode.duwu_top;

            _duwu_left.localPosition = new Vector3(iScene.fogLeftX.ToFloat(), 0, 0);
            _duwu_right.localPosition = new Vector3(iScene.fogRightX.ToFloat(), 0, 0);
            _duwu_bottom.localPosition = new Vector3(0, iScene.fogDownY.ToFloat(), 0);
            _duwu_top.localPosition = new Vector3(0, iScene.fogTopY.ToFloat(), 0);

            // Integer division by 15. For example, fogMoveX 45 gives a speed of 3 per frame, and
            // any value below 15 gives 0.
            _fogMoveXSpeed = iScene.fogMoveX / 15L;
            _fogMoveYSpeed = iScene.fogMoveY / 15L;

            _fogSpeedUpX = iScene.fogSpeedUpX / 15L;
            _fogSpeedUpY = iScene.fogSpeedUpY / 15L;
            _fogSpeedUpTime = 0;
            _fogSpeedUpMaxTime = iScene.fogSpeedUpTime.ToFrame();

            _fogHurtTime = 0;
            _fogHurtTimeMax = 15;
            HeroDamage.Create(out _fogDamage, LSData.Local("毒雾毒死_提示语"), iScene.fogDamage, iScene.fogDamageP);
        }

        /// <summary>
        /// Eases each wall toward its simulated bound over PhysicsManager.LerpTime. This only moves
        /// the visuals and never changes the simulated bounds.
        /// </summary>
        void OnVisualizeDuwu()
        {
            if (!_openDuwu)
            {
                return;
            }

            _duwu_left.localPosition = Vector3.SmoothDamp(_duwu_left.localPosition,
                new Vector3(_fogLeft.ToFloat(), 0, 0), ref velocityPosition, PhysicsManager.LerpTime);

            _duwu_right.localPosition = Vector3.SmoothDamp(_duwu_right.localPosition,
                new Vector3(_fogRight.ToFloat(), 0, 0), ref velocityRight, PhysicsManager.LerpTime);

            _duwu_bottom.localPosition = Vector3.SmoothDamp(_duwu_bottom.localPosition,
                new Vector3(0, _fogBottom.ToFloat(), 0), ref velocityBottom, PhysicsManager.LerpTime);

            _duwu_top.localPosition = Vector3.SmoothDamp(_duwu_top.localPosition,
                new Vector3(0, _fogTop.ToFloat(), 0), ref velocityTop, PhysicsManager.LerpTime);
        }

        /// <summary>
        /// Each frame moves every bound toward zero by its speed. A bound may pass zero by part of
        /// one step and is set to zero on the next frame. Speed increases and damage then run on
        /// their own counters.
        /// </summary>
        void OnSimulateDuwu()
        {
            if (!_openDuwu)
            {
                return;
            }

            // 向中间靠拢
            if (_fogLeft < 0)
            {
                _fogLeft += _fogMoveXSpeed;
            }
            else
            {
                _fogLeft = 0;
            }

            if (_fogRight > 0)
            {
                _fogRight -= _fogMoveXSpeed;
            }
            else
            {
                _fogRight = 0;
            }

            if (_fogBottom < 0)
            {
                _fogBottom += _fogMoveYSpeed;
            }
            else
            {
                _fogBottom = 0;
            }

            if (_fogTop > 0)
            {
                _fogTop -= _fogMoveYSpeed;
            }
            else
            {
                _fogTop = 0;
            }

            // 加速
            if (_fogSpeedUpTime++ >= _fogSpeedUpMaxTime)
            {
                _fogMoveXSpeed += _fogSpeedUpX;
                _fogMoveYSpeed += _fogSpeedUpY;
                _fogSpeedUpTime = 0;
            }

            // 伤害
            if (_fogHurtTime++ >= _fogHurtTimeMax)
            {
                // Every active hero outside the safe area is damaged. The fog warning is shown
                // only if the controlled group's captain was hit during this pass.
                bool showDuwu = false;
                for (int i = 0; i < groupCtrls.PeakCount; i++)
                {
                    if (groupCtrls.arrayAllocation[i])
                    {
                        GroupCtrl group = groupCtrls[i];
                        if (group.isActive)
                        {
                            var heroes = group.heroAgents;
                            for (int j = 0; j < heroes.PeakCount; j++)
                            {
                                if (heroes.arrayAllocation[j])
                                {
                                    var hero = heroes[j];
                                    if (hero.IsActive && IsInFog(hero))
                                    {
                                        hero.OnDamage(ref _fogDamage);

                                        if (group.inControl && hero.isCaptain)
                                        {
                                            showDuwu = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (showDuwu)
                {
                    ShowDuwu();
                }
                else
                {
                    HideDuwu();
                }

                _fogHurtTime = 0;
            }
        }

        /// <summary>
        /// Only positions strictly inside all four bounds are safe, so a point on a bound counts as
        /// fogged. Once left and right both reach 0, no x value passes the test.
        /// </summary>
        public bool IsInFog(HeroAgent agent)
        {
            if (!_openDuwu)
            {
                return false;
            }

            Vector2d pos = agent.Body.Position;

            if (pos.x > _fogLeft && pos.x < _fogRight && pos.y > _fogBottom && pos.y < _fogTop)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
    #endregion

    #region 静态方法，战斗系统的管理中枢
    public partial class LSBattleManager
    {
        /// <summary>
        /// Every static battle accessor below reads through this property, so SetParam, normally
        /// called through LoadLevel, must run before any of them.
        /// </summary>
        public static LSBattleParam curParam
        {
            get { return ___param; }
        }

        public static void SetParam(LSBattleParam param)
        {
            ___param = param;
        }

        public static LSBattleType curType
        {
            get { return curParam.type; }
        }

        public static bool isReplay
        {
            get { return curType == LSBattleType.Replay; }
        }

        public static uint curSeed
        {
            get { return curParam.seed; }
        }

        /// <summary>
        /// 仅网络模式有效
        /// </summary>
        public static ulong roomGuid
        {
            get { return curParam.roomGuid; }
        }

        public static IScene iScene
        {
            get { return curParam.iScene; }
        }

        public static int ctrlUid
        {
            get { return curParam.ctrlUid; }
        }

        public static uint roomId
        {
            get { return curParam.roomId; }
        }

        public static CSReqFight.Type fightType
        {
            get { return curParam.fightType; }
        }

        /// <summary>
        /// 战斗剩余的帧数
        /// </summary>
        public static int leftFrame
        {
            // Remaining frames, clamped at zero. With roomTime 1000 and frame 1200 it returns 0,
            // not -200.
            get
            {
                var left = curParam.roomTime - LockstepManager.FrameCount;
                if (left < 0)
                {
                    left = 0;
                }

                return left;
            }
        }

        /// <summary>
        /// Creates each team's dictionary the first time it is requested and returns the same
        /// instance afterwards.
        /// </summary>
        public Dictionary<int, int> GetTeamShucongCanSee(GroupCtrl group)
        {
            Dictionary<int, int> dic;
            if (!_teamShucongCanSee.TryGetValue(group.teamId, out dic))
            {
                dic = new Dictionary<int, int>(32);
                _teamShucongCanSee[group.teamId] = dic;
            }
            return dic;
        }

        public List<Team> GetSortTeams()
        {
            return _teamsSorts;
        }

        /// <summary>
        /// Only TeamMode keeps teams. A team is created the first time its teamId appears and stays
        /// in both team collections.
        /// </summary>
        public void AddTeam(GroupCtrl group)
        {
            if (fightType != CSReqFight.Type.TeamMode)
            {
                return;
            }
            Team team;

            if (!_teams.TryGetValue(group.teamId, out team))
            {
                team = new Team(group.teamId);
                _teams[group.teamId] = team;
                _teamsSorts.Add(team);
            }

            team.AddGroup(group);
            group.team = team;
        }

        /// <summary>
        /// The group leaves its team, but the team object stays in _teams and _teamsSorts even when
        /// it becomes empty.
        /// </summary>
        public void RemoveTeam(GroupCtrl group)
        {
            if (fightType != CSReqFight.Type.TeamMode)
            {
                return;
            }

            Team team;
            if (_teams.TryGetValue(group.teamId, out team))
            {
                team.RemoveGroup(group);
                group.team = null;
            }
        }

        /// <summary>
        /// Team scores are refreshed first, then teams are sorted and ranked. percent is the team's
        /// share of the total, so scores of 30 and 10 give 0.75 and 0.25, and a total of zero or
        /// less gives 0 to every team.
        /// </summary>
        public void UpdateSortTeams()
        {
            if (fightType != CSReqFight.Type.TeamMode)
            {
                return;
            }
            var total = 0;
            //组排名的积分被更新后才触发，更新组的井然
            for (int i = 0; i < _teamsSorts.Count; i++)
            {
                var team = _teamsSorts[i];
                total += team.UpdateScore();
            }

            _teamsSorts.Sort();

            for (int i = 0; i < _teamsSorts.Count; i++)
            {
                var team = _teamsSorts[i];
                team.num = i;
                if (total <= 0)
                {
                    team.percent = 0;
                }
                else
                {
                    team.percent = (float)(team.scoreCur) / total;
                }
            }
        }

        /// <summary>
        /// Tells every hero of every allocated group about the control change.
        /// </summary>
        public void UpdateWithGroupCtrlChange()
        {
            for (int i = 0; i < groupCtrls.PeakCount; i++)
            {
                if (groupCtrls.arrayAllocation[i])
                {
                    var group = groupCtrls[i];

                    var heroes = group.heroAgents;
                    for (int j = 0; j < heroes.PeakCount; j++)
                    {
                        if (heroes.arrayAllocation[j])
                        {
                            var hero = heroes[j];
                            hero.UpdateWithGroupCtrlChange();
                        }
                    }
                }
            }
        }

        public static void EnterGuide()
        {
            LoadLevel(LSBattleParam.CreateGuide());
        }

        public static void EnterTrainMode()
        {
            Debugger.Log($"train: version:{LSSetting.BattleVersion}");
            LoadLevel(LSBattleParam.CreateTrain());
        }

        /// <summary>
        /// The leader sends the fight request. A member's flow from CreateModeMemberWaitFlow is not
        /// entered here.
        /// </summary>
        public static BattleFlow TeamModeLeaderRequest()
        {
            BattleFlow mode = new BattleFlow()
            {
                type = CSReqFight.Type.TeamMode,
                teamMember = TeamMember.Leader,
            };
            EnterMode(mode);

            return mode;
        }

        public static BattleFlow CreateModeMemberWaitFlow()
        {
            BattleFlow mode = new BattleFlow()
            {
                type = CSReqFight.Type.TeamMode,
                teamMember = TeamMember.Member,
            };

            return mode;
        }

        public static BattleFlow EnterSingleMode()
        {
            BattleFlow mode = new BattleFlow()
            {
                type = CSReqFight.Type.SingleMode,
            };

            EnterMode(mode);

            return mode;
        }

        public static BattleFlow EnterSurvivalMode()
        {
            BattleFlow mode = new BattleFlow()
            {
                type = CSReqFight.Type.SurvivalMode,
            };

            EnterMode(mode);

            return mode;
        }

        public static void CancelLocalBattle()
        {
            if (_enterBattleIE != null)
            {
                Scheduler.StopCoroutin(_enterBattleIE);
                _enterBattleIE = null;
            }
        }

        /// <summary>
        /// A TeamMode member sends no request and shows no waiting screen, but it still listens
        /// once for DSCReqFight. Success enters the battle, an error code shows its message, and
        /// the second callback shows the timeout message.
        /// </summary>
        static void EnterMode(BattleFlow mode)
        {
            CSReqFight.Type type = mode.type;
            ulong player_guid = UserManager.GetUserProfile().player_guid;
            int version = LSSetting.BattleVersion;

            bool startReqFight = true;

            if (type == CSReqFight.Type.TeamMode && mode.teamMember == TeamMember.Member)
            {
                startReqFight = false;
            }

            if (startReqFight)
            {
                Manager.ShowWaiting(1);
                CSReqFight request = new CSReqFight()
                {
                    player_guid = player_guid,
                    fight_type = type,
                    version = version,
                    ping = tcp.pro.PingLogic.pingAverage
                };
                mode.request = request;
                LSMessage.Send(request);
            }


            // 监听服务器战斗开始
            LSMessage.ListenOnce<DSCReqFight>(response =>
            {
                mode.response = response;
                if (startReqFight) Manager.HideWaiting();
                if (response == null || response.code != ResponseCode.success)
                {
                    string error = LSData.Local("操作失败");
                    if (response != null) ResponseCodeUtil.ResponseCodeMes(null, response.code, out error);
                    Manager.ShowNewmessage(error);
                }
                else
                {
                    EnterBattle(mode);
                }
            }, () =>
            {
                if (startReqFight) Manager.HideWaiting();
                Manager.ShowNewmessage(LSData.Local("进入战斗超时"));
            });
        }

        /// <summary>
        /// Any coroutine already running is stopped first, so only one entry sequence runs at a
        /// time.
        /// </summary>
        public static void EnterBattle(BattleFlow flow)
        {
            if (_enterBattleIE != null)
            {
                Scheduler.StopCoroutin(_enterBattleIE);
                _enterBattleIE = null;
            }

            _enterBattleIE = DoEnterBattle(flow);
            Scheduler.StartCoroutin(_enterBattleIE);
        }

        /// <summary>
        /// Local battles build their parameters at once, after a simulated match delay in survival.
        /// Online battles only register a DSCStartBattle listener, so the coroutine ends right away
        /// and _enterBattleIE is cleared.
        /// </summary>
        static IEnumerator DoEnterBattle(BattleFlow mode)
        {
            mode._MatchStart();

            int version = LSSetting.BattleVersion;
            var response = mode.response;

            if (response.networkType == NetworkType.Local)
            {
                if (mode.type == CSReqFight.Type.SurvivalMode)
                {
                    // 模拟等待时间
                    float waitTime = (LSSetting.SettingMatchRobotTime +
                                      LSSetting.SettingMatchRobotOffsetTime * UnityEngine.Random.value) / 1000f;
                    yield return new WaitForSeconds(waitTime);
                }

                mode._BattleStart();

                LSBattleParam battleParam = LSBattleParam.CreateLocal(mode.type);
                if (battleParam != null)
                {
                    Debugger.Log($"local: seed:{battleParam.seed}, version:{version}");
                    LoadLevel(battleParam);
                    Manager.loadingObj.autoDestroy = false;
                    Manager.loadingObj.loadTimeLeft = 0.01f;
                }
                else
                {
                    Manager.ShowNewmessage(LSData.Local("参数错误"));
                }
            }
            else
            {
                LSMessage.ListenOnce<DSCStartBattle>(startBattle =>
                {
                    mode._BattleStart();
                    Debugger.Log(
                        $"online: room:{startBattle.roomId}, uid:{startBattle.uid}, seed:{startBattle.randomSeed}, version:{version}, guid:{startBattle.room_guid}");

                    LSBattleParam battleParam = LSBattleParam.CreateNetwork(startBattle, mode.type);
                    if (battleParam != null)
                    {
                        LoadLevel(battleParam);
                        Manager.loadingObj.autoDestroy = false;
                        Manager.loadingObj.loadTimeLeft = 0.05f;
                    }
                    else
                    {
                        Manager.ShowNewmessage(LSData.Local("参数错误"));
                    }
                });
            }

            _enterBattleIE = null;
        }

        /// <summary>
        /// Sends Leave from the controlled group only while connected. It reads
        /// instance.groupCtrlInCtrl, which must be set.
        /// </summary>
        static void SendLeave()
        {
            //战斗结束且有网络才检查
            if (LSNetwork.instance.isConnected)
            {
                GroupCtrl group = instance.groupCtrlInCtrl;
                Command cmd = new Command();
                cmd.uid = group.uid;
                cmd.SetCommand(new CommandGroupOperation
                {
                    type = CommandGroupOperation.Type.Leave,
                });
                LSNetwork.instance.SendCommand(cmd);
            }
        }

        /// <summary>
        /// Stops the UI tick, frame listeners, replay recording and the lockstep loop before
        /// returning to the main scene.
        /// </summary>
        public static void Leave(bool sendLeave = true)
        {
            if (sendLeave)
                SendLeave();
            var scene = Manager.GetScene<BattleLSScene>();
            if (scene)
            {
                scene.uiZhandou.StopTick();
            }

            LSNetwork.instance.ClearFrameListener();
            ReplayManager.Stop();
            LockstepManager.Deactivate();

            Manager.LoadLevel(SceneType.MAIN);
        }

        public static void EnterLocal(CSReqFight.Type type)
        {
            LoadLevel(LSBattleParam.CreateLocal(type));
        }

        /// <summary>
        /// When already replaying, the existing replay is reused. Otherwise the current match is
        /// serialized with its parameters. CreateReplay runs before Deactivate because it reads the
        /// controlled group.
        /// </summary>
        public static void Replay()
        {
            SendLeave();
            ReplayManager.Stop();
            Replay replay;
            if (curParam.replay != null)
            {
                replay = curParam.replay;
            }
            else
            {
                replay = ReplayManager.SerializeCurrent();
                replay.battleParam = curParam;
            }

            LSBattleParam param = LSBattleParam.CreateReplay(replay, instance.groupCtrlInCtrl);
            LockstepManager.Deactivate();
            LoadLevel(param);
        }

        public static void Reload()
        {
            SendLeave();
            ReplayManager.Stop();
            LockstepManager.Deactivate();
            LoadLevel(LSBattleParam.CreateLocal(CSReqFight.Type.SingleMode));
        }

        /// <summary>
        /// BattleManager.instance已经变化，不能用这个确认当前是否在battlemanager场景中
        /// </summary>
        /// <param name="param"></param>
        public static void LoadLevel(LSBattleParam param)
        {
            // The parameters are stored before the scene loads, because the new manager reads them
            // through the static accessors during OnInitialize.
            SetParam(param);
            Manager.LoadLevel(SceneType.BATTLELS, param.iScene.prefabPath);
        }

        /// <summary>
        /// Clearing Manager.loadingObj makes later calls do nothing.
        /// </summary>
        public static void HideLoading()
        {
            if (Manager.loadingObj)
            {
                Manager.loadingObj.SetProgressTimeLeft(1, 0);
                Manager.loadingObj.Hide();
                Manager.loadingObj = null;
            }
        }

        #region 使用公平的随机名

        private List<string> __nameList;

        /// <summary>
        /// Copies LSData.nameList on first use and then removes each name it returns, so each list
        /// entry is handed out at most once per manager.
        /// </summary>
        string GetNextRandomName()
        {
            if (__nameList == null)
            {
                var nameList = LSData.nameList;
                var len = nameList.Length;
                __nameList = new List<string>(len);
                for (int i = 0; i < len; i++)
                {
                    __nameList.Add(nameList[i]);
                }
            }

            int index = LSUtility.RandomRange(0, __nameList.Count);
            var name = __nameList[index];
            __nameList.RemoveAt(index);
            return name;
        }
        #endregion
    }
    #endregion
}
