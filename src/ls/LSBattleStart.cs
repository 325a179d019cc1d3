/*
 * Sets up and drives the lockstep simulation. DoStart seeds the lockstep random source, hooks
 * frame advance and simulation into LockstepManager, clears queued local commands, gathers the
 * manager and the scene's behaviour helpers, and starts the game. After that, Update ticks
 * LockstepManager each frame.
 */
using Lockstep;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 开始战斗: 初始化帧同步, 每帧推进
    /// </summary>
    public class LSBattleStart : MonoBehaviour
    {
        bool _started;

        public void DoStart()
        {
            var manager = LSBattleManager.instance;
            // Seeding comes first, so every later lockstep random draw follows
            // LSBattleManager.curSeed.
            LSUtility.SetSeed(LSBattleManager.curSeed);
            AgentController.DefaultController = new AgentCtrl();
            LockstepManager.canAdvanceFrame = () => LSFrameManager.CanAdvanceFrame;
            LockstepManager.onFrame = LSFrameManager.Simulate;
            LSFrameManager.Initialize();
            LSNetwork.instance.localCommand.FastClear();
            var helpers = new FastList<BehaviourHelper>();
            helpers.Add(manager);
            Manager.GetScene<BattleLSScene>().GetBehaviourHelpers(helpers);
            LockstepManager.Initialize(helpers);
            LockstepManager.GameStart();
            _started = true;
        }

        void Update()
        {
            if (!_started || !LockstepManager.GameStarted)
                return;
            LockstepManager.Update();
            // 网络战斗落后太多时追帧
            for (int i = 0; i < 30 && LSNetwork.instance.isConnected && LSFrameManager.GetMoreFrameCount() > LSNetwork.catchUpFrames; i++)
            {
                if (!LockstepManager.Simulate())
                    break;
            }
        }
    }
}
