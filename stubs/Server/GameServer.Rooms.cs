// Stand-in for the game server: battle requests and matching, the rooms' frame clock, team starts,
// and the battle results (ladder stars, rewards, honours, stats) of the single, team and survival modes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Lockstep;
using msgmodel;
using obneto.game.ls;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace Server
{
    public partial class GameServer
    {
        private const int StarMax = 3;
        private const long BoxCDSeconds = 3 * 3600;
        private readonly Dictionary<uint, Room> _rooms = new Dictionary<uint, Room>();
        private uint _nextRoomId = 1;

        private void AddRoomHandlers()
        {
            On<CSReqFight>(ReqFight);
            On<CSCancelReqFight>((s, m) =>
            {
                // 队长取消: 房间解散; 队员取消: 退出房间
                foreach (Room r in _rooms.Values.Where(r => !r.started && r.players.Contains(s)).ToList())
                {
                    if (r.players[0] == s) _rooms.Remove(r.id);
                    else r.players.Remove(s);
                }
            });
            On<CSLoadMapDataOver>((s, m) =>
            {
                Room room = FindRoom(s, m.roomId);
                if (room != null) room.Loaded(s);
                s.Send(new SCLoadMapDataOver { code = room != null ? ResponseCode.success : ResponseCode.fail });
            });
            On<CSBattleCommand>((s, m) =>
            {
                Room room = FindRoom(s, m.roomId);
                if (room == null || m.command == null) return;
                room.Add(m.command);
                if (m.command.code == Command.Type.GroupOper && m.command.uid == room.UidOf(s)
                    && m.command.GetCommand<CommandGroupOperation>(null).type == CommandGroupOperation.Type.Leave)
                {
                    room.gone.Add(s);
                }
            });
            On<CSGetLoseFrame>((s, m) => FindRoom(s, m.roomId)?.Resend(s, m.start, m.end));
            On<CSBattleResult>((s, m) => s.Send(BattleResult(s, m)));
            On<CSSurvivalModeBatResult>((s, m) =>
            {
                if (m.deadUid == (uint) m.uid) s.Send(SurvivalResult(s, m));
            });
            var clock = new Thread(() =>
            {
                var watch = Stopwatch.StartNew();
                double next = 0;
                while (true)
                {
                    next += 1000.0 / LockstepManager.FrameRate;
                    int sleep = (int) (next - watch.Elapsed.TotalMilliseconds);
                    if (sleep > 0) Thread.Sleep(sleep);
                    lock (sync)
                    {
                        foreach (Room r in _rooms.Values.Where(r => !r.finished)) r.Tick(Environment.TickCount64);
                    }
                }
            });
            clock.IsBackground = true;
            clock.Start();
        }

        private Room FindRoom(Session s, uint roomId)
        {
            Room room;
            return _rooms.TryGetValue(roomId, out room) && room.players.Contains(s) ? room : null;
        }

        private static IScene SceneFor(CSReqFight.Type type)
        {
            ISceneType want = type == CSReqFight.Type.SurvivalMode ? ISceneType.Survival
                : type == CSReqFight.Type.TeamMode ? ISceneType.Team : ISceneType.Normal;
            return ProtoItemManager.getGroup<List<IScene>>("IScenes").Find(sc => sc.typeEnum == want);
        }

        // 匹配等待 = matchRobotTime + 随机的 matchRobotOffsetTime (毫秒)
        private long MatchDelay()
        {
            GClientParameter p = ReadJson<GClientParameter>(System.IO.Path.Combine(AppContext.BaseDirectory, "data", "client_parameter.json"));
            return p.matchRobotTime + (long) (p.matchRobotOffsetTime * _random.NextDouble());
        }

        // 自由模式: 进一个还没来机器人的房间 (或新开), 马上开始; 组队: 队长带上队员, 匹配等待后开始;
        // 生存模式: 客户端本地运行
        private void ReqFight(Session s, CSReqFight m)
        {
            IScene scene = SceneFor(m.fight_type);
            if (scene == null || m.fight_type == CSReqFight.Type.SoloMode)
            {
                s.Send(new DSCReqFight { code = ResponseCode.fight_type_err });
                return;
            }
            if (m.fight_type == CSReqFight.Type.SurvivalMode)
            {
                s.Send(new DSCReqFight { code = ResponseCode.success, networkType = NetworkType.Local });
                return;
            }
            long now = Environment.TickCount64;
            foreach (Room old in _rooms.Values.Where(r => r.players.Contains(s))) old.gone.Add(s);
            Room room = m.fight_type == CSReqFight.Type.SingleMode
                ? _rooms.Values.FirstOrDefault(r => r.type == m.fight_type && r.started && !r.robotsAdded && r.players.Count < scene.playerMax && !r.players.Contains(s))
                : null;
            if (room == null)
            {
                room = new Room(_nextRoomId++, m.fight_type, scene, (uint) _random.Next());
                room.startTime = m.fight_type == CSReqFight.Type.TeamMode ? now + MatchDelay() : now;
                room.robotTime = m.fight_type == CSReqFight.Type.TeamMode ? room.startTime : now + MatchDelay();
                _rooms[room.id] = room;
            }
            room.players.Add(s);
            if (m.fight_type == CSReqFight.Type.TeamMode)
            {
                var busy = new HashSet<Session>(_rooms.Values.Where(r => !r.finished).SelectMany(r => r.players.Where(p => !r.gone.Contains(p))));
                // 队员: 在线且不在战斗中的玩家, 好友优先
                foreach (Session member in Sessions.Where(x => x.account != null && x.account != s.account && !busy.Contains(x))
                    .OrderBy(x => s.account.user.friends.Exists(f => f.uid == x.account.user.player_guid) ? 0 : 1).Take(scene.playerMax / Room.TeamCount - 1).ToList())
                {
                    room.players.Add(member);
                    member.Send(new DSCLeaderKickMember { player_guid = s.account.user.player_guid });
                    member.Send(new DSCReqFight { code = ResponseCode.success, networkType = NetworkType.Online });
                }
            }
            s.Send(new DSCReqFight { code = ResponseCode.success, networkType = NetworkType.Online });
            if (room.started) room.SendStart(s);
        }

        private SCBattleResult BattleResult(Session s, CSBattleResult m)
        {
            User u = s.account.user;
            Room room;
            _rooms.TryGetValue(m.roomId, out room);
            bool team = room != null && room.type == CSReqFight.Type.TeamMode;
            var res = new SCBattleResult { code = ResponseCode.fail, rewardType = RewardType.RewardEmpty };
            res.groups.AddRange(m.groups);
            foreach (CSBattleResult.Group g in m.groups)
            {
                var info = new SCBattleResult.PlayerBatInfo { uid = g.uid };
                UILSZhandoujieshu.FillHonor(m.groups, info, g.uid);
                res.sBatInfo.Add(info);
            }
            res.lastLadderShortId = res.curLadderShortId = team ? u.groupLadderId : u.ladderId;
            res.lastStar = res.curStar = team ? u.groupLadderStar : u.ladderStar;
            CSBattleResult.Group me = m.groups.Find(g => g.uid == m.uid);
            if (room == null || me == null || room.UidOf(s) != m.uid || m.hash != m.GetGroupsHashCode() || !room.reported.Add(s))
            {
                return res;
            }
            res.code = ResponseCode.success;
            room.gone.Add(s);
            int n = team ? m.groups.Max(g => g.teamIndex) + 1 : m.groups.Count;
            int rank = (team ? me.teamIndex : me.index) + 1;

            // 段位星: 第一名 +2, 前一半 +1, 后一半 -1; 满 StarMax 再得星升段, 不足 0 降段
            int ladder = res.lastLadderShortId, star = res.lastStar + (rank == 1 ? 2 : rank * 2 <= n ? 1 : -1);
            while (star > StarMax && ProtoItemManager.getIItem<ILadder>(ladder + 1) != null)
            {
                ladder++;
                star -= StarMax + 1;
            }
            while (star < 0 && ProtoItemManager.getIItem<ILadder>(ladder - 1) != null)
            {
                ladder--;
                star += StarMax + 1;
            }
            res.curLadderShortId = ladder;
            res.curStar = star = Math.Max(0, Math.Min(StarMax, star));

            // 奖励: 宝箱冷却结束时给战斗宝箱, 否则按名次给金币; 每个荣誉加 coinRate 金币
            int gold = 0;
            foreach (SCBattleResult.HonorReward h in res.sBatInfo.Find(i => i.uid == m.uid).honorRewardData)
            {
                h.count = ProtoItemManager.getIItem<IBattleHonor>(h.shortId).coinRate;
                gold += h.count;
            }
            long nowS = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            IBox box = ProtoItemManager.getIItem<IBox>("战斗宝箱");
            if (box != null && u.boxCDTime <= nowS)
            {
                u.boxCDTime = nowS + BoxCDSeconds;
                res.rewardType = RewardType.RewardBox;
                res.rewardShortId = box.shortId;
                res.rewardCount = 1;
                res.boxReward = new BatBoxReward();
                int coin = _random.Next(box.openCoinMin, box.openCoinMax + 1);
                res.boxReward.boxRewardList.Add(new Reward { type = RewardType.RewardGold, num = coin });
                gold += coin;
                IItem chip = ProtoItemManager.getIItem<IItem>(box.openItem);
                if (chip != null)
                {
                    int num = _random.Next(box.openItemMin, box.openItemMax + 1);
                    res.boxReward.boxRewardList.Add(new Reward { type = RewardType.RewardItem, id = chip.shortId, num = num });
                    AddItem(s, chip.shortId, num);
                }
            }
            else
            {
                IScene scene = room.scene;
                res.rewardType = RewardType.RewardGold;
                res.rewardCount = gold += scene.rewardMax - (scene.rewardMax - scene.rewardMin) * (rank - 1) / Math.Max(1, n - 1);
            }
            if (me.scoreCur > u.maxPvpPoints)
            {
                res.highScoreCode = SCBattleResult.HighScore.True;
                u.maxPvpPoints = me.scoreCur;
            }
            u.gold += gold;
            u.pvpTimes++;
            if (rank * 2 <= n) u.pvpWins++;
            if (rank == 1) u.pvpChampions++;
            u.pvpKilledUsers += me.killCount;
            u.pvpAccPoints += me.scoreCur;
            u.maxPvpKilledUsers = Math.Max(u.maxPvpKilledUsers, me.killCount);
            var push = new User
            {
                gold = u.gold, boxCDTime = u.boxCDTime, pvpTimes = u.pvpTimes, pvpWins = u.pvpWins, pvpChampions = u.pvpChampions,
                pvpKilledUsers = u.pvpKilledUsers, pvpAccPoints = u.pvpAccPoints, maxPvpKilledUsers = u.maxPvpKilledUsers, maxPvpPoints = u.maxPvpPoints
            };
            if (team)
            {
                push.groupLadderId = u.groupLadderId = ladder;
                push.groupLadderStar = u.groupLadderStar = star;
            }
            else
            {
                push.ladderId = u.ladderId = ladder;
                push.ladderStar = u.ladderStar = star;
            }
            PushUser(s, push);
            return res;
        }

        // 生存模式: 名次 = 人数 - 先死的组数; 吃鸡分记在勋章 (cup) 上, 前一半加, 后一半减
        private SCSurvivalModeBatResult SurvivalResult(Session s, CSSurvivalModeBatResult m)
        {
            User u = s.account.user;
            IScene scene = SceneFor(CSReqFight.Type.SurvivalMode);
            int n = scene.playerMax;
            int rank = Math.Max(1, n - m.deadIndex);
            int add = Math.Max(-u.cup, (n / 2 - rank + 1) * 5);
            int gold = scene.rewardMax - (scene.rewardMax - scene.rewardMin) * (rank - 1) / Math.Max(1, n - 1);
            u.cup += add;
            u.gold += gold;
            u.survivalModeTimes++;
            if (rank == 1) u.eatChickenTimes++;
            PushUser(s, new User { cup = u.cup, gold = u.gold, survivalModeTimes = u.survivalModeTimes, eatChickenTimes = u.eatChickenTimes });
            return new SCSurvivalModeBatResult
            {
                code = ResponseCode.success, nRankIndex = rank, killPlayer = m.killPlayer, chickenScore = u.cup, chickenScoreAdd = add,
                rewardType = RewardType.RewardGold, rewardCount = gold
            };
        }
    }
}
