/*
 * Static client connection: one SocketClient, an ordered list of requests waiting for replies, and
 * listeners keyed by message id. The static constructor registers the push handlers before first
 * use. Send writes cs and queues any request that has an sc. The socket hands each received
 * message to Dispatch, which gives it to the earliest waiting request with that id, or else to
 * every listener. Update runs the socket, then ends expired or failed waits.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using System.Collections.Generic;
    using obneto.iosocket;
    using msgmodel;
    using UnityEngine;

    // 与服务器的连接: 请求/回复配对, DSC 推送分发
    public static class TCP
    {
        private static SocketClient _socket;
        private static TCPUpdater _updater;
        /// <summary>
        /// True after ConnectGameServer, so the next ConnectAccountServer reconnects even while
        /// connected.
        /// </summary>
        private static bool _gameServer;
        private static readonly List<GTCPMessage> _waiting = new List<GTCPMessage>();
        private static readonly Dictionary<uint, List<Action<IProtoObject>>> _listeners = new Dictionary<uint, List<Action<IProtoObject>>>();

        static TCP()
        {
            On<DSCUserBase>(DSCUserBaseMessage.OnMessage);
            On<DSCGClientParameter>(DSCGClientParameterMessage.OnMessage);
            On<DSCLeaderKickMember>(DSCLeaderKickMemberMessage.OnMessage);
            On<DSCStoreBoxes>(msg => GlobalDefinition.StoreBoxes = msg);
            On<DSCChat>(msg => ChatManager.GetInstance().Add(msg.channel_id, msg.content));
            // With clear set, DoChangePitemsBefor runs before any update. DoChangePitemsEnd runs
            // after the updates in either case.
            On<DSCPItems>(msg =>
            {
                if (msg.clear)
                {
                    OPUserPItem.DoChangePitemsBefor(msg.type);
                }
                foreach (PItem pitem in msg.items)
                {
                    OPUserPItem.DoUpdatePitem(msg.type, pitem.key, pitem.bytes);
                }
                OPUserPItem.DoChangePitemsEnd(msg.type);
            });
            On<DSCPItemDelete>(msg => OPUserPItem.DoDeletePitem(msg.type, msg.key));
        }

        public static bool isConnected
        {
            get { return _socket != null && _socket.isConnected; }
        }

        public static void ConnectAccountServer(bool reconnect)
        {
            // For example, when connected to the game server, ConnectAccountServer(false) still
            // reconnects because _gameServer is true. When connected to the account server, it
            // does nothing.
            if (reconnect || _gameServer || !isConnected)
            {
                Connect(null);
                _gameServer = false;
            }
        }

        public static void ConnectGameServer(bool reconnect, Action onConnected)
        {
            Connect(onConnected);
            _gameServer = true;
        }

        private static void Connect(Action onConnected)
        {
            Close();
            SocketClient socket = new SocketClient(Dispatch);
            _socket = socket;
            if (!_updater)
            {
                GameObject go = new GameObject("TCP");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _updater = go.AddComponent<TCPUpdater>();
            }
            socket.Connect(TCPConfig.host, TCPConfig.port, ok =>
            {
                if (!ok)
                {
                    Debug.LogError("connect failed: " + TCPConfig.server);
                    // The failure message is shown only for connects given a callback; other
                    // connects only log.
                    if (onConnected != null)
                    {
                        Manager.ShowMessage(LanguageUtil.GetText("网络连接失败提示"));
                    }
                }
                else if (onConnected != null)
                {
                    onConnected();
                }
            });
        }

        public static void Close()
        {
            if (_socket != null)
            {
                _socket.Close();
                _socket = null;
            }
        }

        private static void On<T>(Action<T> onMessage) where T : IProtoObject, new()
        {
            // A throwaway instance supplies the id, hence the new() constraint. The wrapper
            // delegate is not kept, so these handlers cannot be removed later.
            AddListener(new T().p_msgId, msg => onMessage((T) msg));
        }

        public static void AddListener(uint msgId, Action<IProtoObject> onMessage)
        {
            List<Action<IProtoObject>> list;
            if (!_listeners.TryGetValue(msgId, out list))
            {
                _listeners[msgId] = list = new List<Action<IProtoObject>>();
            }
            // There is no duplicate check. Adding the same delegate twice makes it run twice, and
            // RemoveListener takes out one occurrence.
            list.Add(onMessage);
        }

        public static void RemoveListener(uint msgId, Action<IProtoObject> onMessage)
        {
            List<Action<IProtoObject>> list;
            if (_listeners.TryGetValue(msgId, out list))
            {
                list.Remove(onMessage);
            }
        }

        // 不再等这种推送 (ListenOnce 的等待)
        public static void StopListen(uint msgId)
        {
            // Only waits without a request (cs null) are dropped, and none of their callbacks
            // runs.
            _waiting.RemoveAll(msg => msg.cs == null && msg.sc.p_msgId == msgId);
        }

        internal static void Send(GTCPMessage msg)
        {
            if (msg.cs != null)
            {
                // A missing or failed socket, or a destroyed updater, triggers a fresh connection
                // before writing.
                if (_socket == null || _socket.isFailed || !_updater)
                {
                    Connect(null);
                }
                _socket.Send(msg.cs);
            }
            if (msg.sc != null)
            {
                // For example, a request sent at 100.0 with timeout 10 expires on the first Update
                // at or after 110.0.
                msg.deadline = Time.realtimeSinceStartup + msg.timeout;
                _waiting.Add(msg);
                if (msg.isShowWaiting)
                {
                    Manager.ShowWaiting();
                }
            }
        }

        private static void Dispatch(IProtoObject msg)
        {
            for (int i = 0; i < _waiting.Count; i++)
            {
                // A reply matching a waiting request goes to that request alone; listeners for the
                // same id never see it.
                if (_waiting[i].sc.p_msgId == msg.p_msgId)
                {
                    GTCPMessage request = _waiting[i];
                    _waiting.RemoveAt(i);
                    request.OnSC(msg);
                    return;
                }
            }
            List<Action<IProtoObject>> list;
            if (_listeners.TryGetValue(msg.p_msgId, out list) && list.Count > 0)
            {
                // Iterates over a copy, so listeners can add or remove listeners while being
                // called.
                foreach (Action<IProtoObject> listener in list.ToArray())
                {
                    listener(msg);
                }
            }
            else
            {
                Debug.Log("no receiver for " + msg.p_typeName);
            }
        }

        // 主线程每帧: 处理收到的包, 再处理超时
        public static void Update()
        {
            DSCUserBaseMessage.IsUpdateMoney = false;
            if (_socket != null)
            {
                _socket.Update();
            }
            float now = Time.realtimeSinceStartup;
            // Sampled once per Update. After a socket failure, every sent request fails now, while
            // pure waits (cs null) still run to their deadline.
            bool failed = _socket != null && _socket.isFailed;
            for (int i = 0; i < _waiting.Count; i++)
            {
                GTCPMessage request = _waiting[i];
                // 连接断了或连不上: 发出的请求不会再有回复
                if (request.deadline <= now || failed && request.cs != null)
                {
                    // i-- keeps the index on the next entry after removal. Removal comes before
                    // the callback, so the callback never runs twice.
                    _waiting.RemoveAt(i--);
                    request.OnTimeout();
                }
            }
        }
    }
}
