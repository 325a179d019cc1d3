/*
 * Builds the settings for one battle. Each public factory picks a scene and a seed, and Create
 * fills the shared defaults: group 0, a local battle and a total frame count. Network battles then
 * take their room ids and control uid from the server start message and are marked non-local.
 * Replays shallow-copy the recorded parameters and retag them.
 */
using System;
using Lockstep;
using msgmodel;
using obneto.game.model;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    /// <summary>
    /// 一场战斗的参数
    /// </summary>
    public class LSBattleParam
    {
        public LSBattleType type;
        public CSReqFight.Type fightType;
        public uint seed;
        public ulong roomGuid;
        public uint roomId;
        public IScene iScene;
        /// <summary>
        /// 被控制的组, -1 为第一个创建的组
        /// </summary>
        public int ctrlUid;
        /// <summary>
        /// 战斗总帧数
        /// </summary>
        public int roomTime;
        /// <summary>
        /// 本地生成战斗组
        /// </summary>
        public bool isLocalBattle;
        public Replay replay;

        static LSBattleParam Create(LSBattleType type, CSReqFight.Type fightType, IScene scene, uint seed)
        {
            return new LSBattleParam
            {
                type = type,
                fightType = fightType,
                iScene = scene,
                seed = seed,
                ctrlUid = 0,
                roomTime = scene.battleTime > 0 ? scene.battleTime * LockstepManager.FrameRate : int.MaxValue / 2,
                isLocalBattle = true,
            };
        }

        static uint LocalSeed()
        {
            // A nonzero DebugSeed gives repeatable battles. Otherwise TickCount is cast to uint,
            // which maps negative tick values onto large seeds.
            return LSSetting.DebugSeed != 0 ? LSSetting.DebugSeed : (uint)Environment.TickCount;
        }

        /// <summary>
        /// 按模式找场景 (LSSetting.DebugSceneId 优先)
        /// </summary>
        static IScene GetScene(CSReqFight.Type fightType)
        {
            // The debug scene is used only if its id resolves. Otherwise the normal mode lookup
            // runs.
            if (!string.IsNullOrEmpty(LSSetting.DebugSceneId))
            {
                var debug = ProtoItemManager.getIItem<IScene>(LSSetting.DebugSceneId);
                if (debug != null)
                    return debug;
            }
            // Survival and Team modes map to their scene types, and every other fight type maps to
            // Normal.
            var want = fightType == CSReqFight.Type.SurvivalMode ? ISceneType.Survival
                : fightType == CSReqFight.Type.TeamMode ? ISceneType.Team : ISceneType.Normal;
            var scenes = ProtoItemManager.getGroup<System.Collections.Generic.List<IScene>>("IScenes");
            if (scenes == null)
                return null;
            var found = scenes.Find(s => s.typeEnum == want);
            // Without an exact match, takes the first scene that isn't MyGroup, or null if the
            // list has none.
            return found ?? scenes.Find(s => s.typeEnum != ISceneType.MyGroup);
        }

        public static LSBattleParam CreateGuide()
        {
            // Falls back to the single-mode scene when no guide scene exists. The fixed seed 1
            // makes every guide run roll the same.
            var scene = ProtoItemManager.getIItem<IScene>("新手引导") ?? GetScene(CSReqFight.Type.SingleMode);
            return Create(LSBattleType.Guide, CSReqFight.Type.SingleMode, scene, 1);
        }

        public static LSBattleParam CreateTrain()
        {
            return Create(LSBattleType.Train, CSReqFight.Type.SingleMode, GetScene(CSReqFight.Type.SingleMode), LocalSeed());
        }

        public static LSBattleParam CreateLocal(CSReqFight.Type fightType)
        {
            var scene = GetScene(fightType);
            // Returns null instead of a param when no scene is found.
            return scene == null ? null : Create(LSBattleType.Local, fightType, scene, LocalSeed());
        }

        public static LSBattleParam CreateNetwork(DSCStartBattle startBattle, CSReqFight.Type fightType)
        {
            var scene = GetScene(fightType);
            if (scene == null)
                return null;
            var param = Create(LSBattleType.Network, fightType, scene, startBattle.randomSeed);
            param.roomId = startBattle.roomId;
            param.roomGuid = startBattle.room_guid;
            param.ctrlUid = startBattle.uid;
            param.isLocalBattle = false;
            return param;
        }

        public static LSBattleParam CreateReplay(Replay replay, GroupCtrl ctrl)
        {
            var src = (LSBattleParam)replay.battleParam;
            // Shallow copy, so the recorded object stays unchanged while reference fields such as
            // iScene stay shared.
            var param = (LSBattleParam)src.MemberwiseClone();
            param.type = LSBattleType.Replay;
            param.replay = replay;
            param.isLocalBattle = false;
            // With no ctrl, the recorded ctrlUid is kept.
            if (ctrl != null)
                param.ctrlUid = ctrl.uid;
            return param;
        }
    }
}
