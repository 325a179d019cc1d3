// Stand-in for the game server: one battle room: its players, the lockstep frames it sends 15 times
// a second with the commands they sent, and the robot groups it adds. Callers hold the server's lock.
using System;
using System.Collections.Generic;
using System.Linq;
using Lockstep;
using msgmodel;
using obneto.game;
using obneto.game.ls;
using obneto.game.model;

namespace Server
{
    public class Room
    {
        public const int TeamCount = 4;
        public uint id;
        public CSReqFight.Type type;
        public IScene scene;
        // 玩家的 uid = 下标
        public readonly List<Session> players = new List<Session>();
        public readonly HashSet<Session> loaded = new HashSet<Session>();
        public readonly HashSet<Session> gone = new HashSet<Session>();
        public readonly HashSet<Session> reported = new HashSet<Session>();
        public readonly List<Frame> frames = new List<Frame>();
        public long startTime;
        public long robotTime;
        public bool started;
        public bool robotsAdded;
        public bool finished;
        private readonly List<Command> _pending = new List<Command>();
        private readonly uint _seed;
        private readonly ulong _guid;

        public Room(uint id, CSReqFight.Type type, IScene scene, uint seed)
        {
            this.id = id;
            this.type = type;
            this.scene = scene;
            _seed = seed;
            _guid = 900000000UL + id;
        }

        public int UidOf(Session s)
        {
            return players.IndexOf(s);
        }

        public void SendStart(Session s)
        {
            s.Send(new DSCStartBattle { roomId = id, uid = UidOf(s), randomSeed = _seed, room_guid = _guid });
        }

        // 加载完: 把玩家的组放进下一帧
        public void Loaded(Session s)
        {
            if (!loaded.Add(s))
            {
                return;
            }
            var profile = new UserProfile(s.account.user);
            var create = new CommandGroupCreate { name = profile.name, skinId = profile.skinId };
            profile.GetKingList(create.kingList, create.kingListLv);
            profile.GetSoldiers(create.soldierList, create.soldierListLv);
            create.curGroupIndex = profile.GetBatGroup(create.bat_group);
            Add(UidOf(s), create);
        }

        public void Add(Command cmd)
        {
            _pending.Add(cmd);
        }

        void Add(int uid, object payload)
        {
            var cmd = new Command { uid = uid };
            cmd.SetCommand(payload);
            _pending.Add(cmd);
        }

        public void Resend(Session s, int start, int end)
        {
            var msg = new DSCBattleFrame();
            for (int i = Math.Max(0, start); i <= end && i < frames.Count; i++)
            {
                msg.frames.Add(frames[i]);
            }
            s.Send(msg);
        }

        // 机器人补满场景人数; 组队时每队 playerMax / TeamCount 人, 玩家在 0 队
        void AddRobots()
        {
            robotsAdded = true;
            var teams = new int[TeamCount];
            teams[0] = players.Count;
            for (int uid = players.Count; uid < scene.playerMax; uid++)
            {
                var create = new CommandGroupCreate { aiId = LSData.RandomAI(scene, false).shortId };
                if (type == CSReqFight.Type.TeamMode)
                {
                    create.teamId = Array.IndexOf(teams, teams.Min());
                    teams[create.teamId]++;
                }
                Add(uid, create);
            }
        }

        // 一帧: 开始后等到第一个玩家加载完, 然后每次一帧发给已加载且未离开的玩家
        public void Tick(long now)
        {
            if (!started)
            {
                if (now < startTime)
                {
                    return;
                }
                started = true;
                players.ForEach(SendStart);
            }
            if (loaded.Count == 0)
            {
                return;
            }
            if (!robotsAdded && now >= robotTime)
            {
                AddRobots();
            }
            int roomTime = scene.battleTime > 0 ? scene.battleTime * LockstepManager.FrameRate : int.MaxValue;
            if (frames.Count == roomTime)
            {
                Add(0, new CommandGroupOperation { type = CommandGroupOperation.Type.End });
            }
            var frame = new Frame { index = frames.Count };
            frame.commands.AddRange(_pending);
            _pending.Clear();
            frames.Add(frame);
            var msg = new DSCBattleFrame();
            msg.frames.Add(frame);
            foreach (Session s in loaded)
            {
                if (!gone.Contains(s)) s.Send(msg);
            }
            finished = frames.Count > roomTime || loaded.All(gone.Contains) && loaded.Count == players.Count;
        }
    }
}
