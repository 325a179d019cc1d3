/*
 * Holds one request. cs is written to the socket, while sc is only a template whose p_msgId names
 * the expected reply. TCP.Send stamps the deadline and queues the request. TCP later removes it
 * and calls either OnSC with the received message or OnTimeout, never both. Each of these hides
 * the waiting indicator when isShowWaiting is set.
 */
namespace obneto.game.tcp.pro
{
    using System;

    // 一次请求: 发 cs, 等 sc 类型的回复 (同类型最早的请求先得), 超时按虚拟时间
    public class GTCPMessage
    {
        public const float defaultTimeout = 10f;

        public readonly IProtoObject cs;
        public readonly IProtoObject sc;
        /// <summary>
        /// Seconds added to Time.realtimeSinceStartup at Send time. A request sent at 3.5 with the
        /// default gets a deadline of 13.5, so change this before sending.
        /// </summary>
        public float timeout = defaultTimeout;
        public bool isShowWaiting;
        public IProtoObject response { get; internal set; }
        internal float deadline;
        private Action<GTCPMessage> _onSC;
        private Action _onTimeout;

        public GTCPMessage(IProtoObject cs, IProtoObject sc)
        {
            this.cs = cs;
            this.sc = sc;
        }

        public uint msgId
        {
            // Reports the reply's id once a reply has arrived, and the request's id before that.
            get { return response != null ? response.p_msgId : cs.p_msgId; }
        }

        /// <summary>
        /// With sc null, the request is only sent and never waited for.
        /// </summary>
        public static GTCPMessage CreatMsg(IProtoObject cs, IProtoObject sc = null, bool isShowWaiting = false, Action<GTCPMessage> onSC = null, Action onTimeout = null)
        {
            GTCPMessage msg = new GTCPMessage(cs, sc);
            msg.isShowWaiting = isShowWaiting;
            msg._onSC = onSC;
            msg._onTimeout = onTimeout;
            return msg;
        }

        public void SetSCCallback(Action<GTCPMessage> callback)
        {
            _onSC = callback;
        }

        public void SetTimeoutCallback(Action callback)
        {
            _onTimeout = callback;
        }

        public IProtoObject GetSCProtoB()
        {
            return response;
        }

        public void SendMessage()
        {
            TCP.Send(this);
        }

        internal void OnSC(IProtoObject sc)
        {
            response = sc;
            if (isShowWaiting)
            {
                Manager.HideWaiting();
            }
            if (_onSC != null)
            {
                _onSC(this);
            }
        }

        internal void OnTimeout()
        {
            if (isShowWaiting)
            {
                Manager.HideWaiting();
            }
            if (_onTimeout != null)
            {
                _onTimeout();
            }
        }
    }
}
