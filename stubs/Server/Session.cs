// Stand-in for the game server: one client connection, read on its own thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using obneto.game.tcp.pro;

namespace Server
{
    public class Session
    {
        private readonly GameServer _server;
        private readonly TcpClient _client;
        private readonly NetworkStream _stream;
        public Account account;

        public Session(GameServer server, TcpClient client)
        {
            _server = server;
            _client = client;
            _stream = client.GetStream();
        }

        public void Start()
        {
            var reader = new Thread(() =>
            {
                try
                {
                    IProtoObject msg;
                    while ((msg = TCPPacket.Read(_stream)) != null)
                    {
                        _server.Dispatch(this, msg);
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                _server.Closed(this);
                Close();
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public void Send(IProtoObject msg)
        {
            byte[] frame = TCPPacket.Pack(msg);
            try
            {
                lock (_stream) _stream.Write(frame, 0, frame.Length);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Close()
        {
            _client.Close();
        }
    }
}
