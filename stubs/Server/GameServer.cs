// Stand-in for the game server: the listener, one thread a connection, and the dispatch of each
// CS message to its handler. State changes run under one lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using msgmodel;
using obneto.game.tcp.pro;

namespace Server
{
    public partial class GameServer
    {
        private readonly TcpListener _listener;
        private readonly string _userFile;
        private readonly Dictionary<Type, Action<Session, IProtoObject>> _handlers = new Dictionary<Type, Action<Session, IProtoObject>>();
        private readonly List<Session> _sessions = new List<Session>();
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        public readonly object sync = new object();
        public int port => ((IPEndPoint) _listener.LocalEndpoint).Port;

        public GameServer(int port, string userFile = null)
        {
            ProtoItemManager.LoadAll();
            _listener = new TcpListener(IPAddress.Loopback, port);
            _userFile = userFile ?? Path.Combine(AppContext.BaseDirectory, "data", "new_user.json");
            AddLoginHandlers();
            AddBattleHandlers();
            AddUserHandlers();
            AddRoomHandlers();
            AddGuideHandlers();
        }

        private void On<T>(Action<Session, T> handler) where T : IProtoObject
        {
            _handlers[typeof(T)] = (s, m) => handler(s, (T) m);
        }

        public void Start()
        {
            _listener.Start();
            var accept = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var session = new Session(this, _listener.AcceptTcpClient());
                        lock (sync) _sessions.Add(session);
                        session.Start();
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            });
            accept.IsBackground = true;
            accept.Start();
        }

        public void Wait()
        {
            _stopped.WaitOne();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (sync)
            {
                foreach (Session s in _sessions) s.Close();
                _sessions.Clear();
            }
            _stopped.Set();
        }

        public void Dispatch(Session session, IProtoObject msg)
        {
            Action<Session, IProtoObject> handler;
            if (!_handlers.TryGetValue(msg.GetType(), out handler))
            {
                Console.WriteLine("no handler for " + msg.p_typeName);
                return;
            }
            lock (sync)
            {
                try
                {
                    handler(session, msg);
                }
                catch (Exception e)
                {
                    Console.WriteLine(msg.p_typeName + ": " + e);
                }
            }
        }

        public void Closed(Session session)
        {
            lock (sync) _sessions.Remove(session);
        }

        // 在线的会话 (调用方持锁)
        public IEnumerable<Session> Sessions => _sessions;

        private static T ReadJson<T>(string path)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
