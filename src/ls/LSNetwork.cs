/*
 * Routes battle commands and frames through a persistent singleton that is created on first
 * access. SendCommand queues each command in localCommand or sends it to the server as a
 * CSBattleCommand. While the listener is set, every frame in each DSCBattleFrame is passed to
 * LSFrameManager in order. In offline play, Update gives LSFrameManager an empty frame for the
 * current frame count so the lockstep loop can move forward.
 */
using Lockstep;
using msgmodel;
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 战斗帧的收发. 本地战斗每帧提供一个空帧, 命令在本地执行; 网络战斗命令发给服务器, 服务器下发帧.
    /// </summary>
    public class LSNetwork : MonoBehaviour
    {
        static LSNetwork _instance;

        public static LSNetwork instance
        {
            get
            {
                // Unity's overloaded bool test means a destroyed instance is also replaced by a
                // new one.
                if (!_instance)
                {
                    var go = new GameObject("LSNetwork");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<LSNetwork>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 本地命令, 在下一帧执行
        /// </summary>
        public FastList<Command> localCommand = new FastList<Command>();

        public bool isConnected { get; set; }

        /// <summary>
        /// 是否播放表现 (追帧时不播放)
        /// </summary>
        public bool needUpdate
        {
            // When connected, views update only while at most catchUpFrames frames are waiting: 3
            // pending frames still play, 4 skip. Offline it is always true.
            get { return !isConnected || LSFrameManager.GetMoreFrameCount() <= catchUpFrames; }
        }

        public const int catchUpFrames = 3;
        bool _listening;

        public void SendCommand(Command cmd)
        {
            // Commands issued during replay are ignored.
            if (ReplayManager.IsPlayingBack)
                return;
            // Commands marked local stay on this client even when connected.
            if (!isConnected || cmd.local)
            {
                localCommand.Add(cmd);
            }
            else
            {
                SendIProtoObject(new CSBattleCommand { roomId = LSBattleManager.roomId, uid = LSBattleManager.ctrlUid, command = cmd });
            }
        }

        public void SendIProtoObject(IProtoObject obj)
        {
            LSMessage.Send(obj);
        }

        public void SendGetLoseFrame(int start, int end)
        {
            if (isConnected)
                SendIProtoObject(new CSGetLoseFrame { roomId = LSBattleManager.roomId, start = start, end = end });
        }

        public void SetFrameListener()
        {
            // The _listening flag stops the handler from being added or removed twice.
            if (_listening)
                return;
            _listening = true;
            TCP.AddListener(new DSCBattleFrame().p_msgId, OnFrames);
        }

        public void ClearFrameListener()
        {
            if (!_listening)
                return;
            _listening = false;
            TCP.RemoveListener(new DSCBattleFrame().p_msgId, OnFrames);
        }

        void OnFrames(IProtoObject msg)
        {
            var frames = ((DSCBattleFrame)msg).frames;
            for (int i = 0; i < frames.Count; i++)
                LSFrameManager.ProcessFrame(frames[i]);
        }

        void Update()
        {
            // 本地战斗: 每帧准备下一个空帧, 让 LockstepManager 可以前进; 战斗结束后停止
            var manager = LSBattleManager.instance;
            if (!isConnected && LockstepManager.GameStarted && !ReplayManager.IsPlayingBack && manager && !manager.isGameFinish)
            {
                int index = LockstepManager.FrameCount;
                // HasFrame stops the same index from being processed again on later Updates.
                if (!LSFrameManager.HasFrame(index))
                    LSFrameManager.ProcessFrame(new Frame { index = index });
            }
        }
    }
}
