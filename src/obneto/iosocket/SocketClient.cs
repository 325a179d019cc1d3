/*
 * Wraps a TCP connection and moves all of its callbacks onto whichever thread calls Update.
 * Connect opens the socket asynchronously. Frames sent before the socket opens wait in _pending
 * and are flushed in order under _lock, and then a background thread decodes incoming frames with
 * TCPPacket.Read. The connect result, each message and the disconnect are queued in _events and
 * run only when Update drains that queue. Close sets _closed, after which Send drops frames and
 * Update stops running queued events.
 */
namespace obneto.iosocket
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Threading;
    using obneto.game.tcp.pro;

    // 一条 TCP 连接: 后台线程收包, 事件排队到主线程的 Update 里执行
    public class SocketClient
    {
        /// <summary>
        /// Filled by the connect continuation and by the reader thread, and drained only by Update.
        /// </summary>
        private readonly ConcurrentQueue<Action> _events = new ConcurrentQueue<Action>();
        private readonly List<byte[]> _pending = new List<byte[]>();
        /// <summary>
        /// Guards _stream, _pending and _closed across Send, Close and the connect continuation, so
        /// frames from different threads are never written interleaved.
        /// </summary>
        private readonly object _lock = new object();
        private readonly Action<IProtoObject> _onMessage;
        private TcpClient _client;
        private NetworkStream _stream;
        private bool _closed;

        public bool isConnected { get; private set; }

        // 连接失败或已断开
        public bool isFailed { get; private set; }

        public SocketClient(Action<IProtoObject> onMessage)
        {
            _onMessage = onMessage;
        }

        public void Connect(string host, int port, Action<bool> onConnect)
        {
            _client = new TcpClient();
            _client.NoDelay = true;
            _client.ConnectAsync(host, port).ContinueWith(task =>
            {
                // A connect that completes after Close counts as failed, so no stream is opened
                // and no reader starts.
                bool ok = !task.IsFaulted && !_closed;
                if (ok)
                {
                    lock (_lock)
                    {
                        _stream = _client.GetStream();
                        try
                        {
                            // The flush runs inside the lock, so a concurrent Send waits and its
                            // frame goes out after the buffered ones.
                            foreach (byte[] frame in _pending)
                            {
                                _stream.Write(frame, 0, frame.Length);
                            }
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.LogError("socket send failed: " + e.Message);
                            ok = false;
                        }
                        _pending.Clear();
                    }
                    // This is a background thread, so it does not keep the process alive. It ends
                    // when Read returns null or throws.
                    new Thread(ReadLoop) { IsBackground = true, Name = "SocketClient" }.Start();
                }
                // The result is queued rather than applied here, so isConnected, isFailed and
                // onConnect change on the Update thread, after any buffered frames have been
                // written.
                _events.Enqueue(() =>
                {
                    isConnected = ok;
                    isFailed = !ok;
                    if (onConnect != null)
                    {
                        onConnect(ok);
                    }
                });
            });
        }

        public void Send(IProtoObject msg)
        {
            // The message is packed outside the lock, so serialization does not hold up other
            // senders.
            byte[] frame = TCPPacket.Pack(msg);
            lock (_lock)
            {
                if (_closed)
                {
                    return;
                }
                // Until the connection opens, the frame waits in _pending.
                if (_stream == null)
                {
                    _pending.Add(frame);
                    return;
                }
                try
                {
                    _stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e)
                {
                    // A write error is only logged, and isFailed is left unchanged here.
                    UnityEngine.Debug.LogError("socket send failed: " + e.Message);
                }
            }
        }

        private void ReadLoop()
        {
            try
            {
                IProtoObject msg;
                // msg is shared across iterations, so each message is copied into a fresh local
                // and every queued closure keeps its own message.
                while ((msg = TCPPacket.Read(_stream)) != null)
                {
                    IProtoObject received = msg;
                    _events.Enqueue(() => _onMessage(received));
                }
            }
            catch (Exception e)
            {
                // Close shuts the client under this blocking read, so errors that follow a Close
                // are expected and are not logged.
                if (!_closed)
                {
                    UnityEngine.Debug.LogError("socket read failed: " + e.Message);
                }
            }
            // This is queued on both a clean end of stream and an error, so every disconnect ends
            // with isFailed set.
            _events.Enqueue(() =>
            {
                isConnected = false;
                isFailed = true;
            });
        }

        // 主线程每帧调用
        public void Update()
        {
            Action action;
            // _closed is checked on each pass, so if a handler calls Close, the rest of the queue
            // is not run.
            while (!_closed && _events.TryDequeue(out action))
            {
                action();
            }
        }

        public void Close()
        {
            lock (_lock)
            {
                // Because this runs under the lock, a Send already writing finishes before the
                // client is closed.
                _closed = true;
                isConnected = false;
                _pending.Clear();
            }
            if (_client != null)
            {
                _client.Close();
            }
        }
    }
}
