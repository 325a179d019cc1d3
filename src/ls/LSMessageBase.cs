/*
 * Wraps battle messages on GTCPMessage through three static entry points: a request that waits for
 * a typed reply, a send that expects no reply, and a one-time wait for a server push. Each entry
 * point builds a message and sets its callback or timeout. It then calls SendMessage and returns
 * the message when there is one to return.
 */
using System;
using obneto.game.tcp.pro;

namespace obneto.game.ls
{
    // 非泛型的 LSMessage (LSMessage<T> 的基类): 战斗里的请求与推送
    public class LSMessage : GTCPMessage
    {
        public LSMessage(IProtoObject csPB, IProtoObject scPB) : base(csPB, scPB)
        {
        }

        // 发请求, 收到 T 或超时 (回调参数为 null) 时回调
        public static LSMessage<T> Send<T>(IProtoObject request, Action<T> callback, bool isShowWaiting = false) where T : IProtoObject, new()
        {
            LSMessage<T> msg = new LSMessage<T>(request, new T());
            msg.SetCallback(callback);
            msg.isShowWaiting = isShowWaiting;
            msg.SendMessage();
            return msg;
        }

        // 只发, 不等回复
        public static void Send(IProtoObject request)
        {
            new LSMessage(request, null).SendMessage();
        }

        // 等一次服务器推送 T; 给了 onTimeout 才会超时
        public static LSMessage<T> ListenOnce<T>(Action<T> onMsg, Action onTimeout = null) where T : IProtoObject, new()
        {
            LSMessage<T> msg = new LSMessage<T>(null, new T());
            msg.SetCallback(onMsg);
            if (onTimeout != null)
            {
                msg.SetTimeoutCallback(onTimeout);
            }
            else
            {
                // An infinite timeout keeps the listener waiting until the push arrives.
                msg.timeout = float.PositiveInfinity;
            }
            msg.SendMessage();
            return msg;
        }
    }
}
